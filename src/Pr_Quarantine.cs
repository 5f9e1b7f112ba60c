namespace Assets.Code
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Slows the spread of plague from a location
    /// </summary>
    public class Pr_Quarantine : Property
    {
        /// <summary>
        /// Associated challenge
        /// </summary>
        public Challenge challenge;

        /// <summary>
        /// Empty
        /// </summary>
        public List<Challenge> challenges = new List<Challenge>();

        /// <summary>
        /// This create new instances in the savefile loader
        /// </summary>
        /// <param name="loc"></param>
        public Pr_Quarantine(Location loc) : base(loc)
        {
        }

        /// <summary>
        /// Display name
        /// </summary>
        /// <returns></returns>
        public override string getName()
        {
            return "Quarantine";
        }

        /// <summary>
        /// Trivial decay out
        /// </summary>
        public override void turnTick()
        {
            // With no other influence, a quarantine at 100 runs out after 100 turns. Pr_Plague
            // ignores it once its charge reaches 0.
            this.influences.Add(new ReasonMsg("Edict Expiring", -1.0));
        }

        /// <summary>
        /// No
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
            return "This modifier slows the rate at which plague spreads. It is created by sovereign national actions, and raises the level at which plague must be for it to spread to neighbouring locations, buying time for heroes to cure the disease.";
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
            return world.iconStore.quarantine;
        }

        /// <summary>
        /// Small prosperity reduction when quarantining
        /// </summary>
        /// <returns></returns>
        public override double getProsperityInfluence()
        {
            // A flat -0.1 to prosperity whatever the charge.
            return -0.1;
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
