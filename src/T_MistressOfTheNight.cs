/*
 * Single-level trait giving +1 attack and +1 defence while the holder's unit stands in a location
 * whose shadow is strictly above 0.5. Both modifiers are recomputed from the current location on
 * each query, so the bonus follows the unit as it moves.
 */
namespace Assets.Code
{
    public class T_MistressOfTheNight : Trait
    {
        public T_MistressOfTheNight()
        {
        }

        public override string getName()
        {
            return "Mistress of the Night";
        }

        public override string getDesc()
        {
            return "If in a location with <b>shadow</b> above 50%, gain 1 <b>attack</b> and 1 <b>defence</b>";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override int getDefenceChange()
        {
            // Shadow of exactly 0.5 gives no bonus. assignedTo must have a unit here, because it
            // is dereferenced without a null check.
            if (assignedTo.unit.location.getShadow() > 0.5)
            {
                return 1;
            }
            return 0;
        }

        public override int getAttackChange()
        {
            if (assignedTo.unit.location.getShadow() > 0.5)
            {
                return 1;
            }
            return 0;
        }

        public override int[] getTags()
        {
            return new int[0];
        }
    }
}
