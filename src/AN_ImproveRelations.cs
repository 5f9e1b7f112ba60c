/*
 * Scores and applies a diplomatic step that raises one group's relationship with another.
 * getUtility largely mirrors the invasion scoring with opposite signs. Shared provinces, our
 * weakness and the presence of Mammon all push toward friendship. Hostile relations, a strong
 * military and a hated target push against it. Two extra terms apply: a wish for allies when a
 * neighbour is friendly and a threat looms, and a bonus when both sides are Ophanim-controlled.
 * complete adds a small fixed step to the relationship status, capped at 1.0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Code {
    public class AN_ImproveRelations : AN {
        public SocialGroup target;
        public SocialGroup society;

        public AN_ImproveRelations(Map map, SocialGroup us, SocialGroup sg) : base(map)
        {
            this.target = sg;
            this.society = us;
        }

        public override string getName() {
            return "Improve Relations with " + target.getName();
        }

        public override string getShortDesc() {
            return "Improve Diplomatic Relationship with " + target.getName();
        }

        public override UnityEngine.Sprite getIconFore() {
            return map.world.iconStore.diplomacy;
        }

        public override UnityEngine.Sprite getIconBack() {
            return null;
        }

        /// <summary>
        /// By default, the target group's tags are combined with COOPERATION through Eleven.splice.
        /// </summary>
        public override int[] getTagsPositive()
        {
            int[] tar = target.getTags();
            int[] coo = new int[] { Tags.COOPERATION };
            int[] eval = Eleven.splice(tar, coo);
            Society s = target as Society;
            if (s != null)
            {
                if (s.getSovreign() != null)
                {
                    int[] on = new int[] { Tags.COOPERATION };
                    int[] tags = s.getSovreign().getTags();
                    // For a Society with a sovereign, the result is rebuilt from COOPERATION and
                    // the sovereign's tags, and the group's own tags are discarded.
                    eval = Eleven.splice(on, tags);
                }
            }
            return eval;
        }

        /// <summary>
        /// Within a step distance of 2, AMBITION is also treated as opposed to improving relations.
        /// Farther away, only COMBAT, CRUEL and DANGER are.
        /// </summary>
        public override int[] getTagsNegative()
        {
            int dist = map.getStepDist(society, target);
            if (dist < 3)
            {
                return new int[] { Tags.COMBAT, Tags.CRUEL, Tags.DANGER, Tags.AMBITION };
            }
            return new int[] { Tags.COMBAT, Tags.CRUEL, Tags.DANGER };
        }

        /// <summary>
        /// Terms are summed like the war actions, with each one logged when reasons is given.
        /// Several are sign-filtered so that only their intended direction is ever applied.
        /// </summary>
        public override double getUtility(Society soc, Person ruler, List<ReasonMsg> reasons) {
            double utility = 0.0;
            double term = 0.0;
            term = -10.0;
            utility += term;
            if (reasons != null) {
                reasons.Add(new ReasonMsg("Base reluctance", term));
            }
            int[] positive = this.getTagsPositive();
            int[] negative = this.getTagsNegative();
            utility += ruler.getTagUtility(positive, negative, reasons);
            int majorLocCount = 0;
            foreach (Location location in this.map.locations) {
                if (location.soc == this.society) {
                    if (location.isMajor) {
                        majorLocCount++;
                    }
                }
            }
            int extraSteps = this.map.getStepDist(this.society, this.target) - 1;
            Society targetSoc = this.target as Society;
            if (targetSoc != null) {
                if (targetSoc.isDarkEmpire) {
                    // Hatred scales with the ruler's awareness and is damped by shadow. For
                    // example, awareness 0.5 and shadow 0.2 give -0.4 times the parameter. A fully
                    // enshadowed ruler feels none.
                    term = -1.0 * ruler.awareness * this.map.param.utility_soc_awareHateDarkEmpire * (1.0 - ruler.shadow);
                    utility += term;
                    if (reasons != null) {
                        reasons.Add(new ReasonMsg("Aware hate Dark Empire", term));
                    }
                }
            }
            Society targetSoc2 = this.target as Society;
            if (targetSoc2 != null) {
                if (targetSoc2.isOphanimControlled) {
                    // Ophanim-controlled targets reuse the Dark Empire parameter and formula, so a
                    // target that is both takes the penalty twice.
                    term = -1.0 * ruler.awareness * this.map.param.utility_soc_awareHateDarkEmpire * (1.0 - ruler.shadow);
                    utility += term;
                    if (reasons != null) {
                        reasons.Add(new ReasonMsg("Aware hate Ophanim", term));
                    }
                }
            }
            // The distance term is the same floor-capped penalty as in war. Here it makes distant
            // partners less worth courting.
            if (extraSteps > 0) {
                term = (double)((float)extraSteps * this.map.param.utility_soc_warDistancePenaltyPerStep);
                if (term < this.map.param.utility_soc_warDistancePenaltyCap) {
                    term = this.map.param.utility_soc_warDistancePenaltyCap;
                }
                utility += term;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("Distance between", term));
                }
            }
            bool sharesProvince = false;
            foreach (Location theirLoc in this.target.lastTurnLocs) {
                foreach (Location ourLoc in soc.lastTurnLocs) {
                    if (ourLoc.province == theirLoc.province) {
                        sharesProvince = true;
                    }
                }
            }
            if (sharesProvince) {
                // This is the same check as the war actions, with the sign flipped. There, sharing
                // provinces adds the parameter toward war; here it subtracts it.
                term = -(double)this.map.param.utility_soc_fillProvinces;
                utility += term;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("They possess parts of our provinces", term));
                }
            }
            if (this.society.currentMilitary <= 0.0) {
                // With no military, +1000 makes diplomacy close to obligatory.
                term = (double)(1000f);
                utility += term;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("We have no military", term));
                }
            } else {
                double militaryBalance = this.society.currentMilitary / (this.society.currentMilitary + this.target.currentMilitary);
                militaryBalance -= 0.6;
                militaryBalance *= 2.0;
                // This is the war comparison negated and scaled to a quarter, so weakness helps.
                // For example, 10 against 30 gives a balance of -0.7 and a term of 0.175 times the
                // parameter. Only positive results are kept.
                term = -(double)this.map.param.utility_soc_warMilitaryDanger * militaryBalance * 0.25;
                if (term > 0.0) {
                    utility += term;
                    if (reasons != null) {
                        reasons.Add(new ReasonMsg("Military strength comparison", term));
                    }
                }
            }
            DipRel rel = soc.getRel(target);
            // An already positive status reduces the need to act. The term is kept only when
            // negative, so hostile relations are not penalised here.
            term = rel.status * -this.map.param.utility_soc_relationshipStatusNeutralityBiasPos;
            if (term < 0.0) {
                utility += term;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("No Need. Relations at " + ((int)(100.0 * rel.status)).ToString(), term));
                }
            }
            // Allies are wanted only among friendly neighbours. The ruler's single greatest threat
            // drives the term, and it is ignored when there is no threat.
            if (rel.status > 0.0) {
                if (soc.getNeighbours().Contains(this.target)) {
                    ThreatItem greatestThreat = ruler.getGreatestThreat();
                    if (greatestThreat != null) {
                        term = (double)((float)greatestThreat.threat * this.map.param.utility_soc_needAlliesDueToThreat);
                        // The ally term is capped at 100, so extreme fear cannot dominate the
                        // score.
                        if (term > 100.0) {
                            term = 100.0;
                        }
                        if (term > 0.0) {
                            utility += term;
                            if (reasons != null) {
                                reasons.Add(new ReasonMsg("Want allies (Fear " + greatestThreat.group.getName() + ")", term));
                            }
                        }
                    }
                }
            }
            Society targetSoc3 = this.target as Society;
            if (targetSoc3 != null) {
                Location ourCapital = soc.getCapital();
                Location theirCapital = targetSoc3.getCapital();
                if (ourCapital != null && theirCapital != null) {
                    double greed = ourCapital.getStandardPropertyLevel(Property.standardProperties.GREED) / 100.0;
                    double decadence = theirCapital.getStandardPropertyLevel(Property.standardProperties.DECADENCE) / 100.0;
                    // Greed against decadence works against friendship. The term is kept only
                    // below -1, which mirrors the war action's threshold of above 1.
                    term = -1.0 * greed * decadence * this.map.param.utility_soc_mammonWorsenRelations;
                    if (term < -1.0) {
                        utility += term;
                        if (reasons != null) {
                            reasons.Add(new ReasonMsg("Greedy envies Decadence", term));
                        }
                    }
                }
                // Two Ophanim-controlled societies get a flat +200. This path requires both sides
                // to be a Society.
                if (soc.isOphanimControlled && targetSoc3.isOphanimControlled) {
                    utility += 200.0;
                    if (reasons != null) {
                        reasons.Add(new ReasonMsg("Brothers in Ophanim", 200.0));
                    }
                }
            }
            if (this.map.overmind.god is God_Mammon) {
                // Under Mammon, awareness supports unity. This is the positive counterpart of the
                // term subtracted in the war actions.
                term = this.map.param.utility_soc_mammon_awarenessUnity * ruler.awareness;
                if (term != 0.0) {
                    utility += term;
                    if (reasons != null) {
                        reasons.Add(new ReasonMsg("We must resist Mammon", term));
                    }
                }
            }
            return utility;
        }

        /// <summary>
        /// Each completion raises the status by 0.05. For example, 0.97 becomes 1.02, which is
        /// clamped to 1.0.
        /// </summary>
        public override void complete() {
            DipRel rel = society.getRel(target);
            rel.status += 0.05;
            if (rel.status > 1.0) {
                rel.status = 1.0;
            }
            Society targ = target as Society;
            if (targ != null) {
                Society us = society as Society;
                if (us != null) {
                    // Between two Ophanim-controlled societies, the relationship is set straight
                    // to 1.0, whatever the increment gave.
                    if (us.isOphanimControlled && targ.isOphanimControlled) {
                        rel.status = 1.0;
                    }
                }
            }
        }
    }
}
