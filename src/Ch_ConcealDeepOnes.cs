/*
 * Defines an Intrigue challenge that lowers the profile of a given Deep One Cult property by 25 on
 * completion, clamped at zero. Its menace mirrors the cult's current menace, and each turn's
 * progress is the agent's Intrigue with a floor of 1. valid() and validFor() both return true, so
 * it is open to any agent at any time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code {
    public class Ch_ConcealDeepOnes : Challenge {
        /// <summary>
        /// Cult whose profile the completion lowers and whose menace getMenace reports.
        /// </summary>
        public Pr_DeepOneCult deepOnes;
        public Ch_ConcealDeepOnes (Location loc, Pr_DeepOneCult cult) : base(loc) {
            deepOnes = cult;
        }

        public override double getMenace () {
            return deepOnes.menace;
        }

        public override string getName () {
            return "Conceal Deep Ones";
        }

        public override string getDesc () {
            return "Reduces the <b>profile</b> of the Deep One Cult here by 25";
        }

        public override string getCastFlavour () {
            return "The Cult requires trade and commerce, to allow it to exist within human society without drawing suspicion. Those from below can grow corals into jewelry to sell, while those above interact with the humans of the world, maintaining the illusion of a reclusive but ordinary human community.";
        }
        public override challengeStat getChallengeType () {
            return challengeStat.INTRIGUE;
        }
        public override double getProfile () {
            return 50;
        }
        public override int getCompletionProfile () {
            return 5;
        }
        public override double getProgressPerTurnInner (UA unit, List<ReasonMsg> msgs) {
            // The same clamped value is logged and returned, so an Intrigue of 0 or less still
            // yields 1 per turn.
            msgs?.Add(new ReasonMsg("Stat: Intrigue", Math.Max(1, unit.getStatIntrigue())));
            return Math.Max(1, unit.getStatIntrigue());
        }
        public override double getComplexity () {
            return 25;
        }

        public override Sprite getSprite () {
            return map.world.iconStore.deepOnes;
        }

        public override int isGoodTernary () {
            return -1;
        }

        public override bool validFor (UA ua) {
            return true;
        }

        public override int getCompletionMenace () {
            return 10;
            
        }
        public override int getSimplificationLevel () {
            return 0;
        }
        public override void complete(UA u) {
            // Lowers the cult's own profile, not this challenge's. For example, a profile of 10
            // drops to -15 and is then set to 0 on the next line.
            deepOnes.profile -= 25;
            if (deepOnes.profile < 0) deepOnes.profile = 0;

        }

        public override bool valid () {
            return true;
        }

        public override int[] buildPositiveTags () {
            return new int[] { Tags.DEEPONES };
        }

        public override int[] buildNegativeTags () {
            return new int[] { };
        }
    }
}
