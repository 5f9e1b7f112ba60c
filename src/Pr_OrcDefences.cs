namespace Assets.Code
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Defences of the orc camps, decaying over time
    /// </summary>
    public class Pr_OrcDefences : Property
    {
        /// <summary>
        /// Challenge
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
        public Pr_OrcDefences(Location loc) : base(loc)
        {
        }

        /// <summary>
        /// Display name
        /// </summary>
        /// <returns></returns>
        public override string getName()
        {
            return "Orcish Defences";
        }

        /// <summary>
        /// Automatically decays and can be manipulated
        /// </summary>
        public override void turnTick()
        {
            // Falls by a fixed 2 per turn with nothing to offset it here, so defences fade unless
            // something outside keeps them up.
            this.influences.Add(new ReasonMsg("Lack of maintenance", -2.0));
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
            return "Crudely constructed, but adequate for the short term, orcish defences increase the defence of the orc camps.";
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
            return world.iconStore.orcDefences;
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
