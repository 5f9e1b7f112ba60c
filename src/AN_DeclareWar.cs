using System.Collections.Generic;

namespace Assets.Code {
    /// <summary>
    /// Plain invasion war against the target.
    /// </summary>
    public class AN_DeclareWar : AN {
        public SocialGroup target;
        public SocialGroup society;

        public AN_DeclareWar(Map map, SocialGroup us, SocialGroup sg) : base(map)
        {
            this.target = sg;
            this.society = us;
        }

        public override string getName() {
            return "War: Invasion of " + target.getName();
        }

        public override string getShortDesc() {
            return "War: Invade " + target.getName();
        }

        public override UnityEngine.Sprite getIconFore() {
            return map.world.iconStore.war;
        }

        public override UnityEngine.Sprite getIconBack() {
            return null;
        }

        public override int[] getTagsPositive()
        {
            Society society = this.target as Society;
            // Targets that are not a Society do not engage cruelty or ambition.
            bool flag = !(society is Society);
            int[] result;
            if (flag)
            {
                result = new int[]
                {
                    Tags.COMBAT,
                    Tags.DANGER
                };
            }
            else
            {
                result = new int[]
                {
                    Tags.COMBAT,
                    Tags.CRUEL,
                    Tags.DANGER,
                    Tags.AMBITION
                };
            }
            return result;
        }

        public override int[] getTagsNegative()
        {
            Society society = this.target as Society;
            bool flag = society != null;
            int[] result;
            if (flag)
            {
                Person sovreign = society.getSovreign();
                bool flag2 = sovreign != null;
                if (flag2)
                {
                    result = sovreign.getTags();
                    return result;
                }
            }
            result = this.target.getTags();
            return result;
        }

