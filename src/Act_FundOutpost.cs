/*
 * Defines a one-turn ruler action that sends a share of the ruling person's gold to a human
 * outpost, holding the outpost object directly rather than by index. Utility falls as the
 * outpost's existing funding grows, and both valid and complete stop once that funding exceeds
 * 200.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Act_FundOutpost : Action
    {
        public int locIndex;
        public Pr_HumanOutpost outpost;

        public Act_FundOutpost(Location loc, Pr_HumanOutpost outpostLoc) : base (loc) {
            outpost = outpostLoc;
            map = loc.map;
            locationIndex = loc.index;
        }

        public override string getName()
        {
            return "Fund " + outpost.getName();
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.humanColony;
        }

        public override Sprite getIconBack()
        {
            return map.world.iconStore.humanColony;
        }

        public override int getTurnsRequired() {
            return 1;
        }

        public override string getShortDesc()
        {
            return "Transfers " + ((int)(100.0 * map.param.act_outpostFundPercentage)).ToString() + "% of the ruler's <b>gold</b> to " + outpost.getName() + " to fund its growth";
        }

        /// <summary>
        /// Starts from a fixed 20 and subtracts the outpost's existing funding point for point, so
        /// funding of 20 cancels the base motivation.
        /// </summary>
        public override double getUtility(SettlementHuman hum, Person ruler, List<ReasonMsg> reasons)
        {
            double utility = base.getUtility(hum, ruler, reasons);
            double val = 20;
            utility += val;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Base Motivation", val));
            }
            val = -outpost.funding;
            utility += val;
            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Existing Funding", val));
            }
            // The share comes from the location's current ruler, and a share under 10 costs 100
            // utility.
            int availableFunds = (int)(location.person().gold * map.param.act_outpostFundPercentage);
            if (availableFunds < 10)
            {
                val = -100;
                utility += val;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("No gold to give", val));
                }
            }
            // If the share alone reaches the renaming threshold and the outpost has no founder
            // yet, ambition adds 50 × (1 + ranking), for example 150 at an AMBITION ranking of 2.
            if (availableFunds >= map.param.society_outpostFundingRename && outpost.founder == null)
            {
                val = 50 * (1 + ruler.getTagRanking(Tags.AMBITION));
                utility += val;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Ambition (I could be namesake)", val));
                }
            }
            return utility;
        }

        public override bool valid(Person ruler, SettlementHuman settlementHuman)
        {
            // No funding is offered before the map's burn-in has completed.
            if (!map.burnInComplete)
            {
                return false;
            }
            if (outpost.funding > 200)
            {
                return false;
            }
            return ruler.gold > 10;
        }

        public override int[] getPositiveTags()
        {
            return new int[2] { Tags.COOPERATION, Tags.AMBITION };
        }

        public override int[] getNegativeTags()
        {
            return new int[1] { Tags.GOLD };
        }

        public override void complete()
        {
            if (location.person() == null)
            {
                return;
            }
            if (location.person().gold < 1)
            {
                return;
            }
            // Checked again here because funding may have passed 200 since the action was chosen.
            if (outpost.funding > 200)
            {
                return;
            }

            // The outpost receives the funding, with the giver passed along, before the same
            // amount is taken from the ruler through addGold.
            int availableFunds = (int)(location.person().gold * map.param.act_outpostFundPercentage);
            outpost.receiveFunding(location.person(), availableFunds);
            location.person().addGold(-availableFunds);
        }
    }
}
