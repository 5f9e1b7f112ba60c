/*
 * Two-phase timed trait. While not activated it waits, and on the first turnTick where the
 * holder's unit is performing a Ch_Rest challenge it activates. It then posts a message and
 * replaces the unit's task with Task_Disrupted. Once activated, the four stat getters each return
 * -1, and each tick counts turnsLeft down. At zero the trait removes itself and reports the end
 * for commandable units.
 */
using System.Collections.Generic;

namespace Assets.Code
{
    public class T_Poisoned : Trait
    {
        /// <summary>
        /// false means pending. turnsLeft does not decrease until activation, so the full duration
        /// starts from the rest.
        /// </summary>
        public bool activated = false;
        public int turnsLeft = 0;

        public T_Poisoned(int turns)
        {
            this.turnsLeft = turns;
        }

        public override string getName()
        {
            if (activated)
            {
                return "Poisoned (" + turnsLeft.ToString() + ")";
            }
            else
            {
                return "Will be poisoned";
            }
        }

        public override string getDesc()
        {
            if (activated)
            {
                return "Decreases every stat by 1 while the effect lasts. " + turnsLeft.ToString() + " turns remaining. Caused by an agent poisoning the hero.";
            }
            else
            {
                return "When the hero rests they will be poisoned, decreasing every stat by 1 for " + turnsLeft.ToString() + " turns";
            }
        }

        public override int getMaxLevel()
        {
            return 5;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);

            if (activated)
            {
                // The activation tick does not count: with 3 turns, the next three ticks bring the
                // counter to 0, and the third removes the trait.
                turnsLeft--;

                if (turnsLeft <= 0)
                {
                    p.traits.Remove(this);

                    if (p.unit != null && p.unit.isCommandable())
                    {
                        p.map.addUnifiedMessage(p, null, "Poison Ends", p.unit.getName() + " is no longer under the influence of the poison", UnifiedMessage.messageType.EFFECT_ENDS, false);
                    }
                }
            }
            else
            {
                // Activation requires the current task to be a Task_PerformChallenge whose
                // challenge is Ch_Rest. Any other task, or no unit, leaves the poison pending.
                if (p.unit != null && p.unit.task is Task_PerformChallenge && ((Task_PerformChallenge)p.unit.task).challenge is Ch_Rest)
                {
                    activated = true;
                    p.map.addMessage(p.unit.getName() + " has been poisoned while resting", 0.7, true, p.unit.location.hex);
                    // Replacing the task interrupts the rest for ch_poisonHeroDisruptDur.
                    p.unit.task = new Task_Disrupted(p.map.param.ch_poisonHeroDisruptDur);
                }
            }
        }

        public override int getCommandChange()
        {
            // A pending poison has no effect on any stat.
            if (!activated)
            {
                return 0;
            }
            return -1;
        }

        public override int getMightChange()
        {
            if (!activated)
            {
                return 0;
            }
            return -1;
        }

        public override int getIntrigueChange()
        {
            if (!activated)
            {
                return 0;
            }
            return -1;
        }

        public override int getLoreChange()
        {
            if (!activated)
            {
                return 0;
            }
            return -1;
        }

        public override int[] getTags()
        {
            return new int[0];
        }
    }
}
