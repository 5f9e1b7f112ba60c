/*
 * Defines a Lore challenge that converts the charge of a location's death property into settlement
 * shadow. getMenace scales with how much shadow the settlement still lacks and how much death is
 * present. valid() needs a settlement whose shadow is below 1. complete() moves charge into shadow
 * until either the charge runs out or shadow reaches 1, consuming only as much charge as it uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code {
    public class Ch_DeathsShadow : Challenge {
        /// <summary>
        /// Death property whose charge is spent on completion; charge is read as a percentage, so
        /// 100 equals one full unit of shadow.
        /// </summary>
        public Pr_Death prDeath;
        public Ch_DeathsShadow (Location loc, Pr_Death death) : base(loc) {
            prDeath = death;
        }

        public override string getName () {
            return "Death's Shadow";
        }

        public override string getDesc () {
            return "Raises the <b>shadow</b> of this location by the amount of <b>death</b> modifier present (maximum 100%). Shadow will spread, and nobles will gain shadow if they are in enshadowed locations, then they will then not defend themselves against the threats the world faces.";
        }

        public override string getRestriction () {
            return "Requires the modifier <b>death</b> to be > 0% and this location to be a human settlement with shadow < 100%";
        }

        public override string getCastFlavour () {
            return "The death in this place somehow pollutes the world, as if it saps all life from those who yet survive, the souls of the dead dragging those of the living down into the abyss with them.";
        }

        public override double getProfile () {
            return 50;
        }

        public override double getMenace () {
            // Menace is 50 × missing shadow × death level capped at 1. For example, shadow 0.2 and
            // death 50 give 50 × 0.8 × 0.5 = 20, and full shadow gives 0.
            return 50 * (1-location.settlement.shadow) * Math.Min(location.getStandardPropertyLevel(Property.standardProperties.DEATH) / 100.0, 1);
        }

        public override Sprite getSprite () {
            return map.world.iconStore.deathsShadow;
        }
        public override challengeStat getChallengeType () {
            return challengeStat.LORE;
        }

        public override bool validFor (UA ua) {
            return true;
        }

        public override bool valid () {
            return location.settlement != null && location.settlement.shadow < 1;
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
            return 50;
        }

        public override void complete(UA u) {
            
            if (location.settlement == null) return;
            // Room left before shadow reaches its cap of 1.
            double availableShadow = 1 - location.settlement.shadow;
            // Charge is a percentage and shadow a fraction. Charge 30 with shadow 0.5: 0.3 < 0.5,
            // so shadow becomes 0.8 and all charge is used.
            if (prDeath.charge/100.0 < availableShadow) {
                location.settlement.shadow += prDeath.charge / 100.0;
                prDeath.charge = 0;
            } else {
                // Charge 80 with shadow 0.5: only 50 charge is spent, leaving 30, and shadow is
                // capped at exactly 1.
                prDeath.charge -= availableShadow * 100;
                location.settlement.shadow = 1;
            }

        }
        public override int[] buildPositiveTags () {
            return new int[] { Tags.SHADOW };
        }

        public override int[] buildNegativeTags () {
            return new int[] { };
        }
    }
}
