namespace Assets.Code
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// A challenge for the heroes to purge a threat, as of yet undetected
    /// </summary>
    public class Pr_TauntingLure : Property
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
        /// Strength of the lure
        /// </summary>
        public int str = 0;

        /// <summary>
        /// This create new instances in the savefile loader
        /// </summary>
        /// <param name="loc"></param>
        public Pr_TauntingLure(Location loc) : base(loc)
        {
            // The purge challenge gets this lure so it can refer back to it.
            challenge = new Ch_PurgeTauntingLure(loc, this);
            challenges.Add(challenge);
        }

        /// <summary>
        /// Display name
        /// </summary>
        /// <returns></returns>
        public override string getName()
        {
            return "Taunting Lure";
        }

        /// <summary>
        /// Main AI loop for this property
        /// </summary>
        public override void turnTick()
        {
            this.influences.Add(new ReasonMsg("Disappearing", -1.0));
            // Strength rises by 1 each turn while charge falls by 1.
            str++;
        }

        /// <summary>
        /// No crisis
        /// </summary>
        /// <returns></returns>
        public override bool canTriggerCrisis()
        {
            return false;
        }

        /// <summary>
        /// Stays on ruin
        /// </summary>
        /// <returns></returns>
        public override bool removedOnRuin()
        {
            // Stays on the map when its location falls into ruin.
            return false;
        }

        /// <summary>
        /// Description text
        /// </summary>
        /// <returns></returns>
        public override string getDesc()
        {
            return "Does nothing by itself, but the heroes believe it to be a threat, and will move to purge it, wasting their time and efforts. A hero who does so will drop a personal item, which you can use against them in blood magic rituals. Lure's influence over heroes grows over time.";
        }

        /// <summary>
        /// Nothing
        /// </summary>
        /// <returns></returns>
        public override double getProsperityInfluence()
        {
            return 0.0;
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
            return world.iconStore.tauntingLure;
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
