/*
 * Well of Shadows property: each turn it adds a -2 influence and pushes shadow into each
 * neighbouring human settlement whose shadow is below this location's, scaled by the shadow gap, a
 * gain parameter, the neighbour's ward level and a difficulty multiplier, and capped at this
 * location's own shadow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Pr_WellOfShadows : Property
    {
        public Challenge challenge;
        public List<Challenge> challenges = new List<Challenge>();
        public Pr_WellOfShadows(Location loc) : base(loc)
        {

        }

        public override string getName()
        {
            return "Well of Shadows";
        }

        public override void turnTick()
        {
            influences.Add(new ReasonMsg("Constant Decrease", -2));
            foreach (Location l in location.getNeighbours())
            {
                if (l.settlement != null)
                {
                    SettlementHuman v = l.settlement as SettlementHuman;
                    if (v != null)
                    {
                        // Settlements already at or above the well's shadow get nothing.
                        if (v.shadow < location.getShadow())
                        {
                            if (map.tutorial)
                            {
                                // Tutorial maps triple the gain. Example with no ward and
                                // multiplier 1: well shadow 0.8, neighbour 0.2, gain 0.1 gives 0.6
                                // * 0.1 = 0.06, or 0.18 in the tutorial.
                                v.shadow += 3 * Math.Max(location.getShadow() - l.getShadow(), 0) * map.param.ch_wellOfShadowGain * Math.Max(0, (1 - l.getStandardPropertyLevel(standardProperties.WARD) / 100))*map.difficultyMult_shrinkWithDifficulty;
                            }
                            else
                            {
                                // The ward factor falls to zero at ward level 100 or more,
                                // stopping the spread; Math.Max keeps both the gap and the ward
                                // factor from going negative.
                                v.shadow += Math.Max(location.getShadow() - l.getShadow(), 0) * map.param.ch_wellOfShadowGain * Math.Max(0, (1 - l.getStandardPropertyLevel(standardProperties.WARD) / 100))*map.difficultyMult_shrinkWithDifficulty;
                            }
                            // Caps the result so a neighbour never ends a tick above the well's
                            // shadow.
                            if (v.shadow > location.getShadow())
                                v.shadow = location.getShadow();
                        }
                    }
                }
            }
        }

        public override bool removedOnRuin()
        {
            // The property stays on the location when it is ruined.
            return false;
        }

        public override bool hasHexView()
        {
            return true;
        }

        public override Sprite hexViewSprite()
        {
            return map.world.iconStore.fadedWellOfShadows;
        }

        public override bool canTriggerCrisis()
        {
            return false;
        }

        public override string getDesc()
        {
            return "This location is spreading shadows at a far faster rate. It will spread shadow to any neighbouring human settlement with lower shadow at a rate of up to " + (100 * map.param.ch_wellOfShadowGain) + "% per turn (higher for locations with high shadow bordering low-shadow locations), with its speed reduced by any <b>ward</b> modifiers present at that location.";
        }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.wellOfShadows;
        }

        public override standardProperties getPropType()
        {
            return standardProperties.WELL_OF_SHADOWS;
        }
    }
}
