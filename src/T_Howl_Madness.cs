/*
 * A timed trait: onAcquire sets turnsLeft to the harvest howl duration. Each turn while turnsLeft
 * is positive, it drains every non-commandable agent in the unit's location that still has sanity,
 * level or XP and lacks the Chosen One trait. Each such agent loses the configured XP and 1
 * sanity, while the holder gains half of that XP. A turn is used up, and menace added, only on
 * turns where at least one agent was drained, so the remaining turns wait until a victim is
 * present.
 */
namespace Assets.Code {
    public class T_Howl_Madness:Trait {
        public int turnsLeft = 0;

        public T_Howl_Madness() {

        }

        public override void onAcquire(Person person) {
            base.onAcquire(person);
            turnsLeft = person.map.param.ch_harvestHowlDur;
        }

        public override string getName() {
            return "Howl: Madness (" + turnsLeft.ToString() + ")";
        }

        public override string getDesc() {

            return "If this trait has turns remaining (currently " + turnsLeft + ") following use of the <b>harvest</b> ability, and is in a location with at least one non-Chosen-One hero, heroes lose 1 point of sanity and " + World.staticMap.param.trait_howlMadnessXPLoss + " XP and this unit will gain " + World.staticMap.param.trait_howlMadnessMenace + " <b>menace</b> per turn. The Harvester gains half the XP drained";
        }

        public override int getMaxLevel() {
            return 1;
        }

        public override void turnTick(Person p) {
            base.turnTick(p);
            if(turnsLeft > 0) {
                if(p.unit != null) {
                    bool any = false;
                    foreach (Unit u in p.unit.location.units) {
                        // The sanity, level or XP test skips agents that have nothing left to
                        // lose.
                        if(u is UA && u.isCommandable() == false && (u.person.sanity > 0 || u.person.level > 0 || u.person.XP > 0)) {
                            bool chosen = false;
                            foreach (Trait t in u.person.traits) {
                                if(t is T_ChosenOne) {
                                    chosen = true;
                                    break;
                                }
                            }
                            if(!chosen) {
                                u.person.loseXP(p.map.param.trait_howlMadnessXPLoss);
                                // The holder gets half of the configured loss, not of what the
                                // victim actually had. A configured loss of 10 gives 5 even if the
                                // victim held less XP.
                                assignedTo.receiveXP(p.map.param.trait_howlMadnessXPLoss / 2);
                                u.person.sanity--;
                                // The clamp keeps sanity at 0 when an agent with no sanity still
                                // qualified through its level or XP.
                                if(u.person.sanity < 0) u.person.sanity = 0;
                                any = true;
                            }
                        }
                    }
                    // One turn is spent and one menace gain applied per tick, however many agents
                    // were drained.
                    if(any) {
                        turnsLeft--;
                        assignedTo.unit.addMenace(assignedTo.map.param.trait_howlMadnessMenace);
                    }
                }
            }
        }

        public override int[] getTags() {
            return new int[] { };
        }
    }
}
