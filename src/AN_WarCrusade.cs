/*
 * Builds the crusade war option, which is scored more harshly against shadow and menace than a
 * plain invasion. getUtility shares the invasion terms and several of its constants. It starts
 * from a lower base reluctance, puts more weight on military weakness, and adds terms for the
 * target's menace and the average shadow on its settlements, with the shadow term doubled for
 * Ophanim-controlled targets. complete declares an invasion-type war, halves the relationship, and
 * posts a crusade message.
 */
using System.Collections.Generic;

namespace Assets.Code {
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

        /// <summary>
        /// The tag sets follow the invasion action: a Society target adds CRUEL and AMBITION to
        /// COMBAT and DANGER.
        /// </summary>
        public override int[] getTagsPositive()
        {
            Society targetSoc = this.target as Society;
            int[] result;
            if (!(targetSoc is Society))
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
        /// The crusade takes three turns to complete.
        /// </summary>
        public override int getTurnsRequired() {
            return 3;
        }

        /// <summary>
        /// The target's sovereign supplies the opposed tags when present; otherwise the group's own
        /// tags do.
        /// </summary>
        public override int[] getTagsNegative()
        {
            Society targetSoc = this.target as Society;
            int[] result;
            if (targetSoc != null)
            {
                Person sovreign = targetSoc.getSovreign();
                if (sovreign != null)
                {
                    result = sovreign.getTags();
                    return result;
                }
            }
            result = this.target.getTags();
            return result;
        }

        /// <summary>
        /// Terms are summed and logged as in the invasion action. Terms for menace and shadow on
        /// the target's land are added at the end.
        /// </summary>
        public override double getUtility(Society soc, Person ruler, List<ReasonMsg> reasons) {
            double utility = 0.0;
            double term = 0.0;
            // The base reluctance is -20, with no extra adjustment by target type.
            term = -20.0;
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
            // The distance term uses the same floor-capped per-step penalty as invasion.
            int extraSteps = this.map.getStepDist(soc, this.target) - 1;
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
            // The Ophanim check runs only when both groups are a Society.
            if (this.society is Society && this.target is Society) {
                if ((this.society as Society).isOphanimControlled && (this.target as Society).isOphanimControlled) {
                    term = -150.0;
                    utility += term;
                    if (reasons != null) {
                        reasons.Add(new ReasonMsg("We both adore Ophanim", term));
                    }
                }
            }
            if (this.target is Society) {
                bool sharesProvince = false;
                foreach (Location theirLoc in this.target.lastTurnLocs) {
                    foreach (Location ourLoc in soc.lastTurnLocs) {
                        if (ourLoc.province == theirLoc.province) {
                            sharesProvince = true;
                        }
                    }
                }
                if (sharesProvince) {
                    term = (double)this.map.param.utility_soc_fillProvinces;
                    utility += term;
                    if (reasons != null) {
                        reasons.Add(new ReasonMsg("They possess parts of our provinces", term));
                    }
                }
            }
            if (this.society.isAtWar()) {
                term = -150.0;
                utility += term;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("We are already at war", term));
                }
            }
            // With no military, -1000 rules the crusade out. Otherwise the share ratio below has a
            // positive denominator.
            if (this.society.currentMilitary <= 0.0) {
                term = -1000.0;
                utility += term;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("We have no military", term));
                }
            } else {
                double militaryBalance = this.society.currentMilitary / (this.society.currentMilitary + this.target.currentMilitary);
                militaryBalance -= 0.6;
                militaryBalance *= 2.0;
                // The 60%-neutral balance is weighted by 1.5 here. For example, 10 against 30
                // gives -0.7, then -1.05 times the parameter. Only negative results are kept.
                term = this.map.param.utility_soc_warMilitaryDanger * militaryBalance * 1.5;
                if (term < 0.0) {
                    utility += term;
                    if (reasons != null) {
                        reasons.Add(new ReasonMsg("Military strength comparison", term));
                    }
                }
            }
            DipRel rel = soc.getRel(target);
            // Good relations count against the crusade, while bad ones count for it at half
            // weight, as in invasion.
            term = rel.status * -this.map.param.utility_soc_relationshipStatus;
            if (term > 0.0) {
                term /= 2.0;
            }
            utility += term;
            if (reasons != null) {
                reasons.Add(new ReasonMsg("International Relationship(" + ((int)(100.0 * rel.status)).ToString() + ")", term));
            }
            // Threat only counts for non-Society targets, and only when our military exceeds 10.
            if (!(this.target is Society) && this.society.currentMilitary > 10.0) {
                double threat = soc.getSovreign().getThreatIgnoringDistance(this.target);
                term = (double)this.map.param.utility_soc_warMilitaryThreat * threat;
                if (term > 0.0) {
                    utility += term;
                    if (reasons != null) {
                        reasons.Add(new ReasonMsg("Threat Posed", term));
                    }
                }
            }
            // Menace counts only when we are stronger and it is positive. It grows with difficulty
            // and is damped by shadow. For example, menace 10, a multiplier of 1.5 and shadow 0.2
            // give 12.
            if (this.society.currentMilitary > this.target.currentMilitary && this.target.menace > 0) {
                term = (float)this.target.menace * this.map.difficultyMult_growWithDifficulty * (1f - ruler.shadow);
                utility += term;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("Menace", term));
                }
            }
            // Shadow is averaged over the target's last-turn locations that have a settlement.
            // With none, the average stays 0.
            double settledCount = 0.0;
            double avgShadow = 0.0;
            foreach (Location theirLoc in this.target.lastTurnLocs) {
                if (theirLoc.settlement != null) {
                    settledCount += 1.0;
                    avgShadow += theirLoc.settlement.shadow;
                }
            }
            if (settledCount != 0.0) {
                avgShadow /= settledCount;
            }
            // This term is always added and logged, even when zero. Its sign follows the
            // parameter, scaled by the ruler's (1 − shadow).
            term = avgShadow * this.map.param.utility_soc_allianceHatesShadow * (1.0 - ruler.shadow);
            utility += term;
            if (reasons != null) {
                reasons.Add(new ReasonMsg("Alliance hates shadow", term));
            }
            Society targetSoc = this.target as Society;
            if (targetSoc != null) {
                if (targetSoc.isOphanimControlled) {
                    // Ophanim-controlled targets add the same shadow term again, doubling it.
                    term = avgShadow * this.map.param.utility_soc_allianceHatesShadow * (1.0 - ruler.shadow);
                    utility += term;
                    if (reasons != null) {
                        reasons.Add(new ReasonMsg("Alliance hates Ophanim", term));
                    }
                }
            }
            return utility;
        }

        /// <summary>
        /// A target that is already gone gets no war and no message.
        /// </summary>
        public override void complete() {
            if (!this.target.isGone()) {
                World.log("War declared INV. Rel " + this.society.getRel(this.target).status.ToString());
                War war = this.map.declareWar(this.society, this.target, true);
                war.attackerObjective = War.warType.INVASION;
                // Halving moves the status toward zero. The logged value is the one from before
                // the halving.
                this.society.getRel(this.target).status /= 2.0;
                this.map.addUnifiedMessage(this.society, this.target, "Crusade", "CRUSADE\n\n" + this.society.getName() + " declares a crusade against " + this.target.getName() + ", seeking to eradicate the threat by any means necessary. If they take enshadowed locations they will execute enshadowed rulers and populations in a desperate bid to drive back the shadow.", UnifiedMessage.messageType.CRUSADE, true);
            }
        }
    }
}
