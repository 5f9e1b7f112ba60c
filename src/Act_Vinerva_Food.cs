/*
 * A settlement action in which a ruler accepts Vinerva's nectar. Its utility starts from the base
 * action utility and subtracts a fixed fear. It adds hunger from the famine level and subtracts
 * awareness and world panic, both scaled by the ruler's lack of shadow. Pheromone properties add
 * to it. Completion cuts famine, adds a temptation property, raises or creates the gift-accepted
 * charge, drains the grove's charge, and pops an event if one is registered.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Assets.Code
{
    public class Act_Vinerva_Food : Action
    {
        public Act_Vinerva_Food(Location loc) : base(loc)
        {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Accept Gift of Nectar";
        }

        public override string getShortDesc()
        {
            return "Doubles food at this location, at the cost of letting Vinerva gain influence over the ruler by placing a Vinerva's Gift modifier here. Reduces the Grove of Nectar by 50%";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.vinervaNectar;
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

            double added = -10;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Fear of Unknown", added));
            }

            //Util for effect it will have
            added = hum.location.getStandardPropertyLevel(Property.standardProperties.FAMINE) * map.param.power_vinervaGiftFoodUtility;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Hunger", added));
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
            // Each Pr_Vinerva_Pheromones charge is scaled by 0.01 times the strength parameter;
            // e.g. charge 50 with strength 20 adds 10. A reason is listed only when the sum is
            // positive.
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
            return 1;
        }

        public override int[] getNegativeTags()
        {
            return new int[0];
        }

        public override int[] getPositiveTags()
        {
            return new int[0];
        }

        public override void complete()
        {
            // Every Pr_Famine here is set to charge 1 rather than removed.
            foreach(Property p in location.properties)
            {
                if(p is Pr_Famine)
                {
                    p.charge = 1;
                }
            }

            // A new Pr_Vinverva_Tempt_Nectar is added on each completion, without checking for one
            // already present.
            Pr_Vinverva_Tempt_Nectar special = new Pr_Vinverva_Tempt_Nectar(location);

            location.properties.Add(special);

            bool found = false;
            // Each existing gift-accepted property gains the parameter and is capped at 300; e.g.
            // 280 plus 40 ends at 300. A new property is created only when none was found, and it
            // starts at the parameter without the cap.
            foreach(Property p in location.properties)
            {
                if(p is PR_Vinerva_GiftAccepted)
                {
                    found = true;
                    p.charge += map.param.power_vinervaGiftGainFood;
                    if(p.charge >= 300)
                    {
                        p.charge = 300;
                    }
                }
            }
            if (!found)
            {
                PR_Vinerva_GiftAccepted prop = new PR_Vinerva_GiftAccepted(location);
                prop.charge = map.param.power_vinervaGiftGainFood;

                location.properties.Add(prop);
            }
            foreach (Property p in location.properties)
            {
                // Each Pr_Vinverva_Food charge loses 50 points and is floored at 0; e.g. 30 ends
                // at 0.
                if(p is Pr_Vinverva_Food)
                {
                    p.charge -= 50;
                    if(p.charge < 0)
                    {
                        p.charge = 0;
                    }
                }
            }

            // The event is looked up by key and shown with a context of this map and location only
            // when it is registered; otherwise completion ends silently.
            if(EventManager.events.ContainsKey("anw.vinervaGiftAccepted"))
            {
                EventContext thisContext = EventContext.withLocation(map, location);
                thisContext.map.world.prefabStore.popEvent(EventManager.events["anw.vinervaGiftAccepted"].data, thisContext);
            }
        }
    }
}
