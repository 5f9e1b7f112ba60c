/*
 * Lets an agent reduce the control value held on a Sub_Wonder_PrimalFont, shared through sub. The
 * challenge's menace equals the current control, and it is valid only while control is above 0.
 * Each completion lowers control by 25, floored at 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_WrestleForControl_Good : Challenge
    {
        public Sub_Wonder_PrimalFont sub;

        public Ch_WrestleForControl_Good(Location loc, Sub_Wonder_PrimalFont sub) : base(loc)
        {
            this.sub = sub;
        }

        public override string getName()
        {
            return "Wrestle for control of " + sub.getName();
        }

        public override string getDesc()
        {
            return "Decreases your control of the Wonder, denying you its benefits and granting them to the heroes.";
        }

        public override string getRestriction()
        {
            return "Requires control to be > 0%";
        }

        public override double getProfile()
        {
            return 50;
        }

        /// <summary>
        /// Menace tracks control live, so it falls as completions lower it.
        /// </summary>
        public override double getMenace()
        {
            return sub.control;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.wrestleForControl;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.OTHER;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override bool valid()
        {
            return (sub.control > 0);
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Intrigue", System.Math.Max(1, unit.getStatIntrigue())));
                msgs.Add(new ReasonMsg("Stat: Lore", System.Math.Max(1, unit.getStatLore())));
                msgs.Add(new ReasonMsg("Stat: Command", System.Math.Max(1, unit.getStatCommand())));
                msgs.Add(new ReasonMsg("Stat: Might", System.Math.Max(1, unit.getStatMight())));
            }

            // The four stats are summed before the floor. Might 2, intrigue 1, command 0 and lore
            // 3 give 6, while all-zero stats still give 1.
            return System.Math.Max(1, unit.getStatMight() + unit.getStatIntrigue() + unit.getStatCommand() + unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 100;
        }

        public override void complete(UA u)
        {
            // Control of 60 drops to 35. Control of 10 would fall to -15 and is clamped to 0,
            // which makes valid return false.
            sub.control -= 25;
    
            if (sub.control < 0)
            {
                sub.control = 0;
            }
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { (Tags.COOPERATION) };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
