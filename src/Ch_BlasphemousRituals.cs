/*
 * Defines a lore challenge tied to a cathedral subsettlement. Once that cathedral is desecrated,
 * each completion turns into overmind power, a local death modifier and extra menace on the
 * cathedral. The subset passed to the constructor is shared state: valid() reads its desecrated
 * flag and complete adds to its menace.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_BlasphemousRituals : Challenge
    {
        public Sub_Cathedral subset;
        /// <summary>
        /// When set, getMenace drops to -50; nothing in this class sets it.
        /// </summary>
        public bool unableToFindFurther = false;

        public Ch_BlasphemousRituals(Location loc, Sub_Cathedral sub) : base(loc)
        {
            subset = sub;
        }

        public override string getName()
        {
            return "Blasphemous Rituals";
        }

        public override string getDesc()
        {
            return "Gains " + map.param.ch_blasphemousRitualsGain + " <b>power</b>. Adds " + map.param.ch_blasphemousRitualsSubMenace + " menace to this " + subset.getName() + ", which may result in human nations invading to destroy it. Adds 5% <b>death</b> modifier here";
        }

        public override string getRestriction()
        {
            return "Requires 100% Infiltration and the Holy Site to be desecrated";
        }

        public override string getCastFlavour()
        {
            return "In the darkness, in those places we once held so dear and so sacred, they now do terrible things...";
        }

        public override double getProfile()
        {
            return 40;
        }

        public override double getMenace()
        {
            if (unableToFindFurther)
            {
                return -50;
            }
            return 45;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.blasphemousRituals;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override bool valid()
        {
            // Only the cathedral's desecrated flag decides availability here.
            return subset.desecrated;
        }
        
        public override int isGoodTernary()
        {
            return -1;
        }

        public override int getCompletionMenace()
        {
            return map.param.ch_blasphemousRitualsMenace;
        }

        public override int getCompletionProfile()
        {
            return map.param.ch_blasphemousRitualsProfile;
        }

        public override double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs = null)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            }

            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return map.param.ch_blasphemousRitualsComplexity;
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }

        public override void complete(UA u)
        {
            // The death modifier goes on the agent's current location (u.location), not the
            // challenge's own location field.
            Property.addToPropertySingleShot("Blasphemous Rituals", Property.standardProperties.DEATH, 5, u.location);

            // Power is added and then clamped to getMaxPower, so power 90, a max of 100 and a gain
            // of 20 end at 100.
            map.overmind.power += map.param.ch_blasphemousRitualsGain;
            if (map.overmind.power > map.overmind.getMaxPower()) { map.overmind.power = map.overmind.getMaxPower(); }

            // This menace builds up on the cathedral with each completion; the description links
            // it to human nations invading.
            subset.menace += map.param.ch_blasphemousRitualsSubMenace;

        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.SHADOW };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
