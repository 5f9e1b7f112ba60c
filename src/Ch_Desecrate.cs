/*
 * Defines a Lore challenge that marks a cathedral subsettlement as desecrated. valid() refuses
 * societies that are dark empires or Ophanim-controlled, requires the cathedral's settlement
 * shadow to reach the threshold set in map parameters, and requires the cathedral to be
 * infiltrated. complete() only sets the desecrated flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code {
    public class Ch_Desecrate : Challenge {
        /// <summary>
        /// Cathedral whose settlement shadow and infiltration gate validity and whose flag
        /// completion sets.
        /// </summary>
        public Sub_Cathedral sub;
        public Ch_Desecrate (Location loc, Sub_Cathedral sub) : base (loc) {
            this.sub = sub;
        }

        public override string getName () {
            return "Desecrate Holy Site";
        }

        public override string getDesc () {
            return "Destroy all that is holy in this place, and turn in into a place of dark worship, towards darker Gods than it once served. It will continually generate shadow, and prevents it being consecrated by heroes to save it.";
        }

        public override string getRestriction () {
            // The threshold is stored as a fraction and shown as a truncated whole percentage; for
            // example, 0.5 displays as 50.
            return "Requires shadow > "+ ((int)(map.param.ch_desecreateShadowReq*100))+ "% and the holy site to be infiltrated. Cannot be performed in Ophanim theocracies";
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
            // Owners that are not a Society skip the society checks and go straight to the shadow
            // and infiltration tests.
            Society soc = location.soc as Society;
            if (soc != null) {
                if (soc.isDarkEmpire) return false;
                if (soc.isOphanimControlled) return false;
            }
            // Shadow equal to the threshold passes; only strictly lower values fail.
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

        public override double getComplexity () {
            return 30;
        }
        public override void complete(UA u) {
            // Completion sets this flag and changes nothing else.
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
