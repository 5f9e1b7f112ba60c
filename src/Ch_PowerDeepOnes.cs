/*
 * Defines an Intrigue challenge that spends 1 overmind power to extend a Deep One Cult's
 * accelerated maturation. valid() requires at least 1 power. complete() checks again before it
 * adds the turn count from map parameters and pays the cost, so nothing happens if power dropped
 * below 1 while the challenge ran.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code {
    public class Ch_PowerDeepOnes : Challenge {
        public Pr_DeepOneCult deepOnes;
        public Ch_PowerDeepOnes (Location loc, Pr_DeepOneCult cult) : base(loc) {
            deepOnes = cult;
        }

        public override double getMenace () {
            return deepOnes.menace;
        }

        public override string getName () {
            return "Empower Deep Ones";
        }

        public override string getDesc () {
            // The cost is fixed at 1 power, matching the amount complete() deducts.
            return "Increases the rate of growth of the Deep One Cult here by "+map.param.ch_deepOneAcceleratedMaturationGain+"% for "+map.param.ch_deepOneAcceleratedMaturationTurnsFromPower+" turns (adds to existing turns of accelerated maturation) at the cost of "+1+" <b>power</b>";
        }

        public override string getCastFlavour () {
            return "Through worship of the Dark Gods the Deep Ones mutate their human form into twisted shapes more suited to the abyss than to anywhere on land. Any Elder Being willing to gift them power will find them willing worshippers, adding you into their blasphemous pantheon as they seek to leave their humanity behind.";
        }
        public override challengeStat getChallengeType () {
            return challengeStat.INTRIGUE;
        }
        public override double getProfile () {
            return 70;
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
            return true;
        }

        public override int getCompletionMenace () {
            return 10;
            
        }
        public override int getSimplificationLevel () {
            return 0;
        }
        public override void complete(UA u) {
            // Power is checked again at completion; without at least 1 power, nothing is granted
            // or spent.
            if (map.overmind.power >= 1) {
                deepOnes.acceleratedMaturation += map.param.ch_deepOneAcceleratedMaturationTurnsFromPower;
                map.overmind.power -= 1;
                // The clamp keeps power at zero or above; for example, 1.5 power becomes 0.5.
                if (map.overmind.power < 0) map.overmind.power = 0;
            }
        }

        public override bool valid () {
            return map.overmind.power >= 1;
        }

        public override int[] buildPositiveTags () {
            return new int[] { Tags.DEEPONES };
        }

        public override int[] buildNegativeTags () {
            return new int[] { };
        }
    }
}
