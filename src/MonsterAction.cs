using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class MonsterAction
    {
        public Sprite getIconFore()
        {
            throw new NotImplementedException();
        }
        public string getName()
        {
            throw new NotImplementedException();
        }
        public Sprite getIconBack()
        {
            throw new NotImplementedException();
        }
        public string getShortDesc()
        {
            throw new NotImplementedException();
        }
        public int getTurnsRequired()
        {
            throw new NotImplementedException();
        }
        public double getUtility(List<ReasonMsg> msgs)
        {
            throw new NotImplementedException();
        }
        public void complete()
        {
            throw new NotImplementedException();
        }
    }
}
