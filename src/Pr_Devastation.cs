/*
 * Models lasting damage from violence at a location. It fades by 0.5 each turn outside the
 * tutorial and turns any settlement that is not already ruins into ruins once charge reaches 300.
 * While it lasts it lowers prosperity in proportion to charge and cuts food output, with a floor
 * on the food cut.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class Pr_Devastation : Property
    {

        public Challenge challenge;
        public List<Challenge> challenges = new List<Challenge>();
        public List<Action> actions = new List<Action>();

        public Pr_Devastation(Location loc)
            : base(loc)
        {
        }

        public override string getName()
        {
            return "Devastation";
        }

        public override void turnTick()
        {
            // In the tutorial neither the decay nor the ruin check runs.
            if (map.tutorial) return;
            influences.Add(new ReasonMsg("Slow Healing", -0.5));
            if (charge >= 300)
            {
                // The Set_CityRuins check stops a settlement that is already ruins from being
                // ruined again each turn while charge stays at 300 or more.
                if (location.settlement != null && !(location.settlement is Set_CityRuins))
                {
                    location.settlement.fallIntoRuin("Devastation reached maximum", null);
                }
            }
        }

        public override string getDesc()
        {
            return "War, combat or other violence has befallen this location. Its prosperity is impacted while this modifier lasts.";
        }


        public override string getCrisis()
        {
            return "If this modifier hits 300% the settlement will be entirely destroyed.";
        }

        public override bool canTriggerCrisis()
        {
            return true;
        }

        public override double getProsperityInfluence()
        {
            // Example: charge 200 gives a prosperity influence of -1.
            return -(charge/200);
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
            return world.iconStore.raid;
        }

        public override bool hasHexView()
        {
            return true;
        }

        public override Sprite hexViewSprite()
        {
            return map.world.iconStore.fadedRaiding;
        }

        public override double foodGenMult()
        {
            // Food output goes from 1 at zero charge down to a floor of 0.1. At charge 200 the raw
            // value of 0 is lifted to 0.1.
            return System.Math.Max(0.1, 1 - charge / 200);
        }

        public override Property.standardProperties getPropType()
        {
            return global::Assets.Code.Property.standardProperties.DEVASTATION;
        }
    }

}
