namespace Assets.Code
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Political instability in a society, which can lead to civil war
    /// </summary>
    public class Pr_PoliticalInstability : Property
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
        public Pr_PoliticalInstability(Location loc) : base(loc)
        {
        }

        /// <summary>
        /// Display name
        /// </summary>
        /// <returns></returns>
        public override string getName()
        {
            return "Political Instability";
        }

        /// <summary>
        /// Main AI loop for this property
        /// </summary>
        public override void turnTick()
        {
            // Influences
            this.influences.Add(new ReasonMsg("Expiring over Time", -1.0));
            // Must be strictly over 300. The charge resets even when the location has no Society,
            // so no civil war happens in that case.
            if (this.charge > 300.0)
            {
                // Crisis
                Society society = this.location.soc as Society;
                // Resetting after the trigger stops a civil war from firing again every turn.
                society?.triggerCivilWar();
                this.charge = 0;
            }
        }

        /// <summary>
        /// Trigger special crisis
        /// </summary>
        /// <returns></returns>
        public override bool canTriggerCrisis()
        {
            return true;
        }

        /// <summary>
        /// Description text
        /// </summary>
        /// <returns></returns>
        public override string getDesc()
        {
            return "This modifier is caused by high-ranking rulers in this society causing the political agitation modifier via local actions. That modifier is created by actions taken by rulers who oppose the current sovereign, with a key cause being a difference in opinion regarding a given preference.";
        }

        /// <summary>
        /// Crisis text
        /// </summary>
        /// <returns></returns>
        public override string getCrisis()
        {
            return "If this modifier reaches 300% the society will fall into civil war, with discontented and outlying nobles taking their armies and turning against their former leader.";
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
            return world.iconStore.politicalInstability;
        }

        /// <summary>
        /// Get this type
        /// </summary>
        /// <returns></returns>
        public override standardProperties getPropType()
        {
            return standardProperties.POLITICAL_INSTABILITY;
        }
    }
}
