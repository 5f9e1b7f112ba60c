namespace Assets.Code
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// A raided port, with reduced prosperity, food and security
    /// </summary>
    public class Pr_RaidedPort : Property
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
        public Pr_RaidedPort(Location loc) : base(loc)
        {
        }

        /// <summary>
        /// Display name
        /// </summary>
        /// <returns></returns>
        public override string getName()
        {
            return "Raided Port";
        }

        /// <summary>
        /// Automatically decays and can be manipulated
        /// </summary>
        public override void turnTick()
        {
            // Repair lowers it by 2 per turn. The prosperity, security and food penalties are flat
            // parameters that stay the same at any charge.
            this.influences.Add(new ReasonMsg("Repairs", -2.0));
        }

        /// <summary>
        /// Description text
        /// </summary>
        /// <returns></returns>
        public override string getDesc()
        {
            return "This port has been raided, reducing its prosperity, food and security";
        }

        /// <summary>
        /// Do not use manual special crisis things
        /// </summary>
        /// <returns></returns>
        public override bool canTriggerCrisis()
        {
            return false;
        }

        /// <summary>
        /// Custom
        /// </summary>
        /// <returns></returns>
        public override double getProsperityInfluence()
        {
            // The value comes from map parameters and does not depend on charge.
            return map.param.prop_raidedPortProsperity;
        }

        /// <summary>
        /// Custom
        /// </summary>
        /// <returns></returns>
        public override int getSecurityChange(SettlementHuman hum)
        {
            return map.param.prop_raidedPortSecurity;
        }

        /// <summary>
        /// Custom food gen mult
        /// </summary>
        /// <returns></returns>
        public override double foodGenMult()
        {
            return map.param.prop_raidedPortFood;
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
            return world.iconStore.raidPort;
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
