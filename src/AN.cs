/*
 * Abstract base for a society's actions. Each holds the map, gives a name, description and icons,
 * scores a utility for a ruler with an optional list of reasons, and runs complete when it
 * finishes. By default an action is always valid, takes 7 turns and has no tags.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Assets.Code
{
    public abstract class AN
    {
        public Map map;
        public AN(Map map)
        {
            this.map = map;
        }
        public abstract string getName();
        public abstract string getShortDesc();
        public abstract Sprite getIconFore();
        public abstract Sprite getIconBack();
        public virtual bool valid(Society soc, Person ruler)
        {
            return true;
        }
        public abstract double getUtility(Society soc, Person ruler, List<ReasonMsg> reasons);
        public abstract void complete();
        public virtual int getTurnsRequired() { return 7; }
        public virtual int[] getTagsPositive() { return new int[0]; }
        public virtual int[] getTagsNegative() { return new int[0]; }
    }
}
