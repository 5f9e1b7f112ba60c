using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// An action a monster group takes on its own; SG_ActionTakingMonster picks, advances and
    /// completes it.
    /// </summary>
    public abstract class MonsterAction
    {
        public abstract Sprite getIconFore();
        public abstract string getName();
        public virtual Sprite getIconBack()
        {
            return null;
        }
        public abstract string getShortDesc();
        public abstract int getTurnsRequired();
        public abstract double getUtility(List<ReasonMsg> msgs);
        public abstract void complete();
    }
}
