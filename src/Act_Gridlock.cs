/*
 * Defines a placeholder action that ties up a settlement for ten turns and does nothing when it
 * completes. The ruler sabotage action installs it directly as a target settlement's current
 * action, and its utility is just the base score.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Act_Gridlock : Action
    {

        public Act_Gridlock(Location loc) : base(loc) {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Political Gridlock";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.gridlock;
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

        public override int getTurnsRequired() {
            return 10;
        }

        public override string getShortDesc()
        {
            return "Does nothing of consequence";
        }

        /// <summary>
        /// Completion changes no state; its only effect is the ten turns the settlement spends on
        /// it.
        /// </summary>
        public override void complete()
        {
        }
    }
}
