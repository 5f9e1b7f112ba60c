/*
 * Each time might or defence is queried, this trait scans the assigned person's items. It returns
 * the configured gain if any item is a Laughing Tome and 0 otherwise, so the bonus follows the
 * tome without any stored state.
 */
namespace Assets.Code {
    public class T_Iastur_ProtectorOfTome:Trait {
        public T_Iastur_ProtectorOfTome() {

        }

        public override string getName() {
            return "Protector of the Tome";
        }

        public override string getDesc() {

            return "Increases <b>might</b> and <b>defence</b> by " + World.staticMap.param.trait_defenderOfTomeGain + " while the Laughing Tome is carried";
        }

        public override int getMaxLevel() {
            return 1;
        }

        public override int getMightChange() {
            // The loop returns at the first tome found, so carrying two tomes does not double the
            // bonus.
            foreach (Item l in assignedTo.items) {
                if (l is I_LaughingTome) {
                    return assignedTo.map.param.trait_defenderOfTomeGain;
                }
            }
            return 0;
        }
        public override int getDefenceChange() {
            foreach (Item l in assignedTo.items) {
                if (l is I_LaughingTome) {
                    return assignedTo.map.param.trait_defenderOfTomeGain;
                }
            }
            return 0;
        }

        public override int[] getTags() {
            return new int[] { };
        }
    }
}
