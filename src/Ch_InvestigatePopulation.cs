/*
 * Defines a Lore challenge that removes the first Pr_ArmouredPopulace property from its location
 * on completion. Both profile and menace equal that property's charge, so they drop to 0 when the
 * location has no such property. Completion only removes the property and changes no other state.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_InvestigatePopulation : Challenge
    {
        public Ch_InvestigatePopulation(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            return "Investigate Population";
        }

        public override string getDesc()
        {
            return "Removes the <b>Armoured Populace</b> modifier on this location, raises <b>profile and menace</b> of The Mountain's Wealth";
        }




        public override double getProfile()
        {
            // Returns the charge of the first Pr_ArmouredPopulace found; for example, charge 30
            // gives profile 30, and no such property gives 0.
            foreach (Property pr in location.properties)
            {
                if (pr is Pr_ArmouredPopulace)
                {
                    return pr.charge;
                }
            }
            return 0;
        }


        public override double getMenace()
        {
            // Uses the same lookup as getProfile, so menace always equals profile.
            foreach (Property pr in location.properties)
            {
                if (pr is Pr_ArmouredPopulace)
                {
                    return pr.charge;
                }
            }
            return 0;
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
            // Progress per turn is the lore stat with a floor of 1.
            return System.Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 60;
        }

        public override bool validFor(UA ua)
        {

            return true;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.armouredPopulace;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        public override void complete(UA u)
        {
            Property target = null;
            // Stops at the first match and removes it after the loop, so the list is not modified
            // while it is being enumerated.
            foreach (Property pr in location.properties)
            {
                if (pr is Pr_ArmouredPopulace)
                {
                    target = pr;
                    break;
                }
            }
            // If the location has no armoured populace, completion has no effect.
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
            return new int[] { Tags.COOPERATION };
        }
        public override int[] buildNegativeTags()

        {
            return new int[] { };
        }
    }
}
