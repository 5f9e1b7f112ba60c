/*
 * Defines a Might challenge to kill an ogre at its location. Completion removes the first
 * PrWM_Ogre property found there and grants nothing else. Profile and menace rise when the
 * location belongs to a Society, and the challenge is valid at all times for any unit.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_DefeatOgre : Challenge
    {
        public Ch_DefeatOgre(Location loc) : base(loc)
        {
        }


        public override string getName()
        {
            return "Defeat Ogre";
        }


        public override double getProfile()
        {
            // Profile is 70 inside a Society and 10 otherwise, including when soc is null.
            if (location.soc is Society)
                return 70d;
            return 10;
        }


        public override double getMenace()
        {
            // Menace is 50 in a Society and 15 otherwise.
            if (location.soc is Society)
                return 50d;
            return 15;
        }

        public override int getInherentDanger()
        {
            return 5;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Might", System.Math.Max(1, unit.getStatMight())));
            }
            // Progress per turn is the might stat with a floor of 1.
            return System.Math.Max(1, unit.getStatMight());
        }

        



        public override double getComplexity()
        {
            return 10;
        }

        public override int getCompletionProfile()
        {
            return 10;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.MIGHT;
        }

        public override bool validFor(UA ua)
        {

            return true;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.ogre;
        }

        public override int isGoodTernary()
        {
            return 1;
        }


        public override string getDesc()
        {
            return "Kill the wandering ogre in this location.";
        }


        public override void complete(UA u)
        {
            Property target = null;
            // Only the first ogre property is taken. Removal happens after the loop so the
            // collection is not modified during enumeration.
            foreach (Property pr in location.properties)
            {
                if (pr is PrWM_Ogre)
                {
                    target = pr;
                    break;
                }
            }
            // If the location has no ogre property, completion has no effect.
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
            return new int[] { Tags.COMBAT, Tags.DANGER };
        }
        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
