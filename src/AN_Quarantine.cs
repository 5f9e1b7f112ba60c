using System.Collections.Generic;

namespace Assets.Code {
    /// <summary>
    /// Action that places quarantine on this society's plagued human settlements, with gold as the
    /// cost.
    /// </summary>
    public class AN_Quarantine : AN {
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
        /// Starts at -20. Plague exposure adds to the score, while existing quarantine and nearby
        /// threats subtract from it.
        /// </summary>
        public override double getUtility(Society soc, Person ruler, List<ReasonMsg> reasons) {
            double num = 0.0;
            double num2 = 0.0;
            num2 = -20.0;
            num += num2;
            if (reasons != null) {
                reasons.Add(new ReasonMsg("Base reluctance", num2));
            }
            num += ruler.getTagUtility(getTagsPositive(), getTagsNegative(), reasons);
            double num3 = 0.0;
            double num4 = 0.0;
            // Counts healthy human settlements of ours next to a plagued location. A settlement
            // bordering two plagued locations is counted twice.
            foreach (Location location in this.society.lastTurnLocs) {
                if (location.getStandardPropertyLevel(Property.standardProperties.PLAGUE) > 0.0) {
                    foreach (Location location2 in location.getNeighbours()) {
                        if (location2.soc == this.society) {
                            bool flag = location2.settlement is SettlementHuman;
                            if (flag) {
                                bool flag2 = location2.getStandardPropertyLevel(Property.standardProperties.PLAGUE) == 0.0;
                                if (flag2) {
                                    num4 += 1.0;
                                }
                            }
                        }
                    }
                }
                // Quarantine charge is summed over all our locations, not only the plagued ones.
                foreach (Property property in location.properties) {
                    if (property is Pr_Quarantine) {
                        num3 += property.charge;
                    }
                }
            }
            // Both totals are averaged per location, so large nations are not favoured. With no
            // locations, the division is skipped and both stay 0.
            if (this.society.lastTurnLocs.Count > 0) {
                num3 /= (double)this.society.lastTurnLocs.Count;
                num4 /= (double)this.society.lastTurnLocs.Count;
            }
            num2 = num4 * (double)this.map.param.utility_soc_applyQuarantine;
            if (num2 > 0.0) {
                num += num2;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("Locations at risk of plague", num2));
                }
            }
            num2 = num3 * (double)this.map.param.utility_soc_alreadyHaveQuarantine;
            if (num2 < 0.0) {
                num += num2;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("Already Quarantined", num2));
                }
            }
            // Finds the largest threat from any group that still exists and is within 3 steps.
            double num5 = 0.0;
            foreach (SocialGroup socialGroup in map.socialGroups) {
                if (!socialGroup.isGone()) {
                    if (map.getStepDist(soc, socialGroup) < 4) {
                        double num6 = soc.getSovreign().getThreatIgnoringDistance(socialGroup);
                        if (num6 > num5) {
                            num5 = num6;
                        }
                    }
                }
            }
            num2 = num5 * (double)this.map.param.utility_soc_avoidQuarantineForMilitaryReasons * -1.0;
            if (num2 < 0.0) {
                num += num2;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("Need prosperity for military", num2));
                }
            }
            return num;
        }

        /// <summary>
        /// The action is only valid when the ruler holds at least the quarantine cost in gold.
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
        /// Reuses the first existing quarantine property, so this path adds at most one per
        /// location. The charge is reset to 25, not added to.
        /// </summary>
        public override void complete() {
            this.society.getSovreign().addGold(-this.map.param.act_quarantineGoldCost);
            foreach (Location location in this.map.locations) {
                if (location.soc == this.society) {
                    bool flag = location.settlement is SettlementHuman;
                    if (flag) {
                        bool flag2 = location.getStandardPropertyLevel(Property.standardProperties.PLAGUE) > 0.0;
                        if (flag2) {
                            Pr_Quarantine pr_Quarantine = null;
                            foreach (Property property in location.properties) {
                                Pr_Quarantine pr_Quarantine2 = property as Pr_Quarantine;
                                if (pr_Quarantine2 != null) {
                                    pr_Quarantine = pr_Quarantine2;
                                    break;
                                }
                            }
                            if (pr_Quarantine == null) {
                                pr_Quarantine = new Pr_Quarantine(location);
                                location.properties.Add(pr_Quarantine);
                            }
                            pr_Quarantine.charge = 25.0;
                        }
                    }
                }
            }
        }
    }
}
