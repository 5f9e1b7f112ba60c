using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Base for abilities a unit can use; AbilityUnit pays the cost and records the cast around
    /// castInner.
    /// </summary>
    public abstract class Ability
    {
        public int turnLastCast;

        public abstract string getName();
        public abstract double getCost();
        public abstract void castInner(Map map, Unit unit);
        public abstract void cast(Map map, Unit unit);
    }
}
