/*
 * Grants +4 defence while the holder's unit is at a location whose shadow is at least 0.5.
 * Otherwise it grants nothing.
 */
namespace Assets.Code
{
    public class T_VampiricCurse : Trait
    {
        public T_VampiricCurse()
        {
        }

        public override string getName()
        {
            return "Vampiric Curse";
        }

        public override string getDesc()
        {
            return "Gain 4 bonus defence while in location with shadow > 50%";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override int getDefenceChange()
        {
            // assignedTo is the holder. A holder without a unit gets no bonus.
            if (this.assignedTo.unit == null)
            {
                return 0;
            }
            // The comparison is inclusive, so a shadow of exactly 0.5 grants the bonus. At 0.49
            // the result is 0.
            if(this.assignedTo.unit.location.getShadow() >= 0.5)
            {
                return 4;
            }
            return 0;
        }

        public override int[] getTags()
        {
            return new int[] { };
        }
    }
}
