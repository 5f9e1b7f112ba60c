/*
 * Moves act_fundArmyGold from the ruler's gold into the equipment of the army the settlement
 * supports. getUtility favours this when that army's equipment is low relative to its hp and when
 * the ruler holds plenty of gold. valid and complete both require the army and enough gold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Code
{
    /// <summary>
    /// This action spends the ruler's gold on equipment for the army the settlement supports
    /// </summary>
    public class Act_FundArmy : Action
    {

        public Act_FundArmy(Location loc) : base(loc)
        {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Fund Army";
        }

        public override string getShortDesc()
        {
            return "Fund an Army";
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
            double u = base.getUtility(hum, ruler, reasons);
            double s = 0;

            //if armies have low equipment, prioritize funding them
            if (hum.supportedMilitary!=null)
            {
                // Equipment is measured against hp, with hp below 10 treated as 10. Equipment 40
                // on hp 20 gives -(40 / 20) * 50 = -100.
                s = -(hum.supportedMilitary.equipment / Math.Max(10, hum.supportedMilitary.hp))*50;
                u += s;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Existing Equipment", s));
                }
            }

            // Gold adds two thirds of its amount: 60 gold gives 39.6.
            s = ruler.gold * 0.66;
            u += s;
            if (reasons != null) reasons.Add(new ReasonMsg("Have Gold Reserves", s));
            return u;
        }


        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            return settlementHuman.supportedMilitary!=null && ruler.gold >= map.param.act_fundArmyGold;
        }

        public override int[] getPositiveTags()
        {
            return new int[] { Tags.COMBAT };
        }

        public override int[] getNegativeTags()
        {
            return new int[] { Tags.GOLD };
        }

        public override void complete()
        {
            Society soc = location.soc as Society;
            if (soc!=null)
            {
                SettlementHuman settlement = location.settlement as SettlementHuman;
                // Conditions are rechecked at completion because the ruler's gold or the supported
                // army may have changed during the turns the action takes.
                if (settlement!=null && settlement.ruler != null && settlement.ruler.gold >= map.param.act_fundArmyGold && settlement.supportedMilitary != null)
                {
                    // Gold leaves the ruler through addGold, and equipment rises by the same
                    // amount.
                    settlement.ruler.addGold(-map.param.act_fundArmyGold);
                    settlement.supportedMilitary.equipment += map.param.act_fundArmyGold;
                }
            }
        }
    }
}
