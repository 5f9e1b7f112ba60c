/*
 * Ward property on a location: each turn it adds a fixed negative influence, and it reports itself
 * as the WARD standard property, whose level the Well of Shadows reads to scale down shadow spread
 * into that location.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Pr_Ward : Property
    {
        public Challenge challenge;
        /// <summary>
        /// Starts empty and the constructor adds nothing, so getChallenges returns an empty list.
        /// </summary>
        public List<Challenge> challenges = new List<Challenge>();
        public Pr_Ward(Location loc) : base(loc)
        {

        }

        public override string getName()
        {
            return "Ward";
        }

        public override void turnTick()
        {
            // Adds an entry of -2 labelled Constant Decrease to influences on every tick.
            influences.Add(new ReasonMsg("Constant Decrease", -2));
        }

        public override bool canTriggerCrisis()
        {
            return false;
        }

        public override string getDesc()
        {
            return ("Wards protect against the spread of <b>shadow</b>, including Shadow spread by Well of Shadows. At 100% the location will no longer receive any shadow from neighbouring enshadowed locations.");
        }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.driveBackShadow;
        }

        public override bool hasHexView()
        {
            // Shown on the hex view, using the faded ward sprite.
            return true;
        }

        public override Sprite hexViewSprite()
        {
            return map.world.iconStore.wardFaded;
        }

        public override standardProperties getPropType()
        {
            return standardProperties.WARD;
        }
    }
}
