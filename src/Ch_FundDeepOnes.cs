/*
 * Defines an Intrigue challenge that spends the acting agent's gold to extend a Deep One Cult's
 * accelerated maturation. validFor() admits only agents holding at least the cost in gold.
 * complete() adds the turn count from map parameters to the cult's acceleratedMaturation and
 * deducts the cost. Menace mirrors the cult's current menace, and complexity is a low 5.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code {
    public class Ch_FundDeepOnes : Challenge {
        public Pr_DeepOneCult deepOnes;
        public Ch_FundDeepOnes (Location loc, Pr_DeepOneCult cult) : base(loc) {
            deepOnes = cult;
        }

        public override double getMenace () {
            return deepOnes.menace;
        }

        public override string getName () {
            return "Fund Deep Ones";
        }

        public override string getDesc () {
            // The gain, turn count and cost are read from map parameters each time, so the text
            // tracks any change to them.
            return "Increases the rate of growth of the Deep One Cult here by "+map.param.ch_deepOneAcceleratedMaturationGain+"% for "+map.param.ch_deepOneAcceleratedMaturationTurnsFromGold+" turns (adds to existing turns of accelerated maturation) at the cost of "+map.param.ch_deepOneAcceleratedMaturationCost+" <b>gold</b>";
        }

        public override string getCastFlavour () {
            return "Wealth can buy many things the Cult needs. It buys silence from low-level nobles, allowing the cult to operate more freely. It buys various oils and essences which are part of the maturation process. It buys temples in the cities, to hold their acts of worship, bringing their dark patrons closer to them and increasing the corruption's hold on their new converts.";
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
            msgs?.Add(new ReasonMsg("Stat: Intrigue", Math.Max(1, unit.getStatIntrigue())));
            return Math.Max(1, unit.getStatIntrigue());
        }
        public override double getComplexity () {
            return 5;
        }

        public override Sprite getSprite () {
            return map.world.iconStore.deepOnes;
        }

        public override int isGoodTernary () {
            return -1;
        }

        public override bool validFor (UA ua) {
            // Holding gold exactly equal to the cost is enough.
            return ua.person.gold >= map.param.ch_deepOneAcceleratedMaturationCost;
        }

        public override int getCompletionMenace () {
            return 10;
            
        }
        public override int getSimplificationLevel () {
            return 0;
        }
        public override void complete(UA u) {
            // Turns are added to any existing count rather than replacing it; for example, 3 turns
            // left plus a grant of 10 gives 13.
            deepOnes.acceleratedMaturation += map.param.ch_deepOneAcceleratedMaturationTurnsFromGold;
            // Gold is taken by passing the negated cost to addGold.
            u.person.addGold(-map.param.ch_deepOneAcceleratedMaturationCost);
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
