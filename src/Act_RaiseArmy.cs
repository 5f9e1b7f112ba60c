/*
 * Defines an action that creates a human army unit for the settlement. Its utility adds 50 only
 * while the settlement supports no military, and it does not override valid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Act_RaiseArmy : Action
    {
        public Act_RaiseArmy(Location loc) : base(loc) {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Raise Army";
        }

        public override string getShortDesc()
        {
            return "Raise an Army";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.humanArmy;
        }

        public override Sprite getIconBack()
        {
            return map.world.iconStore.standardBack;
        }

        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = base.getUtility(hum, ruler, reasons);

            double val = 0;
            if (hum.supportedMilitary == null)
            {
                val = 50;
                utility += val;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("We have no army", val));
                }
            }
            return utility;
        }

        public override int[] getPositiveTags()
        {
            return new int[1] { Tags.COMBAT };
        }

        /// <summary>
        /// Completion needs both a Society owner and a human settlement, otherwise nothing is
        /// created.
        /// </summary>
        public override void complete()
        {
            Society s = location.soc as Society;
            if (s != null)
            {
                SettlementHuman h = location.settlement as SettlementHuman;
                if (h != null)
                {
                    UM_HumanArmy army = new UM_HumanArmy(location, s);
                    // The army is registered in three places: the location's units, the
                    // settlement's supportedMilitary link and the map's unit list. Once
                    // supportedMilitary is set, the +50 no-army term stops applying.
                    location.units.Add(army);
                    h.supportedMilitary = army;
                    map.units.Add(army);
                }

            }
        }
    }
}
