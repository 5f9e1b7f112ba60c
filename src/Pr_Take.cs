namespace Assets.Code
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Stores an ongoing Take event
    /// Take ruins the economic prospects and trade of a location
    /// </summary>
    public class Pr_Take : Property
    {
        /// <summary>
        /// Associated challenge
        /// </summary>
        public Challenge challenge;

        /// <summary>
        /// A list of possible challenges
        /// </summary>
        public List<Challenge> challenges = new List<Challenge>();

        /// <summary>
        /// This create new instances in the savefile loader
        /// </summary>
        /// <param name="loc"></param>
        public Pr_Take(Location loc) : base(loc)
        {
        }

        /// <summary>
        /// Display name
        /// </summary>
        /// <returns></returns>
        public override string getName()
        {
            return "Take";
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
            return "Mammon's power has touched this place, ruining its economic prospects and devastating its trade";
        }

        /// <summary>
        /// Never triggers a special crisis
        /// </summary>
        /// <returns></returns>
        public override bool canTriggerCrisis()
        {
            return false;
        }

        /// <summary>
        /// Custom prosperity influence
        /// </summary>
        /// <returns></returns>
        public override double getProsperityInfluence()
        {
            // Drops with charge: at 150 it is -1.5. Nothing per turn changes the charge here.
            return -charge / 100.0;
        }

        /// <summary>
        /// Give it a background
        /// </summary>
        /// <returns></returns>
        public override bool hasHexView()
        {
            return true;
        }

        /// <summary>
        /// Fading icon
        /// </summary>
        /// <returns></returns>
        public override Sprite hexViewSprite()
        {
            return World.staticMap.world.iconStore.takeFaded;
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
            return world.iconStore.take;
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
