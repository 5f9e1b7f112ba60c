/*
 * Spends a horde banner to send its orcs to war against the society that owns the agent's current
 * location. validFor requires a commandable agent standing in a human settlement held by a Society
 * the orcs are not already fighting. complete checks the relation again, declares an invasion war,
 * and removes the banner from the agent's items.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Assets.Code {
    public class Rti_Orc_AttackHere : Ritual {
        /// <summary>
        /// The banner item; its orcs are the side that declares war, and this same instance is
        /// removed on completion.
        /// </summary>
        public I_HordeBanner caster;

        public Rti_Orc_AttackHere(Location loc, I_HordeBanner banner) : base(loc) {
            this.caster = banner;
        }


        public override string getName() {
            return "Warpath";
        }


        public override string getDesc() {
            return "Causes " + caster.orcs.getName() + " to attack the society you are in. The horde's banner is expended, as the orcs will require further motivation if you are to lead them to war again.";
        }

        public override string getCastFlavour() {
            return "Orcs follow the most powerful, the one who holds the banner, drenched in the blood of any challenger.";
        }

        public override string getRestriction()
        {
            return "Requires a human settlement held by a human society your orcs are not already at war with";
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

            // Command with a floor of 1; against a complexity of 10, command 4 adds 4 per turn.
            return Math.Max(1, unit.getStatCommand());
        }

        public override double getComplexity() {
            return 10;
        }

        public override int getCompletionMenace()
        {
            return 12;
        }

        public override int getCompletionProfile()
        {
            return 12;
        }

        public override bool validFor(UA ua) {
            // All four conditions must hold: a human settlement, a Society owner, no existing war
            // between that owner and the orcs, and a commandable agent.
            if (ua.location.settlement is SettlementHuman && ua.location.soc is Society
                && caster.orcs.getRel(ua.location.soc).state != DipRel.dipState.war
                && ua.isCommandable())
                return true;
            return false;
        }

        public override Sprite getSprite() {
            return map.world.iconStore.war;
        }

        public override int isGoodTernary() {
            return -1;
        }

        public override void complete(UA ua) {
            msgString = "";
            // The relation is read again here instead of relying on validFor, and the first test
            // keeps the orcs from declaring war on themselves.
            if (caster.orcs != ua.location.soc && caster.orcs.getRel(ua.location.soc).state != DipRel.dipState.war) {
                War w = map.declareWar(caster.orcs, ua.location.soc, true);
                // The war returned by declareWar gets invasion as the attacker's objective.
                w.attackerObjective = War.warType.INVASION;
                msgString = caster.orcs.getName()+" goes on the warpath, attacking "+ua.location.soc.getName();
            }
            // The banner is removed whether or not a war was declared; in that case msgString
            // stays empty.
            for (int i = 0; i < ua.person.items.Length; i++) {
                if (ua.person.items[i] == caster) {
                    ua.person.items[i] = null;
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
