/*
 * This trait's death hook runs fully only once. The first time the holder dies, it picks the first
 * location whose settlement is a Tomb of Gods and adds a return-from-death property there, charged
 * to 100 and bound to the unit. It then clears every attack-unit task aimed at that unit and sets
 * used, so later deaths do nothing.
 */
namespace Assets.Code {
    public class T_Iastur_FavouriteToy:Trait {
        public bool used = false;
        public T_Iastur_FavouriteToy() {

        }

        public override string getName() {
            if(used) return "Favourite Toy (USED)";
            return "Favourite Toy";
        }

        public override string getDesc() {

            return "Once per game, if The Supplicant dies, they are return to the Elder Tomb with their menace and profile reset to their minimums";
        }

        public override int getMaxLevel() {
            return 1;
        }

        public override void onDeath(Unit unit, Person killer) {
            if(used) return;
            // Location 0 is the fallback destination when no Tomb of Gods settlement exists on the
            // map.
            Location loc = unit.map.locations[0];
            foreach(Location ll in unit.map.locations) {
                if(ll.settlement is Set_TombOfGods) {
                    loc = ll;
                    break;
                }
            }
            Pr_ReturnFromDeath prop = new Pr_ReturnFromDeath(loc, unit);
            prop.charge = 100;
            loc.properties.Add(prop);
            // Any unit whose attack task targets the dying unit has its task cleared.
            foreach(Unit ll in unit.map.units) {
                if(ll.task is Task_AttackUnit && (ll.task as Task_AttackUnit).target == unit) {
                    ll.task = null;
                }
            }
            // Once used is set, getName shows "(USED)" and the early return above skips all later
            // deaths.
            used = true;
        }

        public override int[] getTags() {
            return new int[] { };
        }
    }
}
