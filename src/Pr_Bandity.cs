using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Pr_Bandity : Property
    {
        public Pr_Bandity(Location location) : base(location)
        {
        }
            public override bool canTriggerCrisis()
        {
            throw new NotImplementedException();
        }
        public override string getDesc()
        {
            throw new NotImplementedException();
        }
        public override string getName()
        {
            throw new NotImplementedException();
        }
        public override Sprite getSprite(World world)
        {
            throw new NotImplementedException();
        }
    }
}
