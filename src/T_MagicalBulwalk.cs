/*
 * Each turn, if the holder's unit is performing a channelled challenge, raises arcane fortress at
 * the unit's location by 5 while the fortress level is below 50.
 */
using System.Linq;

namespace Assets.Code
{
    public class T_MagicalBulwalk : Trait
    {
        public T_MagicalBulwalk()
        {
        }

        public override string getName()
        {
            return "Magical Bulwark";
        }

        public override string getDesc()
        {
            return "While this unit is channelling, arcane fortress increases by 5% each turn if below 50%, even from 0%";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);
            // The null-conditional chain yields false when there is no unit or the task is not a
            // Task_PerformChallenge.
            if ((p.unit?.task as Task_PerformChallenge)?.challenge.isChannelled() ?? false)
            {
                // The limit is tested before the add, so a level of 49 rises to 54. A level of 50
                // or more is left unchanged.
                if (p.unit.location.getStandardPropertyLevel(Property.standardProperties.ARCANE_FORTRESS) < 50)
                {
                    Property.addToProperty("Magical Bulwark", Property.standardProperties.ARCANE_FORTRESS, 5, p.unit.location);
                }
            }
        }

        public override int[] getTags()
        {
            return new int[] { };
        }
    }
}
