/*
 * Defines a Lore challenge that lowers the menace of a given Deep One Cult property by 25 on
 * completion, clamped at zero. Because getMenace returns that same cult menace, completing it also
 * lowers the menace this challenge reports afterwards. Progress each turn is the agent's Lore with
 * a floor of 1, and valid() and validFor() both return true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code {
    public class Ch_DeepOnesHumanAppearance : Challenge {
        /// <summary>
        /// Cult whose menace is both reported by getMenace and reduced by complete().
        /// </summary>
        public Pr_DeepOneCult deepOnes;
        public Ch_DeepOnesHumanAppearance (Location loc, Pr_DeepOneCult cult) : base(loc) {
            deepOnes = cult;
        }

        public override double getMenace () {
            return deepOnes.menace;
        }

        public override string getName () {
            return "Human Appearance";
        }

        public override string getDesc () {
            return "Reduces the <b>menace</b> of the Deep One Cult in this location by 25";
        }

        public override string getCastFlavour () {
            return "Inside, they twist and mutate, their flesh beneath the skin adapting to the lives they will soon lead, but outside their skin remains. They flesh feels cold, and hard, their mouths are filled with needle-like teeth and they never blink, but from a distance, the untransformed Deep Ones can be disguised as humans.";
        }
        public override challengeStat getChallengeType () {
            return challengeStat.LORE;
        }
        public override double getProfile () {
            return 50;
        }
        public override int getCompletionProfile () {
            return 5;
        }
        public override double getProgressPerTurnInner (UA unit, List<ReasonMsg> msgs) {
            msgs?.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            // A Lore below 1 still yields 1 per turn, matching the logged value.
            return Math.Max(1, unit.getStatLore());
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
            // For example, menace 40 becomes 15, while menace 10 goes to -15 and is then set to 0.
            deepOnes.menace -= 25;
            if (deepOnes.menace < 0) deepOnes.menace = 0;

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
