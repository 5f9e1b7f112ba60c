/*
 * Founds a human outpost from a carried flag item. validFor accepts only an unowned land location
 * that is empty or ruined, habitable enough, and not already holding an outpost. complete removes
 * the flag from the agent's items and adds a Pr_HumanOutpost owned by the flag's society. Progress
 * scales with the command stat.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Assets.Code {
    public class Rti_FoundOutpost : Ritual {
        /// <summary>
        /// The flag that offers this ritual; its society names the description and owns the new
        /// outpost, and complete matches this exact instance.
        /// </summary>
        public I_OutpostFlag caster;

        public Rti_FoundOutpost(Location loc, I_OutpostFlag banner) : base(loc) {
            this.caster = banner;
        }


        public override string getName() {
            return "Found Outpost";
        }


        public override string getDesc() {
            return "Founds a new outpost in this location. It will slowly grow into a full human settlement, expanding the territory of " + caster.society.getName() + ".";
        }

        public override string getCastFlavour() {
            return "The flag is planted, and the caravans of settlers begin to arrive, ready to make a new home for themselves.";
        }

        public override string getRestriction()
        {
            return "Requires an empty (or ruined) land location with habitability > 10%";
        }

        public override double getProfile() {
            return 0;
        }

        public override double getMenace() {
            return 50;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.COMMAND;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs) {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Command", Math.Max(1, unit.getStatCommand())));

            // Command with a floor of 1; against a complexity of 50, command 5 adds 5 per turn.
            return Math.Max(1, unit.getStatCommand());
        }

        public override double getComplexity() {
            return 50;
        }

        public override int getCompletionMenace()
        {
            return 0;
        }

        public override int getCompletionProfile()
        {
            return 12;
        }

        public override bool validFor(UA ua) {
            // Every check reads the agent's current location; ocean and owned land fail at once.
            if (ua.location.isOcean) return false;
            if (ua.location.soc != null) return false;
            if (ua.location.settlement == null || ua.location.settlement is Set_CityRuins) {
                // Habitability must be at least 0.1, matching the 10% in the restriction text.
                if (ua.location.hex.getHabilitability() >= 0.1) {
                    // An existing outpost property blocks a second one at the same place.
                    foreach(Property p in ua.location.properties) {
                        if (p is Pr_HumanOutpost) return false;
                    }
                    return true;
                }
            }

            return false;
        }

        public override Sprite getSprite() {
            return map.world.iconStore.wrestleForControl;
        }

        public override int isGoodTernary() {
            return 0;
        }

        public override void complete(UA ua) {
            msgString = "";
            //found a new outpost of the carried flag

            for (int i = 0; i < ua.person.items.Length; i++) {
                // Reference comparison, so only this ritual's own flag is removed and any other
                // flags carried stay.
                if(ua.person.items[i] == caster) {
                    ua.person.items[i] = null;
                }
            }

            Pr_HumanOutpost prop = new Pr_HumanOutpost(ua.location, caster.society);

            ua.location.properties.Add(prop);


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
