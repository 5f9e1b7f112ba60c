/*
 * Each turn the person's unit is in a human settlement, this trait adds 1 madness to that
 * location, with no cap or duration of its own.
 */
namespace Assets.Code {
    public class T_Iastur_MaddeningTongues:Trait
    {

        public T_Iastur_MaddeningTongues() {

        }

        public override string getName() {
            return "Maddening Tongues";
        }

        public override string getDesc() {
            return "When in a human settlement, increase <b>madness</b> by 1 per turn";
        }

        public override int getMaxLevel() {
            return 1;
        }

        public override void turnTick(Person p) {
            base.turnTick(p);
            // No existing madness is required, so this can raise madness from zero.
            if(p.unit != null && p.unit.location.settlement is SettlementHuman) {
                Property.addToProperty("Trait: Maddening Tongues", Property.standardProperties.MADNESS, 1, p.unit.location);
            }
        }

        public override int[] getTags() {
            return new int[] { };
        }
    }
}
