/*
 * Defines an Intrigue challenge that wears down a conclave property's charge. Each completion
 * subtracts a damage amount taken from map parameters. Once charge reaches zero or below, it posts
 * a failure message, clears the host's task and removes the conclave from its location. The host's
 * positive tags are merged into this challenge's negative tags when it is constructed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code {
    public class Ch_DisruptConclave : Challenge {
        public Pr_Conclave sub;
        public Ch_DisruptConclave (Location loc, Pr_Conclave sub) : base (loc) {
            this.sub = sub;
            // Computed once, at construction, from the host's tags at that moment combined with
            // COOPERATION.
            internalTagsNeg = Eleven.splice(new int[] { Tags.COOPERATION }, sub.host.getPositiveTags());
        }

        public override string getName () {
            return "Disrupt Conclave";
        }

        public override string getDesc () {
            // The damage figure is read from map parameters, so the text matches what complete()
            // subtracts.
            return "Causes the <b>Conclave</b> to lose "+map.param.ch_conclave_damageFromDisruption+" charge. If it hits 0%, the conclave will fail, and humanity will not gain an advantage from it. Employs Might, Intrigue and Command stats";
        }

        public override string getRestriction () {
            return "";
        }

        public override double getProfile () {
            return 50;
        }
        public override double getMenace () {
            return 0;
        }

        public override string getCastFlavour () {
            return "When nobles gather to discuss matters of state, egos must be tended to, etiquette must be observed and treaties worded with exacting precision. A million things could go wrong. All we must do is choose one such thing, and make it go wrong.";
        }

        public override Sprite getSprite () {
            return map.world.iconStore.conclave;
        }
        public override challengeStat getChallengeType () {
            return challengeStat.INTRIGUE;
        }

        public override bool validFor (UA ua) {
            return true;
        }

        public override bool valid () {
            return true;
        }

        public override int isGoodTernary () {
            return 0;
        }

        public override int getCompletionMenace () {
            return 10;
        }

        public override int getCompletionProfile () {
            return 5;
        }

        public override double getProgressPerTurnInner (UA unit, List<ReasonMsg> msgs) {
            msgs?.Add(new ReasonMsg("Stat: Intrigue", Math.Max(1, unit.getStatIntrigue())));
            msgs?.Add(new ReasonMsg("Stat: Command", Math.Max(1, unit.getStatCommand())));
            msgs?.Add(new ReasonMsg("Stat: Might", Math.Max(1, unit.getStatMight())));
            // Progress is Intrigue plus Command, with a floor of 1. For example, Intrigue 3 and
            // Command 2 give 5, and both at 0 give 1.
            return Math.Max(1, unit.getStatIntrigue() + unit.getStatCommand());
        }
        public override double getComplexity () {
            return 50;
        }
        public override void complete(UA u) {
            sub.charge -= map.param.ch_conclave_damageFromDisruption;
            // A charge of exactly 0 also ends the conclave; for example, charge 20 with damage 20
            // ruins it.
            if (sub.charge <= 0) {
                map.addUnifiedMessage(u, sub.location, "Conclave Ruined", u.getName()+ " has finally managed to completely undermine the conclave at "+sub.location.getName(true)+", ruining any chance of it having productive results", UnifiedMessage.messageType.CONCLAVE_FAILS, false);
                // Clears the host's current task, then removes the conclave property from its
                // location.
                sub.host.task = null;
                sub.location.properties.Remove(sub);
            }

        }
        public override int[] buildPositiveTags () {
            return new int[] { Tags.DISCORD };
        }

        public override int[] buildNegativeTags () {
            return new int[] { Tags.COOPERATION };
        }
    }
}
