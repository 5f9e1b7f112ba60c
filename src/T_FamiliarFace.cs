/*
 * This trait lowers a human settlement's security by a configured amount when the settlement's
 * location index equals the unit's home location. Everywhere else it returns no change.
 */
namespace Assets.Code {
    public class T_FamiliarFace:Trait {
        public T_FamiliarFace() {

        }

        public override string getName() {
            return "Familiar Face";
        }

        public override string getDesc() {

            return "While in this unit's home location, that location loses " + World.staticMap.param.trait_familiarFaceSecDecrease.ToString() + " <b>security</b>";
        }

        public override int getMaxLevel() {
            return 1;
        }

        public override int getSecurityChange(Unit u, SettlementHuman settlementHuman) {
            // homeLocation is compared against the location index. The parameter is negated, so a
            // setting of 2 yields a security change of -2.
            if(settlementHuman.location.index == u.homeLocation) return -World.staticMap.param.trait_familiarFaceSecDecrease;
            return 0;
        }

        public override int[] getTags() {
            return new int[] { };
        }


    }
}
