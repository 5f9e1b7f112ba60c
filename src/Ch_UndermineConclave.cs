/*
 * Defines the Intrigue challenge that targets a Conclave opportunity. It is valid while the
 * opportunity's team is not -1 and the local settlement has some infiltration. Completion sets the
 * team to -1, and valid() then rejects the challenge. A message is posted only when the completing
 * unit is not commandable.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Code;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_UndermineConclave : Challenge
    {
        /// <summary>
        /// The conclave opportunity whose team completion clears, and whose conclave location the
        /// description names.
        /// </summary>
        public Pr_Conclave_Opportunity sub;

        public Ch_UndermineConclave(Location loc, Pr_Conclave_Opportunity sub) : base(loc)
        {
            this.sub = sub;
        }

		#region overrides
		public override string getName()
		{
			return "Undermine Conclave";
		}

		/// <summary>
		/// The per-turn damage figure comes from map.param, so the text follows the current
		/// parameter.
		/// </summary>
		public override string getDesc()
		{
            return "Causes the <b>Conclave</b> at " + sub.conclave.location.getName(true) + " to lose strength by " + map.param.ch_conclave_damageFromUndermining.ToString() + "% per turn. If it hits 0%, the conclave will fail, and humanity will not gain an advantage from it";
		}

        public override string getRestriction()
        {
            return "Requires infiltration > 0% and for the conclave to not be currently undermined";
        }

        public override double getProfile()
        {
            return 50;
        }

        public override double getMenace()
        {
            return 0;
        }

        public override string getCastFlavour()
        {
            return "Diplomacy is always delicate. A million things must go right for it to succeed. Chaos is robust. A single well-placed failure is all it takes for it to take over.";
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.conclave;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.INTRIGUE;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        /// <summary>
        /// All three conditions must hold. A team of -1, a missing settlement or zero infiltration
        /// hides the challenge.
        /// </summary>
        public override bool valid()
        {
            return (sub.team != -1 && location.settlement != null && location.settlement.infiltration > 0);
        }

        public override int isGoodTernary()
        {
            return 0;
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
        /// The floor of 1 applies to the sum, not to each stat. Intrigue 3 and Command 2 give 5,
        /// and Intrigue -1 and Command 3 give 2. Each reason line shows its own stat floored
        /// separately.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Intrigue", System.Math.Max(1, unit.getStatIntrigue())));
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Command", System.Math.Max(1, unit.getStatCommand())));
            return (System.Math.Max(1, unit.getStatIntrigue() + unit.getStatCommand()));
        }

		public override double getComplexity()
		{
			return 50;
		}

		public override void complete(UA u)
		{
			// Setting team to -1 is also what makes valid() false afterwards, so completion cannot
			// repeat while the team stays -1.
			sub.team = -1;
            if (!u.isCommandable())
            {
                map.addUnifiedMessage(u, null, "Conclave Undermined", u.getName() + " has elected to undermine the conclave of " + sub.location.getName(true) + ". Their political interference will harm the conclave, potentially causing it to fail, if heroes can't support it fast enough", UnifiedMessage.messageType.HERO_UNDERMINES_CONCLAVE);
            }
		}

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.DISCORD};
        }

		public override int[] buildNegativeTags()
		{
            return new int[] { Tags.COOPERATION };
		}
		#endregion
	}
}
