/*
 * Defines an action that adds plague immunity to its location and overrides neither valid nor
 * getTurnsRequired. Utility rises with the plague level and falls by half the existing immunity,
 * so plague 40 with immunity 20 gives +30.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Act_TreatDisease : Action
    {
        public Act_TreatDisease(Location loc) : base(loc) {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Innoculate Population";
        }

        public override string getShortDesc()
        {
            return "Increases Plague Immunity " + location.map.param.act_innoculateEffect.ToString();
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.plagueImmunity;
        }

        public override Sprite getIconBack()
        {
            return null;
        }

        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = base.getUtility(hum, ruler, reasons);
            double val;

            val = location.getStandardPropertyLevel(Property.standardProperties.PLAGUE);
            utility += val;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Level of Plague", val));
            }
            val = location.getStandardPropertyLevel(Property.standardProperties.PLAGUE_IMMUNITY) * -0.5;
            utility += val;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Existing immunity", val));
            }
            return utility;
        }

        public override int[] getNegativeTags()
        {
            return new int[1] { Tags.DISEASE };
        }

        public override void complete()
        {
            // Immunity is added under the "Ruler Actions" source whether or not the location has a
            // ruler.
            Property.addToPropertySingleShot("Ruler Actions", Property.standardProperties.PLAGUE_IMMUNITY, location.map.param.act_innoculateEffect, location);
        }
    }
}
