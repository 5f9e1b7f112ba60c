namespace Assets.Code
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Vinerva's gift - permanent flag
    /// </summary>
    public class PR_Vinerva_GiftAccepted : Property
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
        public PR_Vinerva_GiftAccepted(Location loc) : base(loc)
        {
        }

        /// <summary>
        /// Display name
        /// </summary>
        /// <returns></returns>
        public override string getName()
        {
            return "Vinerva's Gift";
        }

        /// <summary>
        /// Main AI loop for this property
        /// </summary>
        public override void turnTick()
        {
        }

        /// <summary>
        /// Description text
        /// </summary>
        /// <returns></returns>
        public override string getDesc()
        {
            return "The ruler of this place (or a previous one) has taken one of the gifts offered by Vinerva, and cost themselves their soul";
        }

        /// <summary>
        /// This modifier is controlled by vinerva
        /// </summary>
        /// <returns></returns>
        public override bool canTriggerCrisis()
        {
            return false;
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
            return world.iconStore.giftAccepted;
        }

        /// <summary>
        /// Get this type
        /// </summary>
        /// <returns></returns>
        public override standardProperties getPropType()
        {
            return standardProperties.OTHER;
        }
    }
}
