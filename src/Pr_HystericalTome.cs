/*
 * Marks a copy of the Hysterical Tome at a location. Each turn it adds madness to the location
 * when a human settlement is there, and it offers one challenge to dispel it. Its own charge is
 * never changed by turnTick, and it never counts as a crisis.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Code
{
    public class Pr_HystericalTome : Property
    {
        public Challenge challenge;

        public List<Challenge> challenges = new List<Challenge>();
        public List<Action> actions = new List<Action>();


        public Pr_HystericalTome(Location loc)
            : base(loc)
        {
            challenge = new Ch_DispelHystericalTome(loc);
            challenges.Add(challenge);


        }

        public override string getName()
        {
            return "Hysterical Tome";
        }

        public override void turnTick()
        {
            // Madness spreads only at human settlements. At empty or non-human locations the tome
            // does nothing per turn.
            if (location.settlement is SettlementHuman)
            {
                Property.addToProperty("Hysterical Tome", Property.standardProperties.MADNESS, map.param.item_laughingKingTomeMadnessToLocation, location);

            }
        }
        public override bool hasHexView()
        {
            return true;
        }

        public override Sprite hexViewSprite()
        {
            return map.world.iconStore.fadedTomeUpsideDown;
        }

        public override bool canTriggerCrisis()
        {
            return false;
        }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override List<Action> getActions()
        {
            return actions;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.i_laughingTomeUpsideDown;
        }

        public override Property.standardProperties getPropType()
        {
            return global::Assets.Code.Property.standardProperties.OTHER;
        }

        public override string getDesc()
        {
            return "A copy of the Hysterical Tome is here, infecting the lands nearby with Madness.";
        }
    }

}
