/*
 * Defines the ruler action of accepting Vinerva's gift of gold at a settlement. getUtility sums
 * several weighted terms into the ruler's wish to take the action, and adds each term to the
 * reasons list when one is passed. complete applies the effects after the five turns the action
 * takes. It raises or creates the gift-accepted property, drains the gold temptation property,
 * adds a new resentment property and pays gold to the current ruler.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Assets.Code
{
    public class Act_Vinerva_Gold : Action
    {
        public Act_Vinerva_Gold(Location loc)  : base(loc)
        {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Accept Gift of Gold";
        }

        public override string getShortDesc()
        {
            return "Increases the ruler's <b>gold</b> at the cost of creating <b>lingering resentment</b> and Vinerva's Gift. Reduces the Grove strength by 50%";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.vinervaGold;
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

            // A flat pull toward the action, added in every case: the tax-citizens base utility
            // parameter plus 15.
            double added = map.param.utility_soc_taxCitizensBase + 15;
            utility += added;
            if(reasons != null)
            {
                reasons.Add(new ReasonMsg("Unlimited Wealth Beckons", added));
            }

            //Less likely to be accepted if unrest is significant
            added = -location.getStandardPropertyLevel(Property.standardProperties.UNREST) / 2;
            // Unrest halves into a penalty, so an unrest level of 40 costs 20 utility.
            utility += added;
            if(reasons != null)
            {
                reasons.Add(new ReasonMsg("Level of Unrest", added));
            }

            // If poor, low gold, tons more useful
            added = hum.prosperity * hum.population - ruler.gold;
            // The gap between prosperity times population and the gold already held, scaled by the
            // reserve multiplier. Only a positive result counts as low reserves; zero or negative
            // falls to the else branch.
            added *= map.param.utility_soc_VinervaReserveMult;
            if(added > 0)
            {
                utility += added;
                if(reasons != null)
                {
                    reasons.Add(new ReasonMsg("Reserves are low", added));
                }
            }
            else
            {
                // Rulers with gold as an extreme like take no penalty for having plenty. Others
                // lose a fifteenth of their gold, so 300 gold gives -20.
                if(!ruler.extremeLikes.Contains(Tags.GOLD))
                {
                    added = ruler.gold / 15;
                    added = -added; // don't want too much indeed!
                    utility += added;

                    if(reasons != null)
                    {
                        reasons.Add(new ReasonMsg("Already Have Reserves", added));
                    }
                }
            }

            // getting any pretty much reduces awareness
            added = -ruler.awareness * (1 - ruler.shadow) * 100;
            // Awareness counts less the more shadow the ruler has. Awareness 0.4 with shadow 0.5
            // gives -20, and a ruler at shadow 1 takes no penalty.
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Ruler Awareness", added));
            }

            added = 0;
            // Every pheromone property on the location adds charge / 100 times the pheromone
            // strength parameter. Charge 50 at strength 20 adds 10. The reason is listed only when
            // the sum is positive.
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

            // World panic is scaled by the ruler's unshadowed share, the same way as awareness
            // above.
            added = -map.worldPanic * (1 - ruler.shadow) * 100;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("World Panic", added));
            }

            return utility;
        }

        public override int getTurnsRequired()
        {
            return 5;
        }

        public override int[] getNegativeTags()
        {
            return new int[0];
        }

        public override int[] getPositiveTags()
        {
            return new int[] { Tags.GOLD, Tags.CRUEL };
        }

        public override void complete()
        {
            // Update Gift or add gift
            bool found = false;
            // Every gift-accepted property already on the location gains the gold gift amount,
            // capped at 300; found records whether any existed.
            foreach (Property p in location.properties)
            {
                if (p is PR_Vinerva_GiftAccepted)
                {
                    found = true;
                    p.charge += map.param.power_vinervaGiftGainGold;
                    if (p.charge >= 300)
                    {
                        p.charge = 300;
                    }
                }
            }
            // Only a first acceptance creates the property, starting at the gain with no cap
            // applied. It also pops the gift-accepted event when that event is registered; later
            // acceptances here raise no event.
            if(!found)
            {
                PR_Vinerva_GiftAccepted prop = new PR_Vinerva_GiftAccepted(location);
                prop.charge = map.param.power_vinervaGiftGainGold;

                location.properties.Add(prop);

                if (EventManager.events.ContainsKey("anw.vinervaGiftAccepted"))
                {
                    EventContext thisContext = EventContext.withLocation(map, location);
                    thisContext.map.world.prefabStore.popEvent(EventManager.events["anw.vinervaGiftAccepted"].data, thisContext);
                }
            }

            // Each gold temptation property loses 50 charge, floored at 0.
            foreach (Property p in location.properties)
            {
                if (p is Pr_Vinverva_Gold)
                {
                    p.charge -= 50;
                    if (p.charge < 0)
                    {
                        p.charge = 0;
                    }
                }
            }

            //Apply Resent
            Pr_LingeringResentment resent = new Pr_LingeringResentment(location);
            // A new resentment property is appended on every completion; nothing here merges it
            // with one already present.
            resent.charge = map.param.power_vinervaGoldResent;
            location.properties.Add(resent);

            //Actually give the gold to the person
            if(location.person() != null)
            {
                // Gold goes to whoever rules the location at completion. With no ruler, no gold is
                // paid, but the effects above have already been applied.
                location.person().addGold(map.param.power_vinervaGoldAmount);
            }
        }
    }
}
