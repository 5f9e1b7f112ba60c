/*
 * Lets an agent spend gold on study to gain one level of arcane knowledge. validFor gates
 * commandable agents on infiltration and other agents on the location's society, and requires
 * enough gold in both cases. complete deducts the gold, raises the overmind's magical arms race
 * for commandable agents, and increments or creates the knowledge trait. getUtility scores the
 * study only for agents that are not commandable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Assets.Code {
    public class Ch_UndertakeResearch : Challenge {

        public Ch_UndertakeResearch(Location loc) : base(loc) {
        }



        public override string getName() {
            return "Research Arcane Secret";
        }


        public override string getDesc() {
            return "Undertakes slow and expensive arcane research. Costs " + map.param.ch_researchCost + " <b>gold</b>, and grants 1 level of <b>Arcane Knowledge</b>";
        }


        public override string getRestriction() {
            return "Requires the settlement to be fully infiltrated, and " + map.param.ch_researchCost + " <b>gold</b>";
        }

        public override string getCastFlavour() {
            return "From across the continent various scrolls and volumes can be requested and delivered here, where through countless hours of study and research, consuming an entire labratory's worth of alchemical ingredients, knowledge can be gained.";
        }



        public override double getMenace() {
            return 0;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override double getProfile() {
            return 80;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs) {
            if (msgs != null) msgs.Add(new ReasonMsg("Lore", unit.getStatLore()));

            // Lore with a floor of 1, so an agent with 0 or negative lore still advances; the
            // logged reason shows the raw lore value.
            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity() {
            return 50;
        }

        public override Sprite getSprite() {
            return map.world.iconStore.arcaneSecret;
        }

        public override int isGoodTernary()
        {
            return 0;
        }

        public override bool validFor(UA ua) {
            if (ua.isCommandable()) {
                // Commandable agents are blocked only where a settlement exists and is not fully
                // infiltrated; a location with no settlement passes this check.
                if (location.settlement != null && location.settlement.infiltration < 1) return false;
            }
            else {
                // Other agents need the location owned by a Society that is neither the dark
                // empire nor under ophanim control; any other owner, or none, fails.
                Society dc = location.soc as Society;
                if(dc != null) {
                    if(dc.isDarkEmpire || dc.isOphanimControlled) {
                        return false;
                    }
                } else {
                    //ungoverned land, no mages to study with
                    return false;
                }
            }
            // Gold is checked last, so every agent that passes the earlier checks must still
            // afford the cost.
            return ua.person.gold >= map.param.ch_researchCost;
        }

        public override void complete(UA u) {
            u.person.addGold(-map.param.ch_researchCost);
            if (u.isCommandable()) {
                // Only commandable agents push the arms race up, and that value feeds the mage
                // term in getUtility.
                map.overmind.magicalArmsRace += map.param.panic_armsRaceSecretUncovered;
            }

            T_ArcaneKnowledge trait = null;
            // Every T_ArcaneKnowledge trait found has its level raised; a new one is added only
            // when none exist.
            foreach(Trait t in u.person.traits) {
                T_ArcaneKnowledge same = t as T_ArcaneKnowledge;
                if(same != null) {
                    trait = same;
                    trait.level++;
                }
            }
            if(trait == null) {
                trait = new T_ArcaneKnowledge();

                u.person.receiveTrait(trait);
            }
            u.map.addUnifiedMessage(u, null, "Arcane Knowledge", u.getName() + " has conducted extensive studies in a library, and gained arcane knowledge, and is now at " + trait.level + ". This knowledge can be turned into mastery of schools of magic or into new magical skills within the schools which they have already mastered.",UnifiedMessage.messageType.ARCANE_KNOWLEDGE, true);
        }

        public override bool valid() {
            return true;
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs) {
            double util = base.getUtility(ua, msgs);

            if (ua.isCommandable()) return util;
            // An agent already at geomancy mastery 3 scores exactly 0, discarding the base score.
            if (ua.getGeomancyMastery() == 3) return 0;

            double val = map.param.ch_studyMagicAversion;
            util += val; if (msgs != null) msgs.Add(new ReasonMsg("Magic is dangerous", val));

            if (ua is UAG_Mage) {
                // For mages behind the arms race, the bonus grows with both the gap and the race
                // level: race 3 and mastery 1 give 2 × 3 × 0.75 = 4.5 times the parameter.
                double diff = map.overmind.magicalArmsRace - ua.getGeomancyMastery();
                if (diff > 0) {

                    val = diff * map.overmind.magicalArmsRace * (map.param.ch_studyMagicFromArmsRace*0.75);
                    util += val; if (msgs != null) msgs.Add(new ReasonMsg("Magical Arms Race", val));
                }
            }
            if (map.automatic && ua.isCommandable()) {
                util = 50;
            }
            return util;
        }


        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.AMBITION};
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { Tags.GOLD };
        }
    }
}
