/*
 * Defines the challenge in which a unit raises the control value of a primal-font wonder, taken
 * from the Sub_Wonder_PrimalFont held in sub. Progress draws on all four stats added together.
 * Each completion adds 25 control, capped at 100. valid() offers the challenge only while control
 * is below 100.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Code;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_WrestleForControl : Challenge
    {
        public Sub_Wonder_PrimalFont sub;

        public Ch_WrestleForControl(Location loc, Sub_Wonder_PrimalFont sub) : base(loc)
        {
            this.sub = sub;
        }

		#region overrides
		/// <summary>
		/// The name includes the wonder's own name, so each font's challenge reads differently.
		/// </summary>
		public override string getName()
		{
			return "Wrestle for control of " + sub.getName();
		}

		public override string getDesc()
		{
			return "Increases your <b>control</b> of the Wonder, gaining access to its challenges and denying them to the heroes.";
		}

        public override string getRestriction()
        {
            return "Requires control to be < 100%";
        }

        public override double getProfile()
        {
            return 30;
        }

        public override double getMenace()
        {
            return 20;
        }

        public override string getCastFlavour()
        {
            return "By sword or guile, by ritual or by authority, this place must be ours.";
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.wrestleForControl;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.OTHER;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override bool valid()
        {
            return sub.control < 100;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override int getCompletionMenace()
        {
            return 3;
        }

        public override int getCompletionProfile()
        {
            return 5;
        }

        /// <summary>
        /// The floor of 1 applies to the total of Might, Intrigue, Command and Lore. Each reason
        /// line floors its own stat separately.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Intrigue", System.Math.Max(1, unit.getStatIntrigue())));
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", System.Math.Max(1, unit.getStatLore())));
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Command", System.Math.Max(1, unit.getStatCommand())));
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Might", System.Math.Max(1, unit.getStatMight())));
            return (System.Math.Max(1, unit.getStatMight() + unit.getStatIntrigue() + unit.getStatCommand() + unit.getStatLore()));
        }

		public override double getComplexity()
		{
			return 100;
		}

		/// <summary>
		/// Each completion adds 25, and the cap keeps control at 100 or less: 90 becomes 115, which
		/// is clamped to 100. Reaching 100 makes valid() false.
		/// </summary>
		public override void complete(UA u)
		{
            sub.control += 25;
            if (sub.control > 100) sub.control = 100;
		}

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.COOPERATION };
        }

		public override int[] buildNegativeTags()
		{
            return new int[] { };
		}
		#endregion
	}
}
