/*
 * An escort unit tied to one agent. Each AI tick it re-issues a Task_EscortUA for that agent. It
 * disbands as soon as the agent is dead, or is neither on a Task_AttackUnitWithEscort nor engaging
 * or engaged.
 */
using UnityEngine;

namespace Assets.Code {
    public class UM_CavalryEscort : UM {

        public UA escortee;
        public UM_CavalryEscort(Location loc, SocialGroup sg,UA escortTarget) : base(loc, sg) {
			escortee = escortTarget;


        }



        public override void turnTickInner(Map map) {
            base.turnTickInner(map);
            // The same end condition appears in turnTickInner, turnTickAI and checkForDisband, so
            // any change to it must be made in all three.
            if (escortee.isDead || (!(escortee.task is Task_AttackUnitWithEscort) && escortee.engaging==null && escortee.engagedBy==null)) {
                this.disband(map, "Escort Complete");
            }

        }


        public override void turnTickAI() {
            base.turnTickAI();
            if (escortee.isDead || (!(escortee.task is Task_AttackUnitWithEscort) && escortee.engaging == null && escortee.engagedBy == null)) {
                this.disband(map, "Escort Complete");
            } else {
                task = new Task_EscortUA(escortee);
            }
        }


        public override bool checkForDisband(Map map) {
            if (escortee.isDead || (!(escortee.task is Task_AttackUnitWithEscort) && escortee.engaging == null && escortee.engagedBy == null)) {
                return true;
            }
            return false;
        }


        public override string getName() {
            return "Cavalry Escort";
        }

        public override Sprite getPortraitForeground() {
            return map.world.textureStore.unit_cav;
        }
    }
}
