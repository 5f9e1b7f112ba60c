/*
 * Uses a horde banner to end every offensive war its orcs are waging. validFor and complete walk
 * the orcs' diplomatic relations with the same filter: the other party still exists, the relation
 * is at war, and the orcs are the attacker. complete calls declarePeace for each match. Unlike the
 * warpath ritual, this one leaves the banner with the agent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Assets.Code {
    public class Rti_Orc_CeaseWar : Ritual {
        /// <summary>
        /// The banner whose orcs' relations are scanned; it is only read here and never removed.
        /// </summary>
        public I_HordeBanner caster;

        public Rti_Orc_CeaseWar(Location loc, I_HordeBanner banner) : base(loc) {
            this.caster = banner;
        }


        public override string getName() {
            return "Cease War";
        }


        public override string getDesc() {
            return "Causes "+caster.orcs.getName()+" to stop all wars they are currently waging (those they are the aggressors in), reluctantly returning to their home.";
        }

        public override string getCastFlavour() {
            return "Despite their warlike nature, the orcs do begrudgingly accept the need for truces and temporary peace agreements, as long as they can be convinced it is in their interests and will lead to greater victories later.";
        }

        public override string getRestriction()
        {
            return "Requires the orcs to be involved in at least one offensive war";
        }

        public override double getProfile() {
            return 0;
        }

        public override double getMenace() {
            return 50;
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.COMMAND;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs) {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Command", Math.Max(1, unit.getStatCommand())));

            // Command with a floor of 1, so even an agent with no command progresses against the
            // complexity of 10.
            return Math.Max(1, unit.getStatCommand());
        }

        public override double getComplexity() {
            return 10;
        }

        public override int getCompletionMenace()
        {
            return 0;
        }

        public override int getCompletionProfile()
        {
            return 0;
        }

        public override bool validFor(UA ua) {
            foreach (DipRel d in caster.orcs.relations.Values)
            {
                // Relations with societies that are gone are skipped, so a war against a vanished
                // society does not make the ritual available.
                if (d.other(caster.orcs).isGone()) continue;

                // Only wars the orcs started count; wars in which they defend do not qualify.
                if (d.state == DipRel.dipState.war && d.war.att == caster.orcs)
                {
                    return true;
                }
            }
            return false;
        }

        public override Sprite getSprite() {
            return map.world.iconStore.war;
        }

        public override int isGoodTernary() {
            return -1; //bad as you're breaking the good war vibes called by the banner!
        }

        public override void complete(UA ua) {
            msgString = "";
            foreach (DipRel d in caster.orcs.relations.Values)
            {
                if (d.other(caster.orcs).isGone()) continue;

                if (d.state == DipRel.dipState.war && d.war.att == caster.orcs)
                {
                    // Peace is declared between the orcs and the defender of each matching war,
                    // while wars in which the orcs defend keep running.
                    map.declarePeace(caster.orcs, d.war.def);
                }
            }
        }

        public override bool valid() {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
