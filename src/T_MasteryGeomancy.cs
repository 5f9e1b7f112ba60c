/*
 * Trait for the geomancy school, with up to three levels and no stat changes or tags. Each turn a
 * commandable holder lifts the overmind's magicalArmsRace to this trait's level if the value is
 * lower.
 */
using System;

namespace Assets.Code
{
    public class T_MasteryGeomancy : Trait
    {
        public T_MasteryGeomancy()
        {
        }

        public override string getName()
        {
            return "Mastery of Geomancy (" + level.ToString() + ")";
        }

        public override string getDesc()
        {
            return "Unlocks ability to cast geomancy spells. Geomancy is the art of changing the climate of the world to suit the caster's desires. Requires you to find a geomantic locus, and the magics will draw from the locus' power.";
        }

        public override void turnTick(Person p)
        {
            if (p.unit != null && p.unit.isCommandable())
            {
                // For example, level 1 against a current value of 0 sets it to 1; a lower level
                // never reduces it.
                p.map.overmind.magicalArmsRace = Math.Max(level, p.map.overmind.magicalArmsRace);
            }
        }

        public override int getMaxLevel()
        {
            return 3;
        }

        public override int[] getTags()
        {
            return new int[0];
        }
    }
}
