/*
 * Defines an action that raises a human settlement's defences by a fixed amount and charges gold
 * when it completes. It is valid only while defences are below their maximum and the ruler can
 * pay. Its utility grows with how far defences fall short.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Act_Muster : Action
    {
        public Act_Muster(Location loc) : base(loc) {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Muster Defences";
        }

        public override string getShortDesc()
        {
            return "Increases Defences by " + location.map.param.act_musterAmount.ToString();
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.muster;
        }

        public override Sprite getIconBack()
        {
            return null;
        }

        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            return settlementHuman.defences < settlementHuman.getMaxDefence() && !(ruler.gold < map.param.act_musterGoldCost);
        }

        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = base.getUtility(hum, ruler, reasons);
            double val = 0;
            // The zero check keeps the ratio from dividing by zero; defence 30 of a maximum 100
            // gives 0.7 × actU_musterDefences.
            if (!(hum.getMaxDefence() == 0.0))
            {
                val = 1 - hum.getDefence() / hum.getMaxDefence();
                val *= map.param.actU_musterDefences;
                utility += val;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Defences Under Strength", val));
                }
            }
            return utility;
        }

        public override int[] getNegativeTags()
        {
            return new int[1] { Tags.GOLD };
        }

        public override int[] getPositiveTags()
        {
            return new int[1] { Tags.COMBAT };
        }

        public override void complete()
        {
            // Completion does nothing unless the location's settlement is human.
            SettlementHuman h = location.settlement as SettlementHuman;
            if (h != null)
            {
                h.addDefence(location.map.param.act_musterAmount);
                // Gold is taken at completion rather than at the start, and only if the settlement
                // still has a ruler.
                if(h.ruler != null)
                {
                    h.ruler.gold -= map.param.act_musterGoldCost;
                }
            }
        }
    }
}
