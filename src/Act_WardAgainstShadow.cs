/*
 * Defines the ruler action that raises the ward level at a location. It is offered only once the
 * map's average shadow has passed 0.01. getUtility weighs existing wards against nearby shadow and
 * world panic, each scaled by how aware and unshadowed the ruler is. complete adds 100 ward. It
 * posts an explanatory message only after burn-in and past turn 5: to the ruler if there is one,
 * otherwise to the location.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Assets.Code
{
    public class Act_WardAgainstShadow : Action
    {
        public Act_WardAgainstShadow(Location loc) : base(loc)
        {
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Ward Against Shadow";
        }

        public override string getShortDesc()
        {
            return "Decreases rate at which shadow spreads to this location";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.driveBackShadow;
        }

        public override Sprite getIconBack()
        {
            return null;
        }

        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            // Checks the average shadow of the whole map, not this location: a threshold of 0.01.
            return ruler.map.data_avrgEnshadowment > 0.01;
        }

        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = base.getUtility(hum, ruler, reasons);

            // Don't redo if already warded
            double added = location.getStandardPropertyLevel(Property.standardProperties.WARD) * -.5;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Existing Wards", added));
            }

            // Higher if aware and nearby shadow
            double maxNearbyShadow = 0;
            // Finds the largest amount by which any linked neighbour's shadow exceeds this
            // settlement's. Starting at 0 means neighbours with less shadow never count.
            foreach(Link li in hum.location.links)
            {
                double nearbyShadow = li.other(hum.location).getShadow() - hum.shadow;
                if(nearbyShadow > maxNearbyShadow)
                {
                    maxNearbyShadow = nearbyShadow;
                }
            }
            // Scaled by awareness times the unshadowed share. A gap of 0.5 with awareness 0.5 and
            // shadow 0 gives 0.25, which adds 25 below.
            maxNearbyShadow *= ruler.awareness * (1 - ruler.shadow);

            // Scaled values of 0.01 or less add nothing and list no reason.
            if(maxNearbyShadow > 0.01)
            {
                added = maxNearbyShadow * 100;
                utility += added;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Ruler Aware and Nearby Shadow", added));
                }
            }

            // The more world panic, the more aversive towards shadow they get
            added = ruler.awareness * map.worldPanic * (1 - ruler.shadow) * map.param.utility_soc_wardFromWorldPanic;
            utility += added;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Ruler Aware and World Panic", added));
            }

            return utility;
        }

        public override int[] getNegativeTags()
        {
            // The shadow tag sits among the negative tags.
            return new int[] { Tags.SHADOW };
        }

        public override void complete()
        {
            // Adds 100 to the location's ward through the Ruler Actions source in one step.
            Property.addToPropertySingleShot("Ruler Actions", Property.standardProperties.WARD, 100, location);

            // No message during burn-in or in the first five turns.
            if(map.burnInComplete && map.turn > 5)
            {
                Person ruler = location.person();
                if(ruler != null)
                {
                    map.addUnifiedMessage(ruler, null, "Wards Established",
                        ruler.getName() + " has ordered the creation of wards against shadow, to defend against the spread of shadow into " + location.getName(true) 
                        + ". " +
                        "These wards will slow the rate of shadow spread, both normal and from <b>Wells of Shadow</b>, entirely stopping it when the ward is at or above 100% strength"
                        + ".\n\n" +
                        "Rulers will create wards when they are aware and see shadow nearby, or if world panic rises enough, as well as if their personality has an aversion to <b>shadow</b> as a concept",
                        UnifiedMessage.messageType.WARD_CREATED, false);
                }
                else
                {
                    // With no ruler present, the message goes to the location and credits the
                    // previous ruler.
                    map.addUnifiedMessage(location, null, "Wards Established",
                        "The previous ruler of " + location.getName(true) + " has ordered the creation of wards against shadow, to defend against the spread of shadow into " + location.getName(true)
                        + ". " +
                        "These wards will slow the rate of shadow spread, both normal and from <b>Wells of Shadow</b>, entirely stopping it when the ward is at or above 100% strength"
                        + ".\n\n" +
                        "Rulers will create wards when they are aware and see shadow nearby, or if world panic rises enough, as well as if their personality has an aversion to <b>shadow</b> as a concept",
                        UnifiedMessage.messageType.WARD_CREATED, false);
                }
            }
        }
    }
}
