/*
 * Frees a bound laughing tome carried by the agent so it can spread madness again. validFor looks
 * for any bound tome among the agent's items, and complete clears the bound flag on every tome
 * carried. Progress uses the lore stat against a complexity of 50.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Assets.Code {
    public class Rti_UnbindTome : Ritual {


        public Rti_UnbindTome(Location loc) : base(loc) {
        }


        public override string getName() {
            return "Unbind Tome";
        }

        public override string getDesc()
        {
            return "Releases the magical shackles which have been placed on the Laughing Tome, allowing it to infect the world with madness once more.";
        }

        public override string getRestriction()
        {
            return "";
        }

        public override double getProfile() {
            return 0;
        }

        public override double getMenace() {
            return 0;
        }

        public override string getCastFlavour() {
            return "Freed again, the book calls to all to read, and lose their minds.";
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs) {

            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));

            // Lore with a floor of 1, so an agent with no lore still progresses; lore 5 adds 5 per
            // turn toward 50.
            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity() {
            return 50;
        }

        public override int getCompletionMenace()
        {
            // Completion adds menace of 5 and profile of 3.
            return 5;
        }

        public override int getCompletionProfile()
        {
            return 3;
        }

        public override bool validFor(UA u) {
            for (int i = 0; i < u.person.items.Length; i++) {
                I_LaughingTome t = u.person.items[i] as I_LaughingTome;
                // Empty slots and other items fail the cast and are skipped; a single bound tome
                // is enough.
                if(t != null && t.bound) {
                    return true;
                }
            }
            return false;
        }

        public override Sprite getSprite() {
            return map.world.iconStore.i_laughingTomeBound;
        }

        public override int isGoodTernary() {
            return -1;
        }

        public override void complete(UA u) {
            for (int i = 0; i < u.person.items.Length; i++) {
                I_LaughingTome t = u.person.items[i] as I_LaughingTome;
                if (t != null)
                {
                    // Every tome carried is set unbound, including any that were already unbound.
                    t.bound = false;
                }
            }
        }


        public override bool valid() {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] {  };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
