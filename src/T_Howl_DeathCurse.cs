/*
 * This trait's death hook acts only when the dying unit has a person, there is a killer, and the
 * harvester death event is registered. It then pops that event with the killer and the dead person
 * as context and adds a Howling curse to the killer's house.
 */
using UnityEngine;

namespace Assets.Code {
    public class T_Howl_DeathCurse:Trait {
        public int turnsLeft = 0;
        public T_Howl_DeathCurse() {

        }

        public override string getName() {
            return "Death Curse";
        }

        public override string getDesc() {
            return "Any hero who kills this unit will suffer a curse on themselves and their family, capping their max sanity at 4";
        }

        public override int getMaxLevel() {
            return 1;
        }

        public override void onDeath(Unit unit, Person killer) {
            base.onDeath(unit, killer);
            string id = "anw.harvesterDeath";
            // All three conditions gate the curse as well as the event. An unregistered event ID,
            // a unit without a person or a missing killer skips everything.
            if(EventManager.events.ContainsKey(id) && unit.person != null && killer != null) {
                EventContext c = EventContext.withTwoPersons(unit.map, killer, unit.person);
                c.map.world.prefabStore.popEvent(EventManager.events[id].data, c, null, false);
                killer.house.curses.Add(new Curse_TheHowling());
            }
        }

        public override int[] getTags() {
            return new int[] { };
        }
    }
}
