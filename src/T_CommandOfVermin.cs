/*
 * On turns that divide evenly by the configured period, this trait puts one new vermin minion into
 * the first empty minion slot of the person's agent unit. Nothing happens if the unit is not an
 * agent or every slot is full.
 */
namespace Assets.Code {
    public class T_CommandOfVermin:Trait {
        public T_CommandOfVermin() {

        }

        public override string getName() {
            return "Command of Vermin";
        }

        public override string getDesc() {

            return "Once every " + World.staticMap.param.trait_commandOfVerminPeriod.ToString() + " turns, an empty minion slot is automatically filled with a 'vermin' minion, with 1 HP and 1 Attack";
        }

        public override int getMaxLevel() {
            return 1;
        }
        public override int[] getTags() {
            return new int[] { };
        }

        public override void turnTick(Person p) {
            base.turnTick(p);
            // With a period of 5 this fires on turns 5, 10, 15 and so on, and also on turn 0,
            // since 0 modulo any period is 0.
            if(p.map.turn % p.map.param.trait_commandOfVerminPeriod == 0) {
                if(p.unit is UA) {
                    UA ua = p.unit as UA;
                    for(int i = 0; i < ua.minions.Length; i++) {
                        if(ua.minions[i] == null) {
                            ua.minions[i] = new M_Vermin(ua.map);
                            // Returning after the first empty slot adds at most one vermin per
                            // qualifying turn.
                            return;
                        }
                    }
                }
            }
        }
    }
}
