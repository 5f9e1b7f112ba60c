using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code.Intents
{
    public class Overmind_Automatic
    {
        public enum aiMode { MAGIC }
        public Overmind_Automatic(Overmind overmind)
        {
        }
        public int target_infiltration;
        public OverAI_Shadow aiShadow;
        public aiMode currentMode;
        public bool sgIsATarget(int index)
        {
            throw new NotImplementedException();
        }
        public void turnTick()
        {
            throw new NotImplementedException();
        }
        public void UAAI(UA uA)
        {
            throw new NotImplementedException();
        }
    }
}
