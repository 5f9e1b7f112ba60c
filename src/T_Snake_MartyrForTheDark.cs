/*
 * Single-level trait that acts when its holder dies. If the dying unit's location holds a human
 * settlement, every subsettlement in it is marked infiltrated.
 */
namespace Assets.Code
{
    public class T_Snake_MartyrForTheDark : Trait
    {
        public T_Snake_MartyrForTheDark()
        {
        }

        public override string getName()
        {
            return "Martyr for the Dark";
        }

        public override string getDesc()
        {
            return "When killed in a human settlement, all points of interest become infiltrated";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void onDeath(Unit unit, Person killer)
        {
            base.onDeath(unit, killer);

            // Uses the location of the unit passed in; the killer argument is not consulted.
            SettlementHuman sh = unit.location.settlement as SettlementHuman;

            if (sh != null)
            {
                foreach (Subsettlement sub in sh.subs)
                {
                    sub.infiltrated = true;
                }
            }
        }

        public override int[] getTags()
        {
            return new int[0];
        }
    }
}
