/*
 * Defines a Lore challenge that removes the first Pr_HystericalTome property from its location on
 * completion. Profile and menace are a fixed 50, progress per turn is the lore stat with a floor
 * of 1, and the challenge is valid at all times for any unit.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_DispelHystericalTome : Challenge
    {
        public Ch_DispelHystericalTome(Location loc) : base(loc)
        {
        }


        public override string getName()
        {
            return "Dispel Hysterical Tome";
        }

        public override string getDesc()
        {
            return "Remove the Hysterical Tome modifier in this location.";
        }

        public override double getProfile()
        {
            return 50;
        }



        public override double getMenace()
        {
            return 50;
        }


        public override int getCompletionProfile()
        {
            return 5;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", System.Math.Max(1, unit.getStatLore())));
            }
            // A unit with zero or negative lore still gains 1 progress per turn.
            return System.Math.Max(1, unit.getStatLore());
        }



        public override double getComplexity()
        {
            return 10;
        }

        public override bool validFor(UA ua)
        {

            return true;
        }

        public override Sprite getSprite()
        {
            // Uses the i_laughingTomeUpsideDown icon from the icon store.
            return map.world.iconStore.i_laughingTomeUpsideDown;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        public override void complete(UA u)
        {
            Property target = null;
            // Stops at the first matching property, so any further Pr_HystericalTome entries stay
            // in place.
            foreach (Property pr in location.properties)
            {
                if (pr is Pr_HystericalTome)
                {
                    target = pr;
                    break;
                }
            }
            // Removal is done after the loop so the list is not modified during enumeration.
            // Nothing happens if no tome property exists.
            if (target != null)
            {
                location.properties.Remove(target);
            }
        }

        public override bool valid()
        {
            return true;
        }


        public override int[] buildPositiveTags()
        {
            return new int[] {};
        }
        public override int[] buildNegativeTags()

        {
            // Madness is the only negative tag.
            return new int[] {Tags.MADNESS};
        }
    }
}
