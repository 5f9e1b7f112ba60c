/*
 * Single-level trait that feeds on plague. Each turn it checks whether the holder's unit is in a
 * location with any plague whose settlement is human and has more than one population. If so, it
 * removes one population, adds 0.5 menace to the unit and adds 1 death to the location under the
 * reason "Trait: Mortician".
 */
namespace Assets.Code
{
    public class T_Mortician : Trait
    {
        public T_Mortician()
        {
        }

        public override string getName()
        {
            return "Mortician";
        }

        public override string getDesc()
        {
            return "When in a human settlement with <b>plague</b>, that settlement will lose 1 <b>population</b> per turn and this unit will gain 0.5 <b>menace</b> per turn, adds 1 <b>death</b> to the location. (Cannot by itself kill a settlement, but plague population losses might)";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);

            if (p.unit != null && p.unit.location.getStandardPropertyLevel(Property.standardProperties.PLAGUE) > 0.0)
            {
                SettlementHuman sh = p.unit.location.settlement as SettlementHuman;

                if (sh != null)
                {
                    // Stopping above 1 means this trait alone never takes a settlement to zero. At
                    // exactly 1, none of the three effects happen, so the menace and death gains
                    // stop as well.
                    if (sh.population > 1)
                    {
                        sh.population--;
                        p.unit.addMenace(0.5);
                        Property.addToProperty("Trait: Mortician", Property.standardProperties.DEATH, 1.0, p.unit.location);
                    }
                }
            }
        }

        public override int[] getTags()
        {
            return new int[0];
        }
    }
}
