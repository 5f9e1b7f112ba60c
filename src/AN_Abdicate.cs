/*
 * A society action in which the capital's ruler steps down. It is valid only when the ruler's
 * location has political instability above 200 and at least 20 turns have passed since the last
 * use. Its utility weighs a base reluctance, the ruler's tag preferences and the instability
 * level. Completion lowers instability at the capital, gives the former ruler a warrior unit if
 * they have none, announces the abdication and clears the throne.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Assets.Code
{
    public class AN_Abdicate : AN
    {
        public Society society;
        /// <summary>
        /// Starts at 0, so while map.turn is below 20, map.turn - 0 &lt; 20 holds and valid returns
        /// false.
        /// </summary>
        public int lastPerformed = 0; // Turn

        public AN_Abdicate(Map map, Society us) : base(map)
        {
            society = us;
        }

        public override string getName()
        {
            return "Abdicate";
        }

        public override string getShortDesc()
        {
            return "Abdicate the throne, ending the sovereign's rule, and leaving it to their heir. "
                + "Reduces political instability by " + World.staticMap.param.act_abdicateReduction + "%. "
                + "The ruler's opinion of their heir will be taken into account, and they will be far more likely " +
                "to abdicate to a close family member than a person they hate. "
                + "Cowards who hate danger (dislike the danger tag) will flee if political instability " +
                "threatens, while gold-obsessed rules will hang on far longer than "
                + "wise.";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.abdicate;
        }

        public override Sprite getIconBack()
        {
            return null;
        }

        public override int[] getTagsNegative()
        {
            return new int[] { Tags.AMBITION, Tags.GOLD };
        }

        public override int getTurnsRequired()
        {
            return 1;
        }

        public override int[] getTagsPositive()
        {
            SettlementHuman capital;
            // When the capital holds a human settlement with an heir, the heir's tags are combined
            // with cooperation and danger through Eleven.splice, so a ruler who likes the heir's
            // traits leans toward abdicating; otherwise only the two fixed tags count.
            if(society.getCapital() != null && (capital = society.getCapital().settlement as SettlementHuman) != null && capital.heir != null)
            {
                return Eleven.splice(capital.heir.getTags(), new int[] { Tags.COOPERATION, Tags.DANGER });
            } else return new int[] { Tags.COOPERATION, Tags.DANGER };
        }

        public override double getUtility(Society soc, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = 0;

            // Base reluctance
            double added = -map.param.utility_soc_abdicateBaseReluctance;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Base reluctance", added));
            }

            // Modifier from tags
            utility += ruler.getTagUtility(getTagsPositive(), getTagsNegative(), reasons);

            // Only positive instability is added, one point of utility per point of level; e.g. a
            // level of 250 with base reluctance R gives -R + tag utility + 250.
            added = ruler.getLocation().getStandardPropertyLevel(Property.standardProperties.POLITICAL_INSTABILITY);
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
            if (map.turn - lastPerformed < 20) return false;

            return ruler.getLocation().getStandardPropertyLevel(Property.standardProperties.POLITICAL_INSTABILITY) > 200;

        }

        public override void complete()
        {
            SettlementHuman capitalS;
            if (society.getCapital() != null && (capitalS = society.getCapital().settlement as SettlementHuman) != null && capitalS.ruler != null)
            {
                // The reduction goes in as a negative single-shot property at the capital hex's
                // location.
                Property.addToPropertySingleShot("Abdication", Property.standardProperties.POLITICAL_INSTABILITY, -map.param.act_abdicateReduction, society.getCapitalHex().location);

                Person p = capitalS.ruler;
                // A ruler without a unit gets a UAG_Warrior at the capital. It is registered in
                // both the location's unit list and the map's, so the former ruler stays on the
                // map as a unit.
                if (p.unit == null)
                {
                    p.unit = new UAG_Warrior(capitalS.location, society, p);
                    p.unit.location.units.Add(p.unit);
                    p.map.units.Add(p.unit);
                }

                map.addUnifiedMessage(capitalS.ruler, society, "Abdication", capitalS.ruler.getName() + " abdicates the throne, reducing the risk of civil war in "
                    + society.getName() + ", in a show of support for their heir and lack of ambitious nature on their part (or possibly just cowardice).",
                    UnifiedMessage.messageType.ABDICATION, true);

                // Both sides of the rule are cleared. lastPerformed is set only inside this
                // branch, so a completion that finds no ruler does not start the 20-turn wait.
                capitalS.ruler.rulerOf = -1;
                capitalS.ruler = null;
                lastPerformed = map.turn;
            }
        }
    }
}
