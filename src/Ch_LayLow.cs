/*
 * Runs an open-ended "lay low" task that lowers an agent's inner profile and menace toward their
 * minimums. Progress per turn is 1, plus one for settlement infiltration of at least 0.5 and one
 * for location shadow of at least 0.5. The same location-only count feeds both the description
 * text and the per-turn reduction. turnTick does all the work. Once the task's progress reaches 2,
 * it subtracts the scaled reductions each turn and reports when one stat alone reaches its
 * minimum. When both stats are at or below their minimums, it clears the unit's task and posts
 * completion messages.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_LayLow : Challenge
    {

        public Ch_LayLow(Location loc)
            :base(loc)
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
            // getProgressPerTurnInnerAgnostic is called without a unit, so the numbers shown
            // depend only on this location; for example, a reduction parameter of 5 at a location
            // with both bonuses shows 15.
            return "Reduces an agent's <b>menace</b> by "+(map.param.ch_layLowMenaceReductionPerTurn*getProgressPerTurnInnerAgnostic()).ToString()+" and <b>profile</b> by "+ (map.param.ch_layLowProfileReductionPerTurn * getProgressPerTurnInnerAgnostic()).ToString() + " per turn until minimum is reached (hover over stat in left-hand panel to see an agent's minimum). Progresses faster in locations with infiltration at least 50% and locations with shadow at least 50% (values displayed are for this location). No effect on first turn.";
        }

        public override string getCastFlavour()
        {
            return "Over time memories fade, and other issues rise to the forefront. Hiding amongst the shadows or amongst other cultists allows the trail to go cold, and the pursuing forces to be lost.";
        }

        public override string getRestriction()
        {
            return "Unit must have menace or profile above their minimum";
        }

        public override double getProfile()
        {
            return 30;
        }


        public override double getUtility(UA ua, List<ReasonMsg> reasons)
        {
            // Utility grows with how far each stat sits above its minimum: profile 40 with minimum
            // 10 and menace 25 with minimum 5 add 30 and 20 to the base utility.
            double baseUtility = base.getUtility(ua, reasons);

            double potential = ua.inner_profile-ua.inner_profileMin;
            double potential2 = ua.inner_menace-ua.inner_menaceMin;
            baseUtility += potential;
            baseUtility += potential2;

            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Potential Profile Reduction", potential));
                reasons.Add(new ReasonMsg("Potential Menace Reduction", potential2));
            }

            return baseUtility;
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            // Progress ignores the unit and comes only from the location, so every agent here
            // progresses at the same rate.
            double returnval = getProgressPerTurnInnerAgnostic(msgs);
            return returnval;
        }

        public double getProgressPerTurnInnerAgnostic(List<ReasonMsg> msgs = null)
        {
            // The result ranges from 1 to 3; each condition adds one point and, when a list is
            // supplied, one matching reason entry.
            int returnval = 1;

            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Base", 1));
            }

            // The null check covers locations without a settlement, which can then gain only the
            // shadow bonus.
            if (location.settlement!=null&&location.settlement.infiltration>=.5)
            {
                returnval++;

                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Infiltration at least 50%", 1));
                }
            }
            if (location.getShadow() >= .5)
            {
                returnval++;

                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Shadow at least 50%", 1));
                }
            }

            return returnval;
        }

        public override double getComplexity()
        {
            return 15;
        }

        public override bool isIndefinite()
        {
            return true;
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
            // Available while either stat is above its minimum, matching the restriction text; an
            // agent already at both minimums cannot start it.
            return (ua.inner_menace > ua.inner_menaceMin || ua.inner_profile > ua.inner_profileMin);
        }


        /// <summary>
        /// Empty because turnTick applies every effect and ends the task itself.
        /// </summary>
        public override void complete(UA u)
        {
        }

        public override void turnTick(UA u)
        {
            base.turnTick(u);

            Task_PerformChallenge pc = u.task as Task_PerformChallenge;
            // Reductions start only once progress is at least 2, which the description presents as
            // "no effect on first turn".
            if (pc != null && pc.progress >= 2)
            {
                // These flags are taken before the reduction, so a partial message is sent only on
                // the turn a stat first crosses its minimum, not on every later turn.
                bool incompleteProfile = (u.inner_profile > u.inner_profileMin);
                bool incompleteMenace = (u.inner_menace > u.inner_menaceMin);
                // Each stat falls by its parameter times the progress rate; for example, parameter
                // 4 at rate 2 removes 8.
                u.addProfile(-map.param.ch_layLowProfileReductionPerTurn * getProgressPerTurn(u));
                u.addMenace(-map.param.ch_layLowMenaceReductionPerTurn * getProgressPerTurn(u));

                bool completeProfile = (u.inner_profile <= u.inner_profileMin);
                bool completeMenace = (u.inner_menace <= u.inner_menaceMin);

                // With both stats at or below their minimum, the task ends by clearing u.task; the
                // completion popup is shown only for commandable units.
                if (completeMenace && completeProfile)
                {
                    u.task = null;
                    complete(u);
                    map.addMessage(u.getName()+" completes: " + getName(), .25, true, u.location.hex);

                    if (u.isCommandable())
                    {
                        popCompletionMessage(u);
                    }
                }else if ((completeMenace&&incompleteMenace)&&(!completeProfile))
                {
                    map.addUnifiedMessage(u, null, "Laying Low",  u.getName() + " is laying low and has reached their minimum menace value, but not their minimum profile", UnifiedMessage.messageType.LAY_LOW_PARTIALLY_COMPLETE, false);
                }else if ((completeProfile && incompleteProfile) && ( !completeMenace))
                {
                    map.addUnifiedMessage(u, null, "Laying Low",  u.getName() + " is laying low and has reached their minimum profile value, but not their minimum menace", UnifiedMessage.messageType.LAY_LOW_PARTIALLY_COMPLETE, false);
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
