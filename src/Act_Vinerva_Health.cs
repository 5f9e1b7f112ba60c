/*
 * Defines the ruler action of accepting Vinerva's gift of health. getUtility weighs a fixed fear
 * penalty, the plague level, ruler awareness, world panic and pheromones, and adds each term to
 * the reasons list when one is passed. complete, after one turn, cuts every plague property to
 * charge 1 and raises or creates the gift-accepted property. It then lowers the health temptation
 * property and pops the gift-accepted event if it is registered.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Assets.Code
{
    public class Act_Vinerva_Health : Action
    {
        public Act_Vinerva_Health(Location loc) : base(loc)
        {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Accept Gift of Health";
        }

        public override string getShortDesc()
        {
            return "Reduces the <b>disease</b> levels at the cost of letting Vinerva gain influence over the ruler by placing a Vinerva's Gift modifier here. Reduces the Temptation of Health modifier by 50%";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.vinervaHealth;
        }

        public override Sprite getIconBack()
        {
            return map.world.textureStore.clear;
        }

        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            return true;
        }

        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = base.getUtility(hum, ruler, reasons);

            // Unknown base /dislikes
            double added = -10;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Fear of Unknown", added));
            }

            //Util for effect it will have
            added = hum.location.getStandardPropertyLevel(Property.standardProperties.PLAGUE) * map.param.power_vinervaGiftHealthUtility;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Plague", added));
            }

            // getting any pretty much reduces awareness
            added = -ruler.awareness * (1 - ruler.shadow) * 100;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Ruler Awareness", added));
            }

            added = -map.worldPanic * (1 - ruler.shadow) * 100;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("World Panic", added));
            }

            added = 0;
            // Sums charge / 100 times the pheromone strength parameter over each pheromone
            // property. The reason is listed only for a positive sum.
            foreach (Property p in hum.location.properties)
            {
                if (p is Pr_Vinerva_Pheromones pVinervaPheromones)
                {
                    added += p.charge * 0.01 * map.param.power_vinervaPheromonesStrength;
                }
            }
            utility += added;
            if (reasons != null && added > 0)
            {
                reasons.Add(new ReasonMsg("Pheromones", added));
            }

            return utility;
        }

        public override int getTurnsRequired()
        {
            // Takes one turn.
            return 1;
        }

        public override int[] getNegativeTags()
        {
            // The disease tag sits among the negative tags.
            return new int[] { Tags.DISEASE };
        }

        public override int[] getPositiveTags()
        {
            return new int[0];
        }

        public override void complete()
        {
            // Plague properties are set to charge 1 rather than removed, whatever their charge was
            // before.
            foreach (Property p in location.properties)
            {
                if (p is Pr_Plague)
                {
                    p.charge = 1;
                }
            }

            // Update Gift or add gift
            bool found = false;
            // Every existing gift-accepted property gains the health gift amount, capped at 300.
            foreach (Property p in location.properties)
            {
                if (p is PR_Vinerva_GiftAccepted)
                {
                    found = true;
                    p.charge += map.param.power_vinervaGiftGainHealth;
                    if (p.charge >= 300)
                    {
                        p.charge = 300;
                    }
                }
            }
            // Created only when none was found, starting at the gain with no cap applied.
            if (!found)
            {
                PR_Vinerva_GiftAccepted prop = new PR_Vinerva_GiftAccepted(location);
                prop.charge = map.param.power_vinervaGiftGainHealth;

                location.properties.Add(prop);               
            }
            // Each health temptation property loses 50 charge, floored at 0.
            foreach (Property p in location.properties)
            {
                if (p is Pr_Vinverva_Health)
                {
                    p.charge -= 50;
                    if (p.charge < 0)
                    {
                        p.charge = 0;
                    }
                }
            }

            // Unlike the gold gift, the event pops on every completion, not only the first,
            // provided it is registered.
            if (EventManager.events.ContainsKey("anw.vinervaGiftAccepted"))
            {
                EventContext thisContext = EventContext.withLocation(map, location);
                thisContext.map.world.prefabStore.popEvent(EventManager.events["anw.vinervaGiftAccepted"].data, thisContext);
            }
        }
    }
}
