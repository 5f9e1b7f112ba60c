/*
 * A timed trait: onAcquire sets turnsLeft to the harvest howl duration. Each turn while turnsLeft
 * is positive, it affects every non-commandable agent in the unit's location that still has room
 * for shadow, XP or level and lacks the Chosen One trait. Each such agent loses the configured XP
 * and gains configured shadow capped at 1, while the holder gains half of that XP. A turn is
 * spent, and menace added, only on turns where at least one agent was hit, so the remaining turns
 * wait for a victim.
 */
using UnityEngine;

namespace Assets.Code {
    public class T_Howl_Sin:Trait
    {
        public int turnsLeft = 0;

        public T_Howl_Sin() {

        }

        public override void onAcquire(Person person) {
            base.onAcquire(person);
            turnsLeft = person.map.param.ch_harvestHowlDur;
        }

        public override string getName() {
            return "Howl: Sin (" + turnsLeft.ToString() + ")";
        }

        public override string getDesc() {

            return "If this trait has turns remaining (currently " + turnsLeft + ") following use of the <b>harvest</b> ability, and is in a location with at least one non-Chosen-One hero, heroes gain " + (int)(World.staticMap.param.trait_howlSinShadow * 100) + "% shadow, lose " + World.staticMap.param.trait_howlSinXPLoss + "XP and this unit will gain " + World.staticMap.param.trait_howlSinMenace + " <b>menace</b> per turn. The Harvester gains half the XP drained";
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
                        // An agent is skipped only when it is fully shadowed and has no XP and no
                        // level, since nothing remains to add or drain.
                        if(u is UA && u.isCommandable() == false && (u.person.shadow < 1 || u.person.XP > 0 || u.person.level > 0)) {
                            bool chosen = false;
                            foreach (Trait t in u.person.traits) {
                                if(t is T_ChosenOne) {
                                    chosen = true;
                                    break;
                                }
                            }
                            if(!chosen) {
                                u.person.loseXP(p.map.param.trait_howlSinXPLoss);
                                // The holder gets half of the configured loss whatever the victim
                                // actually held, so a setting of 10 gives 5.
                                assignedTo.receiveXP(p.map.param.trait_howlSinXPLoss / 2);
                                u.person.shadow += u.map.param.trait_howlSinShadow;
                                // Shadow is capped at 1. For example, 0.9 plus a configured 0.25
                                // gives 1.15, which is cut back to 1.
                                if(u.person.shadow > 1) u.person.shadow = 1;
                                any = true;
                            }
                        }
                    }
                    // Only one turn and one menace gain are charged per tick, however many agents
                    // were affected.
                    if(any) {
                        turnsLeft--;
                        assignedTo.unit.addMenace(assignedTo.map.param.trait_howlSinMenace);
                    }
                }
            }
        }

        public override int[] getTags() {
            return new int[] { };
        }
    }
}
