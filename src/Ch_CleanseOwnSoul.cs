/*
 * Defines the challenge in which a hero halves its own shadow. It needs a person with some shadow,
 * at a settlement whose shadow is below 0.75. Progress comes from Lore with a floor of 1. The
 * extra utility depends on both awareness and the hero's remaining clarity, so the hero's wish to
 * cleanse is strongest at moderate shadow.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Code;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_CleanseOwnSoul : Challenge
    {
        public Ch_CleanseOwnSoul(Location loc) : base(loc)
        {
        }

        #region overrides
        public override string getName()
        {
            return "Cleanse Own Soul";
        }

        public override string getDesc()
        {
            return "Halves the shadow on the hero performing this challenge. Heroes require awareness to take this action.";
        }

        public override double getProfile()
        {
            return 40;
        }

        public override double getMenace()
        {
            return 0;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.consacrate;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        /// <summary>
        /// A unit without a person, or one whose shadow is zero, cannot take this challenge.
        /// </summary>
        public override bool validFor(UA ua)
        {
            return (ua.person != null && ua.person.shadow > 0);
        }

        /// <summary>
        /// Uses the same threshold as Ch_Consacrate: there must be a settlement, and its shadow
        /// must be strictly below 0.75.
        /// </summary>
        public override bool valid()
        {
            return (location.settlement != null && location.settlement.shadow < 0.75f);
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        public override int getCompletionProfile()
        {
            return 0;
        }

        /// <summary>
        /// Math.Max keeps progress at 1 or more, so a unit with zero Lore still advances.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", System.Math.Max(1, unit.getStatLore())));
            return (System.Math.Max(1, unit.getStatLore()));
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double u = base.getUtility(ua, msgs);

            if (ua.person == null)
            {
                return u;
            }

            // The bonus is shadow * parameter * awareness * (1 - shadow). With awareness 1 and
            // shadow 0.5, it is 0.25 times the parameter. It falls to zero at shadow 0 and at
            // shadow 1.
            double def = ua.person.shadow * map.param.ch_cleanseOwnSoul_Menace;

            def *= ua.person.awareness;
            def *= (1 - ua.person.shadow);

            if (msgs != null) msgs.Add(new ReasonMsg("Awareness (reduced by shadow)", def));
            u += def;

            return u;
        }

        public override double getComplexity()
        {
            return 15;
        }

        /// <summary>
        /// Halving means the shadow shrinks but never reaches exactly zero through this challenge:
        /// 0.6 becomes 0.3, then 0.15.
        /// </summary>
        public override void complete(UA u)
        {
            u.person.shadow /= 2;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { Tags.SHADOW };
        }
        #endregion
    }
}
