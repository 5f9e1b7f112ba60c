/*
 * Defines the Lore challenge that sets a settlement's shadow to zero. It is valid only where the
 * settlement's shadow is below 0.75. Its menace grows with the local shadow, and its utility falls
 * as the performing hero's own shadow rises. Completion posts a message saying the location, and
 * not its ruler, was cleansed.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Code;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_Consacrate : Challenge
    {
        public Ch_Consacrate(Location loc) : base(loc)
        {
        }

        #region overrides
        public override string getName()
        {
            return "Consecrate";
        }

        public override string getDesc()
        {
            return "Entirely remove the shadow from this location, but requires shadow to be lower than 75%.";
        }

        public override double getProfile()
        {
            return 40;
        }

        /// <summary>
        /// Menace scales linearly with local shadow: shadow 0.5 gives 100, and shadow 0 gives 0.
        /// </summary>
        public override double getMenace()
        {
            return 200 * location.settlement.shadow;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.consacrate;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        /// <summary>
        /// The settlement null check comes before the shadow test, so locations without a
        /// settlement are rejected without reading the shadow.
        /// </summary>
        public override bool valid()
        {
            return (location.settlement != null && location.settlement.shadow < 0.75f);
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        public override int getCompletionProfile()
        {
            return 3;
        }

        /// <summary>
        /// Progress is Lore, floored at 1 per turn.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", System.Math.Max(1, unit.getStatLore())));
            return (System.Math.Max(1, unit.getStatLore()));
        }

        public override double getComplexity()
        {
            return 30;
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }

        public override void complete(UA u)
        {
            // Shadow is set directly to 0, whatever it was before.
            if (location.settlement != null) location.settlement.shadow = 0;

            map.addUnifiedMessage(u, location, "Shadow Driven Back", u.getName() + " has driven back the shadow at " + location.getName(true) + ", reducing the enshadowment of the location, but not the ruler.\n\nHeroes will attempt to drive back the shadow in the world, working away at the edges of the sea of darkness, as long as their own selves remain sufficiently free of shadow to see the danger it poses. Once they reach 100% shadow they will cease this defence altogether", UnifiedMessage.messageType.SHADOW_DRIVEN_BACK);
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double u = base.getUtility(ua, msgs);

            double enshadowment = (getMenace() * -ua.person.shadow);
            u = enshadowment;
            if (msgs != null) msgs.Add(new ReasonMsg("Enshadowment", enshadowment));

            return u;
        }

		public override int[] buildPositiveTags()
		{
			return new int[] { };
		}

		public override int[] buildNegativeTags()
		{
            return new int[] { Tags.COMBAT, Tags.SHADOW };
		}
		#endregion
	}
}
