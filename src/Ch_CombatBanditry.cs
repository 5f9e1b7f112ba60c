/*
 * Defines the Might challenge that removes the banditry property from a location. The profile
 * equals the charge of the first Pr_Bandity property found, or 0 if there is none. Completion
 * removes that same first match from the location's property collection.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Code;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_CombatBanditry : Challenge
    {
        public Ch_CombatBanditry(Location loc) : base(loc)
        {
        }

        #region overrides
        public override string getName()
        {
            return "Combat Banditry";
        }

        public override string getDesc()
        {
            return "Remove the banditry modifier in this location.";
        }
        /// <summary>
        /// Returns at the first Pr_Bandity found, so only that property's charge counts. A location
        /// without banditry has profile 0.
        /// </summary>
        public override double getProfile()
        {
            foreach (Property p in location.properties)
            {
                if (p is Pr_Bandity)
                {
                    return p.charge;
                }
            }
            return 0;
        }

        public override double getMenace()
        {
            return 50;
        }

        public override int getCompletionProfile()
        {
            return 5;
        }

        public override int getInherentDanger()
        {
            return 2;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.MIGHT;
        }

        /// <summary>
        /// Progress is the Might stat, floored at 1 so that weak units still make headway.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Might", System.Math.Max(1, unit.getStatMight())));
            return (System.Math.Max(1, unit.getStatMight()));
        }

        public override double getComplexity()
        {
            return 10;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.banditry;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        /// <summary>
        /// The property is located first and removed after the loop, so the collection is never
        /// changed while it is being enumerated. If no banditry property exists, completion does
        /// nothing.
        /// </summary>
        public override void complete(UA u)
        {
            Property banditProperty = null;
            foreach (Property p in location.properties)
            {
                if (p is Pr_Bandity)
                {
                    banditProperty = p;
                    // Stopping at the first match means only one banditry property is removed per
                    // completion.
                    break;
                }
            }

            if (banditProperty != null)
            {
                location.properties.Remove(banditProperty);
            }
        }

        public override bool valid()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.COMBAT, Tags.CRUEL, Tags.DANGER };
        }

		public override int[] buildNegativeTags()
		{
            return new int[] { };
		}
		#endregion
	}
}
