/*
 * While the person's unit is at a location that already has plague and holds a human settlement,
 * this trait acts each turn. It raises plague there by 1, lowers plague immunity by 1 and adds 0.5
 * menace to the unit.
 */
namespace Assets.Code {
    public class T_Epidemiologist:Trait {
        public T_Epidemiologist() {

        }

        public override string getName() {
            return "Epidemiologist";
        }

        public override string getDesc() {

            return "When in a human settlement with <b>plague</b>, that settlement will gain 1 <b>plague</b> per turn and lose 1 <b>plague immunity</b> and this unit will gain 0.5 <b>menace</b> per turn";
        }

        public override int getMaxLevel() {
            return 1;
        }

        public override void turnTick(Person p) {
            base.turnTick(p);
            // Plague must already be above zero, so this trait only worsens an existing outbreak
            // and never starts one.
            if(p.unit != null && p.unit.location.getStandardPropertyLevel(Property.standardProperties.PLAGUE) > 0 && p.unit.location.settlement is SettlementHuman) {

                Property.addToProperty("Trait: Epidemiologist", Property.standardProperties.PLAGUE, 1, p.unit.location);
                Property.addToProperty("Trait: Epidemiologist", Property.standardProperties.PLAGUE_IMMUNITY, -1, p.unit.location);
                // Menace builds at 0.5 per qualifying turn, so ten turns in a plagued settlement
                // add 5.
                p.unit.addMenace(0.5);
            }
        }

        public override int[] getTags() {
            return new int[] { };
        }
    }
}
