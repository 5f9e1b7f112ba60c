using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class P_EyesInShadow : Power
    {
        public P_EyesInShadow(Map map) : base(map)
        {
        }
            public override int getCost()
        {
            throw new NotImplementedException();
        }
        public override string getDesc()
        {
            throw new NotImplementedException();
        }
        public override string getFlavour()
        {
            throw new NotImplementedException();
        }
        public override Sprite getIconFore()
        {
            throw new NotImplementedException();
        }
        public override string getName()
        {
            throw new NotImplementedException();
        }
        public override string getRestrictionText()
        {
            throw new NotImplementedException();
        }
        public override bool validTarget(Unit unit)
        {
            throw new NotImplementedException();
        }
        public override bool validTarget(Location loc)
        {
            throw new NotImplementedException();
        }
    }
}
