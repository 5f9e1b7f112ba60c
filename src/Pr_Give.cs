/*
 * Raises prosperity in proportion to its charge. It has no per-turn behaviour, so charge changes
 * only through outside code, and the constructor adds no challenges. It shows a hex overlay and
 * never counts as a crisis.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Pr_Give : Property
    {
        public Challenge challenge;

        public List<Challenge> challenges = new List<Challenge>();


        public Pr_Give(Location loc)
            : base(loc)
        {
            
        }

        public override string getName()
        {
            return "Give";
        }

        public override void turnTick()
        {
        }


        public override string getDesc()
        {
            return "Mammon's power has touched this place, granting wealth and plenty";
        }

        // Does not show crisis for confused player
        public override bool canTriggerCrisis()
        {
            return false;
        }

        public override double getProsperityInfluence()
        {
            // Example: charge 100 adds 1 prosperity. charge 250 adds 2.5.
            return charge / 100;
        }

        public override bool hasHexView()
        {
            return true;
        }

        public override Sprite hexViewSprite()
        {
            // Reaches the icon store through World.staticMap rather than this property's own map
            // reference.
            return World.staticMap.world.iconStore.giveFaded;
        }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.give;
        }

        public override Property.standardProperties getPropType()
        {
            return global::Assets.Code.Property.standardProperties.OTHER;
        }
    }

}
