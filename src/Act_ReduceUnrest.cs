/*
 * Defines an action that spends the ruler's gold to lower unrest at its location. It is valid only
 * while unrest is above zero and the ruler can cover the cost. Its utility is three quarters of
 * the current unrest level, so unrest 40 gives 30.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Act_ReduceUnrest : Action
    {
        public Act_ReduceUnrest(Location loc) : base(loc) {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Reduce Unrest";
        }

        public override string getShortDesc()
        {
            return "Reduces <b>unrest</b> by " + location.map.param.act_reduceUnrestAmount.ToString() + " at the cost of <b>gold</b>";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.reduceUnrest;
        }

        public override Sprite getIconBack()
        {
            return null;
        }

        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            return settlementHuman.location.getStandardPropertyLevel(Property.standardProperties.UNREST) > 0 && !(ruler.gold < ruler.map.param.act_reduceUnrestCost);
        }

        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = base.getUtility(hum, ruler, reasons);
            double val = location.getStandardPropertyLevel(Property.standardProperties.UNREST) * 0.75;
            utility += val;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Level of Unrest", val));
            }
            return utility;
        }

        public override int[] getNegativeTags()
        {
            return new int[2] { Tags.GOLD, Tags.DISCORD };
        }

        public override void complete()
        {
            // Gold is charged only when a ruler is present, but the unrest cut below is applied
            // either way.
            if (location.person() != null)
            {
                location.person().gold -= location.map.param.act_reduceUnrestCost;
            }
            // Recorded under the source name "Ruler Actions", the same one the inoculation action
            // uses.
            Property.addToPropertySingleShot("Ruler Actions", Property.standardProperties.UNREST, -location.map.param.act_reduceUnrestAmount, location);
        }
    }
}
