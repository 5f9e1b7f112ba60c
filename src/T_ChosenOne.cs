/*
 * Until the overmind reports end of game, this trait clears the person's shadow every turn and
 * pins awareness at 1.0 once burn-in is complete and the turn is past 10. It also resets any
 * positive unit menace to zero and posts a message when it does. It blocks death from age and
 * gives flat defence and attack bonuses, plus a command bonus that scales with level up to the
 * maximum of 5.
 */
using UnityEngine;

namespace Assets.Code {
    public class T_ChosenOne:Trait {

        public int lastUlt = -1024;
        public int lastAttemptedUlt = -1024;

        public T_ChosenOne() {
            
        }
        override public void turnTick(Person p) {
            base.turnTick(p);

            if(p.map.overmind.endOfGameAchieved) {
                //do nothing
            }
            else {
                p.shadow = 0;
                if(p.map.burnInComplete && p.map.turn > 10) {
                    p.awareness = 1.0;
                }
                // The message is raised only when menace was above zero, so it does not repeat on
                // turns where menace already sits at zero.
                if(p.unit != null && p.unit.menace > 0) {
                    p.map.addUnifiedMessage(p.unit, null, "Chosen One Menace", "The menace of the Chosen One has been returned to zero. The Chosen One cannot gain menace", UnifiedMessage.messageType.CHOSEN_ONE_MENACE, false);
                    p.unit.setMenace(0, true);
                }
            }
        }

        override public string getName() {

            return "Chosen One";
        }

        override public string getDesc() {
            return "Progresses the hero along the prophecy towards banishing the Evil";
        }

        public override bool preventDeathFromAge() {
            return true;
        }

        public override int getMaxLevel() {
            return 5;
        }

        override public int getCommandChange() {
            // Command grows by 2 per level: level 1 gives 4 and level 5 gives 12.
            return 2 + level * 2;
        }
        override public int getDefenceChange() {
            return 2;
        }
        override public int getAttackChange() {
            return 1;
        }

        public override int[] getTags() {
            return new int[] { };
        }
    }
}
