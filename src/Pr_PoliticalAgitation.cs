namespace Assets.Code
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Stores a modifier for agitation against the ruler
    /// </summary>
    public class Pr_PoliticalAgitation : Property
    {
        /// <summary>
        /// Associated challenge
        /// </summary>
        public Challenge challenge;

        /// <summary>
        /// List of challenges
        /// </summary>
        public List<Challenge> challenges = new List<Challenge>();

        /// <summary>
        /// This create new instances in the savefile loader
        /// </summary>
        /// <param name="loc"></param>
        public Pr_PoliticalAgitation(Location loc) : base(loc)
        {
        }

        /// <summary>
        /// Display name
        /// </summary>
        /// <returns></returns>
        public override string getName()
        {
            return "Political Agitation";
        }

        /// <summary>
        /// Main AI loop for this property
        /// </summary>
        public override void turnTick()
        {
            // Influences
            this.influences.Add(new ReasonMsg("Expiring over Time", -1.0));
            // Both conditions must hold, the settlement taken over and the society controlled by
            // the ophanim, before the -25 applies.
            if (location.settlement is SettlementHuman && ((SettlementHuman)location.settlement).ophanimTakeOver
                && location.soc is Society && ((Society)location.soc).isOphanimControlled)
            {
                this.influences.Add(new ReasonMsg("Perfect Control", -25.0));
            }
        }

        /// <summary>
        /// No special crisis
        /// </summary>
        /// <returns></returns>
        public override bool canTriggerCrisis()
        {
            return false;
        }

        /// <summary>
        /// Description text
        /// </summary>
        /// <returns></returns>
        public override string getDesc()
        {
            return "This ruler (or a previous one) opposes the nation's sovereign ruler, and is taking actions to undermine the sovereign's rule. This modifier is creating and increasing a political instability modifier in the capital, which could lead to civil war.";
        }

        /// <summary>
        /// This returns the list of challenges
        /// </summary>
        /// <returns></returns>
        public override List<Challenge> getChallenges()
        {
            return this.challenges;
        }

        /// <summary>
        /// get the sprite
        /// </summary>
        /// <param name="world"></param>
        /// <returns></returns>
        public override Sprite getSprite(World world)
        {
            return world.iconStore.agitate;
        }

        /// <summary>
        /// Get this type
        /// </summary>
        /// <returns></returns>
        public override standardProperties getPropType()
        {
            return standardProperties.POLITICAL_AGITATION;
        }
    }
}
