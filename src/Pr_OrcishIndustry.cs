namespace Assets.Code
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Orcish industry, drifting back towards its default level
    /// </summary>
    public class Pr_OrcishIndustry : Property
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
        public Pr_OrcishIndustry(Location loc) : base(loc)
        {
        }

        /// <summary>
        /// Display name
        /// </summary>
        /// <returns></returns>
        public override string getName()
        {
            return "Orcish Industry";
        }

        /// <summary>
        /// Drifts towards the default level
        /// </summary>
        public override void turnTick()
        {
            // The Kroc bonus of +10 runs only while charge is under 200, on top of the drift
            // below.
            if (World.krorc)
            {
                if (this.charge < 200.0)
                {
                    this.influences.Add(new ReasonMsg("Kroc", 10.0));
                }
            }

            // The band from 49 to 51 has no drift, which stops the charge swinging back and forth
            // around 50 each turn.
            if (this.charge < 49.0)
            {
                this.influences.Add(new ReasonMsg("Increasing to default", 1.0));
            }

            // Above 51 the charge loses 1 per turn; with Kroc active below 200 that leaves a net
            // +9.
            if (this.charge > 51.0)
            {
                this.influences.Add(new ReasonMsg("Decreasing to default", -1.0));
            }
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
            return "Industry is how the orcish horde supplies its army. The army's strength is proportional to the sum total of all orcish industry in its home location and adjacent ones. It will normally hover around 50%, but can be boosted by your agents.";
        }

        /// <summary>
        /// No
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
            return world.iconStore.orcishIndustry;
        }

        /// <summary>
        /// Get this type
        /// </summary>
        /// <returns></returns>
        public override standardProperties getPropType()
        {
            return standardProperties.ORCISH_INDUSTRY;
        }
    }
}
