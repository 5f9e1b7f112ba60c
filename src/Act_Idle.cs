/*
 * Defines a filler action that changes nothing on completion and scores only the base utility. It
 * does not override getTurnsRequired, so it lasts as long as the base action's default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Act_Idle : Action
    {
        public Act_Idle(Location loc) : base(loc) {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Idle Action";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.idle;
        }

        public override Sprite getIconBack()
        {
            return null;
        }

        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = base.getUtility(hum, ruler, reasons);
            return utility;
        }

        public override string getShortDesc()
        {
            return "Does nothing of consequence";
        }

        /// <summary>
        /// Empty, so taking this action spends its turns without changing any state.
        /// </summary>
        public override void complete()
        {
        }
    }
}
