using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Bandits at a location. They have no effect of their own: they hold the quest heroes take to
    /// drive them out, and the challenges agents use to arm them or to be rid of them.
    /// </summary>
    public class Pr_Bandity : Property
    {
        public List<Challenge> challenges = new List<Challenge>();

        public Pr_Bandity(Location location) : base(location)
        {
            challenges.Add(new Ch_CombatBanditry(location));
            challenges.Add(new Ch_ArmBandits(location));
            challenges.Add(new Ch_SlaughterBandits(location));
        }

        public override string getName()
        {
            return "Banditry";
        }

        public override string getDesc()
        {
            return "Bandits have taken to the roads around this location. Heroes will seek to drive them out, a quest which becomes deadly if the bandits are armed.";
        }

        public override bool canTriggerCrisis()
        {
            return false;
        }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.banditry;
        }
    }
}
