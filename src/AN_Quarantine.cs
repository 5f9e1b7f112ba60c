/*
 * Scores and applies a paid quarantine for a society during plague. getUtility weighs how many
 * healthy human settlements border plague against any quarantine already in place and against
 * nearby military threats. valid gates the action on the ruler's gold. complete charges the
 * sovereign and gives every plagued human settlement of the society a quarantine at a fixed
 * charge.
 */
using System.Collections.Generic;

namespace Assets.Code {
    public class AN_Quarantine : AN {
        /// <summary>
        /// The society the quarantine belongs to. Its last-turn locations drive the scoring, and
        /// its sovereign pays the cost.
        /// </summary>
        public Society society;

        public AN_Quarantine(Map map, Society us) : base(map)
        {
            this.society = us;
        }

        public override string getName() {
            return "Impose Quarantine";
        }

        public override string getShortDesc() {
            return "Impose quarantine to increase the amount of disease required before plague can spread. Requires " + map.param.act_quarantineGoldCost;
        }

        public override UnityEngine.Sprite getIconFore() {
            return map.world.iconStore.quarantine;
        }

        public override UnityEngine.Sprite getIconBack() {
            return null;
        }

        /// <summary>
        /// Risk and existing quarantine are both averaged over the society's location count. This
        /// keeps large and small realms on a comparable scale.
        /// </summary>
        public override double getUtility(Society soc, Person ruler, List<ReasonMsg> reasons) {
            double utility = 0.0;
            double term = 0.0;
            term = -20.0;
            utility += term;
            if (reasons != null) {
                reasons.Add(new ReasonMsg("Base reluctance", term));
            }
            utility += ruler.getTagUtility(getTagsPositive(), getTagsNegative(), reasons);
            double quarantineCharge = 0.0;
            double atRisk = 0.0;
            // Each plagued location contributes one count for each neighbouring location of ours
            // that holds a human settlement with no plague. A healthy settlement touching two
            // plagued locations is counted twice.
            foreach (Location location in this.society.lastTurnLocs) {
                if (location.getStandardPropertyLevel(Property.standardProperties.PLAGUE) > 0.0) {
                    foreach (Location neighbour in location.getNeighbours()) {
                        if (neighbour.soc == this.society) {
                            if (neighbour.settlement is SettlementHuman) {
                                if (neighbour.getStandardPropertyLevel(Property.standardProperties.PLAGUE) == 0.0) {
                                    atRisk += 1.0;
                                }
                            }
                        }
                    }
                }
                // Quarantine charge is summed from every Pr_Quarantine property on each of our
                // locations, whether or not it is plagued.
                foreach (Property property in location.properties) {
                    if (property is Pr_Quarantine) {
                        quarantineCharge += property.charge;
                    }
                }
            }
            // The guard avoids dividing by zero for a society with no locations, which leaves both
            // sums at zero.
            if (this.society.lastTurnLocs.Count > 0) {
                quarantineCharge /= (double)this.society.lastTurnLocs.Count;
                atRisk /= (double)this.society.lastTurnLocs.Count;
            }
            // For example, 3 at-risk counts across 6 locations give 0.5 times the parameter. The
            // term is kept only when positive.
            term = atRisk * (double)this.map.param.utility_soc_applyQuarantine;
            if (term > 0.0) {
                utility += term;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("Locations at risk of plague", term));
                }
            }
            // Existing quarantine charge can only lower the score, since the term is kept only
            // when negative.
            term = quarantineCharge * (double)this.map.param.utility_soc_alreadyHaveQuarantine;
            if (term < 0.0) {
                utility += term;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("Already Quarantined", term));
                }
            }
            // Only the largest threat among groups that still exist and lie within 3 steps counts.
            // It is measured through the soc argument's sovereign.
            double maxThreat = 0.0;
            foreach (SocialGroup socialGroup in map.socialGroups) {
                if (!socialGroup.isGone()) {
                    if (map.getStepDist(soc, socialGroup) < 4) {
                        double threat = soc.getSovreign().getThreatIgnoringDistance(socialGroup);
                        if (threat > maxThreat) {
                            maxThreat = threat;
                        }
                    }
                }
            }
            term = maxThreat * (double)this.map.param.utility_soc_avoidQuarantineForMilitaryReasons * -1.0;
            if (term < 0.0) {
                utility += term;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("Need prosperity for military", term));
                }
            }
            return utility;
        }

        /// <summary>
        /// The only gate is the ruler holding at least the cost in gold.
        /// </summary>
        public override bool valid(Society soc, Person ruler) {
            return ruler.gold >= map.param.act_quarantineGoldCost;
        }

        public override int[] getTagsPositive()
        {
            return new int[]
            {
                Tags.COOPERATION
            };
        }

        public override int[] getTagsNegative()
        {
            return new int[]
            {
                Tags.DISEASE,
                Tags.DANGER,
                Tags.GOLD
            };
        }

        /// <summary>
        /// The cost is taken from the society's sovereign before quarantines are placed. All map
        /// locations are scanned, not only last-turn ones.
        /// </summary>
        public override void complete() {
            this.society.getSovreign().addGold(-this.map.param.act_quarantineGoldCost);
            foreach (Location location in this.map.locations) {
                if (location.soc == this.society) {
                    if (location.settlement is SettlementHuman) {
                        if (location.getStandardPropertyLevel(Property.standardProperties.PLAGUE) > 0.0) {
                            Pr_Quarantine quarantine = null;
                            // The first existing Pr_Quarantine is reused, so repeat orders do not
                            // stack properties on one location.
                            foreach (Property property in location.properties) {
                                Pr_Quarantine existing = property as Pr_Quarantine;
                                if (existing != null) {
                                    quarantine = existing;
                                    break;
                                }
                            }
                            if (quarantine == null) {
                                quarantine = new Pr_Quarantine(location);
                                location.properties.Add(quarantine);
                            }
                            // The charge is set rather than added, so re-quarantining restores it
                            // to 25 instead of accumulating.
                            quarantine.charge = 25.0;
                        }
                    }
                }
            }
        }
    }
}
