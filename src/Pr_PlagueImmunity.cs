namespace Assets.Code
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Counter-acts plague in a location
    /// </summary>
    public class Pr_PlagueImmunity : Property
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
        public Pr_PlagueImmunity(Location loc) : base(loc)
        {
        }

        /// <summary>
        /// Display name
        /// </summary>
        /// <returns></returns>
        public override string getName()
        {
            return "Plague Immunity";
        }

        /// <summary>
        /// Automatically decays and can be manipulated
        /// </summary>
        public override void turnTick()
        {
            // Without exposure, which adds 3 from the plague, immunity falls by 2 per turn.
            this.influences.Add(new ReasonMsg("Constant Decrease", -2.0));
            // Whole steps of 50 only: charge 149 takes 2 off plague per turn and charge 49 takes
            // nothing.
            int plagueReduction = (int)(this.charge / 50.0);
            Property.addToProperty(
                "Immunity",
                standardProperties.PLAGUE,
                -(double)plagueReduction,
                this.location);
        }

        /// <summary>
        /// Description text
        /// </summary>
        /// <returns></returns>
        public override string getDesc()
        {
            return "This modifier is created by and counter-acts plague. For every 50% of level this modifier achieves, the plague will lose 1% of its level every turn. Immunity is lost over time if the location isn't exposed to plague.";
        }

        /// <summary>
        /// Never trigger the crisis this way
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
            return world.iconStore.plagueImmunity;
        }

        /// <summary>
        /// Get this type
        /// </summary>
        /// <returns></returns>
        public override standardProperties getPropType()
        {
            return standardProperties.PLAGUE_IMMUNITY;
        }
    }
}
