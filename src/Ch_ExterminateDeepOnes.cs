/*
 * Defines a Might challenge tied to one Pr_DeepOneCult. It reports the cult's own menace and
 * profile, and halves the cult's charge, profile and menace on completion. Because it reads the
 * cult's live values, each completion also halves this challenge's later menace and profile.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_ExterminateDeepOnes : Challenge
    {

        /// <summary>
        /// The cult this challenge acts on. It is set in the constructor and read by getMenace,
        /// getProfile and complete.
        /// </summary>
        public Pr_DeepOneCult deepOnes;

        public Ch_ExterminateDeepOnes(Location loc, Pr_DeepOneCult cult) : base(loc)
        {
            deepOnes = cult;
        }

        public override double getMenace()
        {
            return deepOnes.menace;
        }

        public override string getName()
        {
            return "Decimate Deep Ones";
        }


        public override string getDesc()
        {
            return "Halves the number of Deep Ones in this location. Menace and profile of the Deep Ones will be reduced by half as well, as they no longer pose as much of a threat as before.";
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.MIGHT;
        }


        public override double getProfile()
        {
            return deepOnes.profile;
        }


        public override int getCompletionProfile()
        {
            return 3;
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
            return 25;
        }


        public override Sprite getSprite()
        {
            return map.world.iconStore.deepOnes;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        public override bool validFor(UA ua)
        {

            return true;
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }


        public override void complete(UA u)
        {
            // Each field is halved independently; for example, charge 80, profile 40 and menace 20
            // become 40, 20 and 10. Repeated completions keep halving these values toward zero.
            deepOnes.charge /= 2;
            deepOnes.profile /= 2;
            deepOnes.menace /= 2;
        }

        public override bool valid()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.COMBAT };
        }
        public override int[] buildNegativeTags()

        {
            return new int[] { Tags.DEEPONES };
        }
    }
}
