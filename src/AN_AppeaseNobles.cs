/*
 * A society action that trades the sovereign's gold for lower political instability at the
 * capital. It is valid only while the ruler holds at least the cost. Its utility grows as a power
 * curve of instability on top of a fixed reluctance and the ruler's tags. Completion applies the
 * reduction and charges the sovereign.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Assets.Code
{
    public class AN_AppeaseNobles : AN
    {
        public Society society;

        public AN_AppeaseNobles(Map map, Society us) : base(map)
        {
            society = us;
        }

        public override string getName()
        {
            return "Appease Nobles";
        }

        public override string getShortDesc()
        {
            return "Appease nobles, to reduce <b>political instability</b> at the cost of " + map.param.act_appeaseNoblesCost + " <b>gold</b>";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.crown;
        }

        public override Sprite getIconBack()
        {
            return null;
        }

        public override int[] getTagsNegative()
        {
            return new int[] { Tags.GOLD };
        }

        public override int[] getTagsPositive()
        {
            return new int[] { Tags.COOPERATION };
        }

        public override double getUtility(Society soc, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = 0;

            //Base Reluctance
            double added = -20;
            // Fixed reluctance of 20, which the instability term has to outweigh.
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Base reluctance", added));
            }

            // Personality modifier
            utility += ruler.getTagUtility(getTagsPositive(), getTagsNegative(), reasons);

            //plus more for more instability
            added = Math.Pow(ruler.getLocation().getStandardPropertyLevel(Property.standardProperties.POLITICAL_INSTABILITY), map.param.utility_soc_appeaseNoblesStabExp) * map.param.utility_soc_appeaseNoblesStabMult;
            if (added > 0)
            {
                utility += added;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Political Instability", added));
                }
            }

            return utility;
        }

        public override bool valid(Society soc, Person ruler)
        {
            // valid checks the gold of the ruler it is given, while complete takes the gold from
            // the society's sovereign.
            return ruler.gold >= map.param.act_appeaseNoblesCost;
        }

        public override void complete()
        {
            // The reduction needs a capital hex with a location. Gold and the message depend only
            // on a sovereign existing, so without one, instability still drops at no cost.
            if (society.getCapitalHex() != null && society.getCapitalHex().location != null)
            {
                Property.addToPropertySingleShot("Appeasement", Property.standardProperties.POLITICAL_INSTABILITY, -map.param.act_appeaseNoblesAmount, society.getCapitalHex().location);
                if (society.getSovreign() != null)
                {
                    society.getSovreign().addGold(-map.param.act_appeaseNoblesCost);
                    map.addMessage(society.getSovreign().getName() + " appeases nobles in " + society.getName(), 0.5, false, society.getCapitalHex());
                }
            }
        }
    }
}
