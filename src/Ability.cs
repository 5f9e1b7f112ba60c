using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Ability
    {
        public Ability()
        {
        }
        public void castInner(Map map, Unit unit)
        {
            throw new NotImplementedException();
        }
        public double getCost()
        {
            throw new NotImplementedException();
        }
        public string getName()
        {
            throw new NotImplementedException();
        }
        public int turnLastCast;
        public virtual void cast(Map map, Unit unit)
        {
            throw new NotImplementedException();
        }
    }
}
