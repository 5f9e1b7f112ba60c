/*
 * Defines a Lore challenge that replaces a Malign Catch property with a new Deep One Cult. Only
 * UAG agents with the corrupted flag set may take it, and it is valid only while no Deep One Cult
 * property exists at this location. Completion creates the cult with charge 1, adds it to the
 * acting unit's location, and removes the malign catch given at construction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code {
    public class Ch_StartDeepCult : Challenge {
        /// <summary>
        /// Malign Catch property that completion removes once the cult is added.
        /// </summary>
        public Pr_MalignCatch mal;
        public Ch_StartDeepCult (Location loc, Pr_MalignCatch malign) : base(loc) {
            mal = malign;

        }

        public override double getMenace () {
            return 50;
        }

        public override string getName () {
            return "Start Deep Cult";
        }

        public override string getDesc () {
            return "Starts a Deep One Cult in this location, removes the Malign Catch modifier. Deep Ones require you to keep them safe as they mature, but once they do they can spread by themselves and count towards victory";
        }

        public override string getCastFlavour () {
            return "The creatures were human, once. Driven by madness and lust for power, immortality or knowledge, they fell into the worship of creatures from the abyssal planes beneath the waves, and made bargains no sane man could make, underwent rituals which slowly changed them into nightmarish blasphemies unfit for the world of mankind.";
        }

        public override string getRestriction () {
            return "Can only be performed by a corrupted good hero";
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
            return Math.Max(1, unit.getStatLore());
        }
        public override double getComplexity () {
            return 50;
        }

        public override Sprite getSprite () {
            return map.world.iconStore.deepOnes;
        }

        public override int isGoodTernary () {
            return -1;
        }

        public override bool validFor (UA ua) {
            // Any agent that is not a UAG is refused outright.
            UAG ag = ua as UAG;
            if (ag != null) {
                if (ag.corrupted) return true;
            }
            return false;
        }

        public override int getCompletionMenace () {
            return 10;
            
        }
        public override int getSimplificationLevel () {
            return 0;
        }
        public override void complete(UA u) {
            Pr_DeepOneCult deep = new Pr_DeepOneCult(location);
            // The new cult starts at charge 1.
            deep.charge = 1;
            // The add and remove use the acting unit's location, while the cult itself is
            // constructed with this challenge's location.
            u.location.properties.Add(deep);
            u.location.properties.Remove(mal);
        }

        public override bool valid () {
            // A single existing cult property makes the challenge invalid, so a second cult cannot
            // be started here.
            foreach (Property p in location.properties) {
                if (p is Pr_DeepOneCult) {
                    return false;
                }
            }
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
