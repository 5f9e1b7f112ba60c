using System.Collections.Generic;

namespace Assets.Code {
    /// <summary>
    /// Crusade-style invasion war. It weighs the target's shadow and Ophanim control more heavily
    /// than a plain invasion does.
    /// </summary>
    public class AN_WarCrusade : AN {
        public SocialGroup target;
        public SocialGroup society;

        public AN_WarCrusade(Map map, SocialGroup us, SocialGroup sg) : base(map)
        {
            this.target = sg;
            this.society = us;
        }

        public override string getName() {
            return "War: Crusade vs " + target.getName();
        }

        public override string getShortDesc() {
            return "War: Crusade against " + target.getName();
        }

        public override UnityEngine.Sprite getIconFore() {
            return map.world.iconStore.crusade;
        }

        public override UnityEngine.Sprite getIconBack() {
            return null;
        }

        public override int[] getTagsPositive()
        {
            // Targets that are not a Society do not engage cruelty or ambition.
            Society society = this.target as Society;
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

        /// <summary>
        /// This action takes 3 turns to complete.
        /// </summary>
        public override int getTurnsRequired() {
            return 3;
        }

        public override int[] getTagsNegative()
        {
            // Uses the sovereign's tags when the target is a Society with a sovereign, and
            // otherwise the group's own tags.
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
            utility_soc_relationshipStatusNeutralityBias = -20.0;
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
            // Distance here is from soc, the ruling society passed in, not from the stored society
            // field.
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
            bool flag = this.society is Society && this.target is Society;
            if (flag) {
                bool flag2 = (this.society as Society).isOphanimControlled && (this.target as Society).isOphanimControlled;
                if (flag2) {
                    utility_soc_relationshipStatusNeutralityBias = -150.0;
                    num += utility_soc_relationshipStatusNeutralityBias;
                    if (reasons != null) {
                        reasons.Add(new ReasonMsg("We both adore Ophanim", utility_soc_relationshipStatusNeutralityBias));
                    }
                }
            }
            // Unlike ImproveRelations, shared provinces add to the score here.
            if (this.target is Society) {
                bool flag3 = false;
                foreach (Location location2 in this.target.lastTurnLocs) {
                    foreach (Location location3 in soc.lastTurnLocs) {
                        if (location3.province == location2.province) {
                            flag3 = true;
                        }
                    }
                }
                if (flag3) {
                    utility_soc_relationshipStatusNeutralityBias = (double)this.map.param.utility_soc_fillProvinces;
                    num += utility_soc_relationshipStatusNeutralityBias;
                    if (reasons != null) {
                        reasons.Add(new ReasonMsg("They possess parts of our provinces", utility_soc_relationshipStatusNeutralityBias));
                    }
                }
            }
            if (this.society.isAtWar()) {
                utility_soc_relationshipStatusNeutralityBias = -150.0;
                num += utility_soc_relationshipStatusNeutralityBias;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("We are already at war", utility_soc_relationshipStatusNeutralityBias));
                }
            }
            // With no military, -1000 effectively rules out war. This branch also avoids a zero
            // divisor below.
            if (this.society.currentMilitary <= 0.0) {
                utility_soc_relationshipStatusNeutralityBias = -1000.0;
                num += utility_soc_relationshipStatusNeutralityBias;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("We have no military", utility_soc_relationshipStatusNeutralityBias));
                }
            } else {
                // Shares below 0.6 give a penalty of 1.5 times the usual size. For example, a 0.5
                // share gives -0.2 * 1.5 = -0.3 times the danger parameter. Positive results are
                // ignored.
                double num4 = this.society.currentMilitary / (this.society.currentMilitary + this.target.currentMilitary);
                num4 -= 0.6;
                num4 *= 2.0;
                utility_soc_relationshipStatusNeutralityBias = this.map.param.utility_soc_warMilitaryDanger * num4 * 1.5;
                if (utility_soc_relationshipStatusNeutralityBias < 0.0) {
                    num += utility_soc_relationshipStatusNeutralityBias;
                    if (reasons != null) {
                        reasons.Add(new ReasonMsg("Military strength comparison", utility_soc_relationshipStatusNeutralityBias));
                    }
                }
            }
            DipRel rel = soc.getRel(target);
            // A good relation gives the full penalty. A bad relation gives only half the bonus:
            // status -0.4 with a parameter of 100 gives +40, halved to +20.
            utility_soc_relationshipStatusNeutralityBias = (double)rel.status * -this.map.param.utility_soc_relationshipStatus;
            if (utility_soc_relationshipStatusNeutralityBias > 0.0) {
                utility_soc_relationshipStatusNeutralityBias /= 2.0;
            }
            num += utility_soc_relationshipStatusNeutralityBias;
            if (reasons != null) {
                reasons.Add(new ReasonMsg("International Relationship(" + ((int)(100.0 * rel.status)).ToString() + ")", utility_soc_relationshipStatusNeutralityBias));
            }
            // Threat counts only for targets that are not a Society, and only when our military
            // exceeds 10.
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
            // Menace counts only when we are stronger, scaled up by difficulty and down by ruler
            // shadow.
            if (this.society.currentMilitary > this.target.currentMilitary && this.target.menace > 0) {
                utility_soc_relationshipStatusNeutralityBias = (double)((float)this.target.menace * this.map.difficultyMult_growWithDifficulty * (1f - ruler.shadow));
                num += utility_soc_relationshipStatusNeutralityBias;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("Menace", utility_soc_relationshipStatusNeutralityBias));
                }
            }
            // Averages shadow over the target's settled locations only. With none, the average
            // stays 0.
            double num6 = 0.0;
            double num7 = 0.0;
            foreach (Location location4 in this.target.lastTurnLocs) {
                if (location4.settlement != null) {
                    num6 += 1.0;
                    num7 += (double)location4.settlement.shadow;
                }
            }
            bool flag4 = num6 != 0.0;
            if (flag4) {
                num7 /= num6;
            }
            utility_soc_relationshipStatusNeutralityBias = num7 * (double)this.map.param.utility_soc_allianceHatesShadow * (1.0 - ruler.shadow);
            num += utility_soc_relationshipStatusNeutralityBias;
            if (reasons != null) {
                reasons.Add(new ReasonMsg("Alliance hates shadow", utility_soc_relationshipStatusNeutralityBias));
            }
            Society society = this.target as Society;
            if (society != null) {
                bool isOphanimControlled = society.isOphanimControlled;
                if (isOphanimControlled) {
                    // An Ophanim-controlled target gets the same shadow term a second time.
                    utility_soc_relationshipStatusNeutralityBias = num7 * (double)this.map.param.utility_soc_allianceHatesShadow * (1.0 - ruler.shadow);
                    num += utility_soc_relationshipStatusNeutralityBias;
                    if (reasons != null) {
                        reasons.Add(new ReasonMsg("Alliance hates Ophanim", utility_soc_relationshipStatusNeutralityBias));
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// Does nothing if the target is gone. The relation is halved after the war is declared.
        /// </summary>
        public override void complete() {
            bool flag = this.target.isGone();
            if (!flag) {
                World.log("War declared INV. Rel " + this.society.getRel(this.target).status.ToString());
                War war = this.map.declareWar(this.society, this.target, true);
                war.attackerObjective = War.warType.INVASION;
                this.society.getRel(this.target).status /= 2.0;
                this.map.addUnifiedMessage(this.society, this.target, "Crusade", "CRUSADE\n\n" + this.society.getName() + " declares a crusade against " + this.target.getName() + ", seeking to eradicate the threat by any means necessary. If they take enshadowed locations they will execute enshadowed rulers and populations in a desperate bid to drive back the shadow.", UnifiedMessage.messageType.CRUSADE, true);
            }
        }
    }
}
