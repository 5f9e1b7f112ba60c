/*
 * Scores and issues an order to destroy a subsettlement with the group's army. getUtility sets a
 * base reluctance and an existing-war penalty against the target's menace, which enshadowed rulers
 * discount, and against distance. complete sends the nearest idle human army of the group with a
 * raze task and reports the order in two messages. Nothing happens if no army is free.
 */
using System.Collections.Generic;

namespace Assets.Code {
    public class AN_RazeSubsettlement : AN {
        /// <summary>
        /// The subsettlement to raze. Its settlement's location anchors both the distance scoring
        /// and the army search.
        /// </summary>
        public Subsettlement target;
        public SocialGroup society;

        public AN_RazeSubsettlement(Map map, SocialGroup us, Subsettlement sg) : base(map)
        {
            this.target = sg;
            this.society = us;
        }

        public override string getName() {
            return "Raze " + target.getName() + " at " + target.settlement.location.getName(true);
        }

        public override string getShortDesc() {
            return "Raze " + target.getName() + " at " + target.settlement.location.getName(true);
        }

        public override int[] getTagsPositive()
        {
            return new int[]
            {
                Tags.COMBAT
            };
        }

        public override int[] getTagsNegative()
        {
            return target.getTags();
        }

        public override UnityEngine.Sprite getIconFore() {
            return map.world.iconStore.raze;
        }

        public override UnityEngine.Sprite getIconBack() {
            return null;
        }

        /// <summary>
        /// The score is base reluctance, war, distance and menace. Unlike the diplomatic actions,
        /// the ruler's tag preferences are not added here.
        /// </summary>
        public override double getUtility(Society soc, Person ruler, List<ReasonMsg> reasons) {
            double utility = 0.0;
            double term = 0.0;
            // The reluctance comes from the parameter, negated.
            term = -(double)this.map.param.utility_soc_razeSubsettlementExternal;
            utility += term;
            if (reasons != null) {
                reasons.Add(new ReasonMsg("Base reluctance", term));
            }
            if (this.society.isAtWar()) {
                term = -150.0;
                utility += term;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("We are already at war", term));
                }
            }
            int[] positive = this.getTagsPositive();
            int[] tags = this.target.getTags();
            // Distance is measured from the target's location to the group, then passed through
            // the usual floor-capped per-step penalty.
            int extraSteps = this.map.getStepDist(this.target.settlement.location, this.society) - 1;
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
            term = (double)this.target.menace;
            utility += term;
            if (reasons != null) {
                reasons.Add(new ReasonMsg("Target Menace", term));
            }
            // Together with the full menace added above, the net effect is menace × (1 − shadow).
            // For example, menace 20 and shadow 0.25 give 20 − 5 = 15.
            term = (double)this.target.menace * ruler.shadow * -1.0;
            if (term != 0.0) {
                utility += term;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("Enshadowed are blind to threats", term));
                }
            }
            return utility;
        }

        /// <summary>
        /// Only one army is ever tasked. Armies of other groups, other unit types and units already
        /// holding a task are skipped.
        /// </summary>
        public override void complete() {
            UM_HumanArmy army = null;
            UM nearest = null;
            // The large starting distance lets the first eligible army always win the first
            // comparison.
            int bestDist = 10000000;
            foreach (Unit unit in this.map.units) {
                if (unit.society == this.society) {
                    army = (unit as UM_HumanArmy);
                    if (army != null && unit.task == null) {
                        // The comparison is strict, so among equally distant armies the first one
                        // found in map.units keeps the order.
                        if (this.map.getStepDist(unit.location, this.target.settlement.location) < bestDist) {
                            bestDist = this.map.getStepDist(unit.location, this.target.settlement.location);
                            nearest = army;
                        }
                    }
                }
            }
            // When no idle army exists, the action completes without effect or message.
            if (nearest != null) {
                Task_GoRazeSubsettlement task = new Task_GoRazeSubsettlement(this.target);
                nearest.task = task;
                this.map.addUnifiedMessage(nearest, this.target.settlement.location, "Raze Order", nearest.getName() + " has been ordered to go raze " + this.target.getName() + " at " + this.target.settlement.location.getName(true), UnifiedMessage.messageType.RAZE_ORDER_ISSUED, true);
                this.map.addMessage(nearest.getName() + " has been ordered to go raze " + this.target.getName() + " at " + this.target.settlement.location.getName(true), 1.0, false, nearest.location.hex);
            }
        }
    }
}
