/*
 * Each turn, this trait checks whether the person's unit stands in a human settlement whose
 * society is a Dark Empire and whose shadow is exactly 1. If so, it marks every subsettlement
 * there that can be infiltrated as infiltrated.
 */
namespace Assets.Code {
    public class T_DarkAristocracy:Trait {
        public T_DarkAristocracy() {

        }

        public override string getName() {
            return "Dark Aristocracy";
        }

        public override string getDesc() {
            return "While in the Dark Empire in a settlement with 100% shadow, the settlement becomes fully infiltrated";
        }

        public override int getMaxLevel() {
            return 1;
        }

        public override void turnTick(Person p) {
            base.turnTick(p);
            // Each is-check comes before its matching as-cast, so the casts cannot yield null.
            // Shadow is compared with == 1, so a value just below 1 does not qualify.
            if(p.unit != null && p.unit.location.settlement is SettlementHuman && p.unit.location.soc is Society && (p.unit.location.soc as Society).isDarkEmpire && (p.unit.location.settlement as SettlementHuman).shadow ==1) {
                SettlementHuman sh = p.unit.location.settlement as SettlementHuman;
                foreach (Subsettlement ss in sh.subs) {
                    if (ss.canBeInfiltrated()) {
                        ss.infiltrated = true;
                    }
                }
            }
        }

        public override int[] getTags() {
            return new int[] { };
        }
    }
}
