/*
 * Builds the invasion-war option one social group can take against another. getUtility adds up
 * weighted terms into a single score and records each term in reasons when a list is given. The
 * terms are base reluctance, the ruler's tag preferences, distance, shared provinces, size,
 * existing wars, military balance, relationship, threat, greed against decadence and resistance to
 * Mammon. The tag sets feed into that score through ruler.getTagUtility. complete carries out the
 * declaration and then weakens the relationship.
 */
using System.Collections.Generic;

namespace Assets.Code {
    public class AN_DeclareWar : AN {
        /// <summary>
        /// The group to be invaded. Whether it is a Society changes the tag sets and several
        /// utility terms below.
        /// </summary>
        public SocialGroup target;
        /// <summary>
        /// The group that declares war. Its land, war state and military are read from here, while
        /// the soc argument of getUtility supplies distance, shared provinces, relationship and the
        /// sovereign.
        /// </summary>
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

        /// <summary>
        /// The positive tag set is wider against a full Society: CRUEL and AMBITION are added to
        /// COMBAT and DANGER.
        /// </summary>
        public override int[] getTagsPositive()
        {
            Society targetSoc = this.target as Society;
            int[] result;
            // The as-cast followed by the is-test amounts to a null check, so every non-Society
            // target takes this branch.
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
        /// Opposing a target's own character counts against war, so the target sovereign's tags are
        /// used when it has one; otherwise the group's own tags are used.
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
        /// Each term is added into utility, and the same term is logged when reasons is not null.
        /// Some terms are kept only when their sign points one way, so a neutral or helpful value
        /// is silently dropped.
        /// </summary>
        public override double getUtility(Society soc, Person ruler, List<ReasonMsg> reasons) {
            double utility = 0.0;
            double term = 0.0;
            term = -40.0;
            Society targetSoc = this.target as Society;
            // An ordinary Society target raises the base reluctance from -40 to -45. Dark Empires,
            // Ophanim-controlled societies and non-Society groups stay at -40.
            if (targetSoc != null && !targetSoc.isDarkEmpire && !targetSoc.isOphanimControlled)
            {
                term -= 5f;
            }
            utility += term;
            if (reasons != null) {
                reasons.Add(new ReasonMsg("Base reluctance", term));
            }
            int[] positive = this.getTagsPositive();
            int[] negative = this.getTagsNegative();
            // The ruler's tag utility is added here, with reasons passed through so its entries
            // appear in the same list.
            utility += ruler.getTagUtility(positive, negative, reasons);
            // This counts the declaring group's major locations, not the soc argument's. The count
            // is used only by the "already large" penalty.
            int majorLocCount = 0;
            foreach (Location location in this.map.locations) {
                if (location.soc == this.society) {
                    if (location.isMajor) {
                        majorLocCount++;
                    }
                }
            }
            // The distance cap acts as a floor. With per-step -10 and cap -30, a distance of 5
            // gives 4 extra steps and -40, which is raised to -30. A distance of 1 or less adds
            // nothing.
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
            if (this.target is Society) {
                bool sharesProvince = false;
                // If any of our last-turn locations shares a province with any of theirs, the flag
                // is set. The flag is not reset, so one match is enough.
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
            // Past three major locations the penalty grows linearly. For example, 5 majors gives
            // -35.
            if (majorLocCount > 3 && this.target is Society) {
                term = (double)(-7 * majorLocCount);
                utility += term;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("Nation is already large", term));
                }
            }
            // An existing war weighs -150 on its own, which strongly discourages opening a second
            // front.
            if (this.society.isAtWar()) {
                term = -150.0;
                utility += term;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("We are already at war", term));
                }
            }
            if (this.society is Society && this.target is Society && (this.society as Society).isOphanimControlled && (this.target as Society).isOphanimControlled)
            {
                term = -150.0;
                utility += term;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("We both adore Ophanim", term));
                }
            }
            // With no military the war is pushed out of reach by -1000. The else branch also needs
            // our military above zero so its share ratio is well defined.
            if (this.society.currentMilitary <= 0.0) {
                term = -1000.0;
                utility += term;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("We have no military", term));
                }
            } else {
                // Our share of the combined military is shifted so that a 60% share is neutral,
                // then doubled. For example, 10 against 30 gives 0.25, then -0.35, then -0.7. The
                // term is kept only when negative, so superiority never adds utility.
                double militaryBalance = this.society.currentMilitary / (this.society.currentMilitary + this.target.currentMilitary);
                militaryBalance -= 0.6;
                militaryBalance *= 2.0;
                term = (double)this.map.param.utility_soc_warMilitaryDanger * militaryBalance;
                if (term < 0.0) {
                    utility += term;
                    if (reasons != null) {
                        reasons.Add(new ReasonMsg("Military strength comparison", term));
                    }
                }
            }
            DipRel rel = soc.getRel(target);
            // Good relations count against war. A negative product is kept in full, but a positive
            // one (bad relations) is halved. For example, status -0.4 with a parameter of 50 gives
            // 20, which becomes 10.
            term = rel.status * -this.map.param.utility_soc_relationshipStatus;
            if (term > 0.0) {
                term /= 2.0;
            }
            utility += term;
            if (reasons != null) {
                // The label shows the status as a truncated percentage, so 0.456 appears as 45.
                reasons.Add(new ReasonMsg("International Relationship(" + ((int)(100.0 * rel.status)).ToString() + ")", term));
            }
            // Perceived threat only counts against non-Society targets, and only when our military
            // exceeds 10. It uses the soc argument's sovereign.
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
            Society targetSoc2 = this.target as Society;
            if (targetSoc2 != null) {
                Location ourCapital = soc.getCapital();
                Location theirCapital = targetSoc2.getCapital();
                if (ourCapital != null && theirCapital != null) {
                    // Property levels are scaled by 1/100. For example, greed 50 and decadence 40
                    // with a parameter of 20 give 0.5 × 0.4 × 20 = 4. Values of 1 or less are
                    // ignored.
                    double greed = ourCapital.getStandardPropertyLevel(Property.standardProperties.GREED) / 100.0;
                    double decadence = theirCapital.getStandardPropertyLevel(Property.standardProperties.DECADENCE) / 100.0;
                    term = greed * decadence * this.map.param.utility_soc_mammonWarInvade;
                    if (term > 1.0) {
                        utility += term;
                        if (reasons != null) {
                            reasons.Add(new ReasonMsg("Greedy envies Decadence", term));
                        }
                    }
                }
            }
            if (this.map.overmind.god is God_Mammon) {
                // When the god is Mammon, a ruler's awareness counts against war between mortal
                // nations. The term is skipped only when it is exactly zero.
                term = -this.map.param.utility_soc_mammon_awarenessUnity * ruler.awareness;
                if (term != 0.0) {
                    utility += term;
                    if (reasons != null) {
                        reasons.Add(new ReasonMsg("We must resist Mammon", term));
                    }
                }
            }
            return utility;
        }

        public override void complete() {
            // A target that is already gone gets no war, and no state changes.
            if (!this.target.isGone()) {
                World.log("War declared INV. Rel " + this.society.getRel(this.target).status.ToString());
                War war = this.map.declareWar(this.society, this.target, true);
                war.attackerObjective = War.warType.INVASION;
                // Halving the status pulls it toward zero from either side, so 0.6 becomes 0.3 and
                // -0.4 becomes -0.2. The log line above prints the value from before this change.
                this.society.getRel(this.target).status /= 2.0;
            }
        }
    }
}