        public override double getUtility(Society soc, Person ruler, List<ReasonMsg> reasons) {
            double num = 0.0;
            double utility_soc_relationshipStatusNeutralityBias = 0.0;
            // Base reluctance is -40, or -45 for a Society that is neither the Dark Empire nor
            // Ophanim-controlled.
            utility_soc_relationshipStatusNeutralityBias = -40.0;
            Society society = this.target as Society;
            if (society != null && !society.isDarkEmpire && !society.isOphanimControlled)
            {
                utility_soc_relationshipStatusNeutralityBias -= 5f;
            }
            num += utility_soc_relationshipStatusNeutralityBias;
            if (reasons != null) {
                reasons.Add(new ReasonMsg("Base reluctance", utility_soc_relationshipStatusNeutralityBias));
            }
            int[] positive = this.getTagsPositive();
            int[] negative = this.getTagsNegative();
            num += ruler.getTagUtility(positive, negative, reasons);
            int num2 = 0;
            foreach (Location location in this.map.locations) {
                if (location.soc == this.society) {
                    bool isMajor = location.isMajor;
                    if (isMajor) {
                        num2++;
                    }
                }
            }
            // Distance is from the soc argument, minus one, with the cap acting as a lower bound.
            int num3 = this.map.getStepDist(soc, this.target) - 1;
            if (num3 > 0) {
                utility_soc_relationshipStatusNeutralityBias = (double)((float)num3 * this.map.param.utility_soc_warDistancePenaltyPerStep);
                if (utility_soc_relationshipStatusNeutralityBias < this.map.param.utility_soc_warDistancePenaltyCap) {
                    utility_soc_relationshipStatusNeutralityBias = this.map.param.utility_soc_warDistancePenaltyCap;
                }
                num += utility_soc_relationshipStatusNeutralityBias;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("Distance between", utility_soc_relationshipStatusNeutralityBias));
                }
            }
            if (this.target is Society) {
                bool flag = false;
                foreach (Location location2 in this.target.lastTurnLocs) {
                    foreach (Location location3 in soc.lastTurnLocs) {
                        if (location3.province == location2.province) {
                            flag = true;
                        }
                    }
                }
                if (flag) {
                    utility_soc_relationshipStatusNeutralityBias = (double)this.map.param.utility_soc_fillProvinces;
                    num += utility_soc_relationshipStatusNeutralityBias;
                    if (reasons != null) {
                        reasons.Add(new ReasonMsg("They possess parts of our provinces", utility_soc_relationshipStatusNeutralityBias));
                    }
                }
            }
            // Societies with more than 3 major locations are deterred by 7 per location. For
            // example, 5 locations give -35.
            if (num2 > 3 && this.target is Society) {
                utility_soc_relationshipStatusNeutralityBias = (double)(-7 * num2);
                num += utility_soc_relationshipStatusNeutralityBias;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("Nation is already large", utility_soc_relationshipStatusNeutralityBias));
                }
            }
            if (this.society.isAtWar()) {
                utility_soc_relationshipStatusNeutralityBias = -150.0;
                num += utility_soc_relationshipStatusNeutralityBias;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("We are already at war", utility_soc_relationshipStatusNeutralityBias));
                }
            }
            if (this.society is Society && this.target is Society && (this.society as Society).isOphanimControlled && (this.target as Society).isOphanimControlled)
            {
                utility_soc_relationshipStatusNeutralityBias = -150.0;
                num += utility_soc_relationshipStatusNeutralityBias;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("We both adore Ophanim", utility_soc_relationshipStatusNeutralityBias));
                }
            }
            if (this.society.currentMilitary <= 0.0) {
                utility_soc_relationshipStatusNeutralityBias = -1000.0;
                num += utility_soc_relationshipStatusNeutralityBias;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("We have no military", utility_soc_relationshipStatusNeutralityBias));
                }
            } else {
                // Same military share formula as the crusade, but without the 1.5 factor. Only
                // negative results count.
                double num4 = this.society.currentMilitary / (this.society.currentMilitary + this.target.currentMilitary);
                num4 -= 0.6;
                num4 *= 2.0;
                utility_soc_relationshipStatusNeutralityBias = (double)this.map.param.utility_soc_warMilitaryDanger * num4;
                if (utility_soc_relationshipStatusNeutralityBias < 0.0) {
                    num += utility_soc_relationshipStatusNeutralityBias;
                    if (reasons != null) {
                        reasons.Add(new ReasonMsg("Military strength comparison", utility_soc_relationshipStatusNeutralityBias));
                    }
                }
            }
            // A good relation gives the full penalty, while a bad relation gives half the bonus.
            DipRel rel = soc.getRel(target);
            utility_soc_relationshipStatusNeutralityBias = (double)rel.status * -this.map.param.utility_soc_relationshipStatus;
            if (utility_soc_relationshipStatusNeutralityBias > 0.0) {
                utility_soc_relationshipStatusNeutralityBias /= 2.0;
            }
            num += utility_soc_relationshipStatusNeutralityBias;
            if (reasons != null) {
                reasons.Add(new ReasonMsg("International Relationship(" + ((int)(100.0 * rel.status)).ToString() + ")", utility_soc_relationshipStatusNeutralityBias));
            }
            if (!(this.target is Society) && this.society.currentMilitary > 10.0) {
                double num5 = soc.getSovreign().getThreatIgnoringDistance(this.target);
                utility_soc_relationshipStatusNeutralityBias = (double)this.map.param.utility_soc_warMilitaryThreat * num5;
                if (utility_soc_relationshipStatusNeutralityBias > 0.0) {
                    num += utility_soc_relationshipStatusNeutralityBias;
                    if (reasons != null) {
                        reasons.Add(new ReasonMsg("Threat Posed", utility_soc_relationshipStatusNeutralityBias));
                    }
                }
            }
            Society society2 = this.target as Society;
            if (society2 != null) {
                Location capital = soc.getCapital();
                Location capital2 = society2.getCapital();
                if (capital != null && capital2 != null) {
                    double num6 = (double)capital.getStandardPropertyLevel(Property.standardProperties.GREED) / 100.0;
                    double num7 = (double)capital2.getStandardPropertyLevel(Property.standardProperties.DECADENCE) / 100.0;
                    // Unlike ImproveRelations, greed toward decadence favours war here. It counts
                    // only above +1.
                    utility_soc_relationshipStatusNeutralityBias = num6 * num7 * (double)this.map.param.utility_soc_mammonWarInvade;
                    if (utility_soc_relationshipStatusNeutralityBias > 1.0) {
                        num += utility_soc_relationshipStatusNeutralityBias;
                        if (reasons != null) {
                            reasons.Add(new ReasonMsg("Greedy envies Decadence", utility_soc_relationshipStatusNeutralityBias));
                        }
                    }
                }
            }
            if (this.map.overmind.god is God_Mammon) {
                // This is the negation of the Mammon term used when improving relations.
                utility_soc_relationshipStatusNeutralityBias = -this.map.param.utility_soc_mammon_awarenessUnity * ruler.awareness;
                if (utility_soc_relationshipStatusNeutralityBias != 0.0) {
                    num += utility_soc_relationshipStatusNeutralityBias;
                    if (reasons != null) {
                        reasons.Add(new ReasonMsg("We must resist Mammon", utility_soc_relationshipStatusNeutralityBias));
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// Does nothing if the target is gone. Otherwise it declares an invasion war and halves the
        /// relation.
        /// </summary>
        public override void complete() {
            bool flag = this.target.isGone();
            if (!flag) {
                World.log("War declared INV. Rel " + this.society.getRel(this.target).status.ToString());
                War war = this.map.declareWar(this.society, this.target, true);
                war.attackerObjective = War.warType.INVASION;
                this.society.getRel(this.target).status /= 2.0;
            }
        }
    }
}
