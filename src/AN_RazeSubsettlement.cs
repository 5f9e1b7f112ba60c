using System.Collections.Generic;

namespace Assets.Code {
    /// <summary>
    /// Action that sends one of our armies to destroy a subsettlement.
    /// </summary>
    public class AN_RazeSubsettlement : AN {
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
        /// Starts from the raze reluctance parameter. Being at war costs a further 150.
        /// </summary>
        public override double getUtility(Society soc, Person ruler, List<ReasonMsg> reasons) {
            double num = 0.0;
            double utility_soc_relationshipStatusNeutralityBias = 0.0;
            utility_soc_relationshipStatusNeutralityBias = -(double)this.map.param.utility_soc_razeSubsettlementExternal;
            num += utility_soc_relationshipStatusNeutralityBias;
            if (reasons != null) {
                reasons.Add(new ReasonMsg("Base reluctance", utility_soc_relationshipStatusNeutralityBias));
            }
            if (this.society.isAtWar()) {
                utility_soc_relationshipStatusNeutralityBias = -150.0;
                num += utility_soc_relationshipStatusNeutralityBias;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("We are already at war", utility_soc_relationshipStatusNeutralityBias));
                }
            }
            int[] positive = this.getTagsPositive();
            int[] tags = this.target.getTags();
            // Distance is measured from the settlement's location and reduced by one, so an
            // adjacent target has no penalty.
            int num2 = this.map.getStepDist(this.target.settlement.location, this.society) - 1;
            if (num2 > 0) {
                utility_soc_relationshipStatusNeutralityBias = (double)((float)num2 * this.map.param.utility_soc_warDistancePenaltyPerStep);
                if (utility_soc_relationshipStatusNeutralityBias < this.map.param.utility_soc_warDistancePenaltyCap) {
                    utility_soc_relationshipStatusNeutralityBias = this.map.param.utility_soc_warDistancePenaltyCap;
                }
                num += utility_soc_relationshipStatusNeutralityBias;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("Distance between", utility_soc_relationshipStatusNeutralityBias));
                }
            }
            // Menace is added in full here, then reduced by shadow below. With shadow 1 it cancels
            // out completely.
            utility_soc_relationshipStatusNeutralityBias = (double)this.target.menace;
            num += utility_soc_relationshipStatusNeutralityBias;
            if (reasons != null) {
                reasons.Add(new ReasonMsg("Target Menace", utility_soc_relationshipStatusNeutralityBias));
            }
            utility_soc_relationshipStatusNeutralityBias = (double)this.target.menace * ruler.shadow * -1.0;
            if (utility_soc_relationshipStatusNeutralityBias != 0.0) {
                num += utility_soc_relationshipStatusNeutralityBias;
                if (reasons != null) {
                    reasons.Add(new ReasonMsg("Enshadowed are blind to threats", utility_soc_relationshipStatusNeutralityBias));
                }
            }
            return num;
        }

        /// <summary>
        /// Picks the nearest of our human armies that has no task. The strict &lt; keeps the first
        /// one found when distances tie, and if none is free, no order is issued.
        /// </summary>
        public override void complete() {
            UM_HumanArmy uM_HumanArmy = null;
            UM um = null;
            // This is a large starting distance, so any real distance replaces it.
            int num = 10000000;
            foreach (Unit unit in this.map.units) {
                bool flag = unit.society == this.society;
                if (flag) {
                    uM_HumanArmy = (unit as UM_HumanArmy);
                    bool flag2 = uM_HumanArmy != null && unit.task == null;
                    if (flag2) {
                        bool flag3 = this.map.getStepDist(unit.location, this.target.settlement.location) < num;
                        if (flag3) {
                            num = this.map.getStepDist(unit.location, this.target.settlement.location);
                            um = uM_HumanArmy;
                        }
                    }
                }
            }
            bool flag4 = um != null;
            if (flag4) {
                Task_GoRazeSubsettlement task_GoRazeSubsettlement = new Task_GoRazeSubsettlement(this.target);
                um.task = task_GoRazeSubsettlement;
                this.map.addUnifiedMessage(um, this.target.settlement.location, "Raze Order", um.getName() + " has been ordered to go raze " + this.target.getName() + " at " + this.target.settlement.location.getName(true), UnifiedMessage.messageType.RAZE_ORDER_ISSUED, true);
                this.map.addMessage(um.getName() + " has been ordered to go raze " + this.target.getName() + " at " + this.target.settlement.location.getName(true), 1.0, false, um.location.hex);
            }
        }
    }
}
