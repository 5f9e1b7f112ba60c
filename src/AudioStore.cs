using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class AudioStore
    {
        public void playClick()
        {
            throw new NotImplementedException();
        }
        public void playClickInfo()
        {
            throw new NotImplementedException();
        }
        public void playActivate()
        {
            throw new NotImplementedException();
        }
        public void playClickSelect()
        {
            throw new NotImplementedException();
        }
    }
}
