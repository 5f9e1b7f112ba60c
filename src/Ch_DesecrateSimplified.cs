/*
 * Defines a variant of the cathedral desecration challenge, named after the specific cathedral. It
 * has the same profile, menace, Lore-based progress and completion effect as Ch_Desecrate.
 * However, valid() checks only the shadow threshold and infiltration, with no society test, and
 * getSimplificationLevel returns -1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code {
    public class Ch_DesecrateSimplified : Challenge {
        public Sub_Cathedral sub;
        public Ch_DesecrateSimplified(Location loc, Sub_Cathedral sub) : base(loc) {
            this.sub = sub;
        }

        public override string getName () {
            // The name includes the cathedral's own name, so each instance shows a distinct title.
            return "Desecrate "+ sub.getName();
        }

        public override string getDesc () {
            return "Destroy all that is holy in this place, and turn in into a place of dark worship, towards darker Gods than it once served. It will continually generate shadow, and prevents it being consecreated by heroes to save it.";
        }

        public override string getRestriction () {
            // Uses the same parameter as Ch_Desecrate, converted from a fraction to a truncated
            // whole percent.
            return "Requires shadow > " + ((int)(map.param.ch_desecreateShadowReq * 100)) + "%";
        }

        public override string getCastFlavour () {
            return "This place is a conduit, channelling the hopes and prayers of the fervent to whatever power once defended it, if indeed any ever did. Now, it serves again, channelling the prayers of the damned to the Elder Gods, and polluting the world with their unnatural essence.";
        }

        public override double getProfile () {
            return 30;
        }
        public override double getMenace () {
            return 20;
        }

        public override Sprite getSprite () {
            return map.world.iconStore.desecreatedCathedral;
        }
        public override challengeStat getChallengeType () {
            return challengeStat.LORE;
        }

        public override bool validFor (UA ua) {
            return true;
        }

        public override bool valid () {
            // There is no dark-empire or Ophanim test here; any owner passes as long as the shadow
            // and infiltration checks pass.
            if (sub.settlement.shadow < map.param.ch_desecreateShadowReq) return false;
            return sub.infiltrated;
        }

        public override int isGoodTernary () {
            return -1;
        }

        public override int getCompletionMenace () {
            return 5;
        }

        public override int getCompletionProfile () {
            return 2;
        }

        public override double getProgressPerTurnInner (UA unit, List<ReasonMsg> msgs) {
            msgs?.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            return Math.Max(1, unit.getStatLore());
        }
        public override int getSimplificationLevel () {
            // Returns -1, unlike the 0 that several other challenges here return.
            return -1;
        }
        public override double getComplexity () {
            return 30;
        }
        public override void complete(UA u) {
            // Same effect as the full version: only the desecrated flag is set.
            sub.desecrated = true;
        }
        public override int[] buildPositiveTags () {
            return new int[] { Tags.SHADOW };
        }

        public override int[] buildNegativeTags () {
            return new int[] {  };
        }
    }
}
