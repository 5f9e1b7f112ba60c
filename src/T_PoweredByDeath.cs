/*
 * Single-level trait giving attack that scales with the death property at the holder's location.
 * The value is recomputed on each query.
 */
using System;

namespace Assets.Code
{
    public class T_PoweredByDeath : Trait
    {
        public T_PoweredByDeath()
        {
        }

        public override string getName()
        {
            return "Powered by Death";
        }

        public override string getDesc()
        {
            return "Gain 1 Attack per " + World.staticMap.param.trait_poweredByDeathIncrements.ToString() + "% charge of the <b>death</b> modifier in the location this unit is in during combat, rounded up";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override int getAttackChange()
        {
            double d = assignedTo.unit.location.getStandardPropertyLevel(Property.standardProperties.DEATH);

            // Rounded up: with increments of 10, a death level of 25 gives ceil(2.5) = 3, any
            // level above 0 gives at least 1, and 0 gives 0.
            int inc = (int)Math.Ceiling(d / World.staticMap.param.trait_poweredByDeathIncrements);

            return inc;
        }

        public override int[] getTags()
        {
            return new int[0];
        }
    }
}
