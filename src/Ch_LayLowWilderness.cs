/*
 * Wilderness variant of the lay-low task with the same turnTick flow. After progress reaches 2,
 * each turn lowers inner profile and menace by the nonhuman parameters scaled by progress. It
 * reports when one stat alone reaches its minimum, and clears the agent's task once both are at or
 * below their minimums. Progress per turn is 1, or 2 where a settlement here is fully infiltrated,
 * and depends only on the location.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_LayLowWilderness : Challenge
    {

        public Ch_LayLowWilderness(Location loc)
            : base(loc)
        {
        }

        public override double getMenace()
        {
            return 0;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.OTHER;
        }

        public override string getName()
        {
            return "Lay Low";
        }

        public override string getDesc()
        {
            // The text shows the Nonhuman reduction parameters, which turnTick applies
            // multiplied by progress.
            return "Reduces an agent's <b>menace</b> by " + map.param.ch_layLowMenaceReductionPerTurnNonhuman.ToString() + " and <b>profile</b> by " + (map.param.ch_layLowProfileReductionPerTurnNonhuman).ToString() + " per turn until minimum is reached (hover over stat in left-hand panel to see an agent's minimum). No effect on first turn.";
        }

        public override string getCastFlavour()
        {
            return "Here, far from the lights and prying eyes of civilisation, those who have attracted too much attention can flee until inquiring minds tire and find others to make the subject of their inquiries.";
        }

        public override double getProfile()
        {
            return 30;
        }


        public override double getUtility(UA ua, List<ReasonMsg> reasons)
        {
            double baseUtility = base.getUtility(ua, reasons);

            // Unlike validFor and turnTick, utility reads ua.profile and ua.menace and measures
            // each against the inner minimum; for example, profile 35 against a minimum of 10 adds
            // 25.
            double potential = ua.profile - ua.inner_profileMin;
            double potential2 = ua.menace - ua.inner_menaceMin;
            baseUtility += potential;
            baseUtility += potential2;

            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Potential Profile Reduction", potential));
                reasons.Add(new ReasonMsg("Potential Menace Reduction", potential2));
            }

            return baseUtility;
        }

        public override bool isIndefinite()
        {
            return true;
        }
        public override int getSimplificationLevel()
        {
            return 0;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            // Returns 1 or 2. The bonus needs infiltration exactly 1, so a settlement at 0.9 gives
            // no extra point, and a location without a settlement never gets it.
            int returnval = 1;

            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Base", 1));
            }

            if (location.settlement != null && location.settlement.infiltration == 1)
            {
                returnval++;

                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Settlement Infiltrated", 1));
                }
            }

            return returnval;
        }

        public override double getComplexity()
        {
            return 7;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.layLow;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override bool validFor(UA ua)
        {
            // Startable while either inner stat is above its minimum.
            return (ua.inner_menace > ua.inner_menaceMin || ua.inner_profile > ua.inner_profileMin);
        }


        /// <summary>
        /// No completion effect; turnTick applies all reductions and ends the task.
        /// </summary>
        public override void complete(UA u)
        {
        }

        public override void turnTick(UA u)
        {
            base.turnTick(u);

            Task_PerformChallenge pc = u.task as Task_PerformChallenge;
            // Nothing is reduced until the task's progress is at least 2, the "no effect on first
            // turn" of the description.
            if (pc != null && pc.progress >= 2)
            {
                // Captured before subtracting, so each partial-minimum message is sent only on the
                // turn that stat crosses its minimum.
                bool incompleteProfile = (u.inner_profile > u.inner_profileMin);
                bool incompleteMenace = (u.inner_menace > u.inner_menaceMin);
                // For example, a parameter of 3 at a fully infiltrated settlement (rate 2) removes
                // 6 per turn.
                u.addProfile(-map.param.ch_layLowProfileReductionPerTurnNonhuman * getProgressPerTurn(u));
                u.addMenace(-map.param.ch_layLowMenaceReductionPerTurnNonhuman * getProgressPerTurn(u));

                bool completeProfile = (u.inner_profile <= u.inner_profileMin);
                bool completeMenace = (u.inner_menace <= u.inner_menaceMin);

                // With both stats at or below their minimum, the task is cleared and completion is
                // announced; the popup appears only for commandable units.
                if (completeMenace && completeProfile)
                {
                    u.task = null;
                    complete(u);
                    map.addMessage(u.getName() + " completes: " + getName(), .25, true, u.location.hex);

                    if (u.isCommandable())
                    {
                        popCompletionMessage(u);
                    }
                }
                else if ((completeMenace && incompleteMenace) && (!completeProfile))
                {
                    map.addUnifiedMessage(u, null, "Laying Low", u.getName() + " is laying low and has reached their minimum menace value, but not their minimum profile", UnifiedMessage.messageType.LAY_LOW_PARTIALLY_COMPLETE, false);
                }
                else if ((completeProfile && incompleteProfile) && (!completeMenace))
                {
                    map.addUnifiedMessage(u, null, "Laying Low", u.getName() + " is laying low and has reached their minimum profile value, but not their minimum menace", UnifiedMessage.messageType.LAY_LOW_PARTIALLY_COMPLETE, false);
                }
            }
        }

        public override bool valid()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { Tags.DANGER };
        }
    }
}
