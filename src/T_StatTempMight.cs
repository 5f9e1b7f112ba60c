/*
 * Modifies might by amount for a limited number of turns. Each turn tick decrements turnsLeft, and
 * at zero or below the trait drops itself from the person's traits. Command, intrigue and lore
 * stay untouched.
 */
using System.Collections.Generic;

namespace Assets.Code
{
    public class T_StatTempMight : Trait
    {
        public int turnsLeft = 0;
        public int amount = 0;

        public T_StatTempMight(int turns, int amount)
        {
            this.turnsLeft = turns;
            this.amount = amount;
        }

        public override string getName()
        {
            // The "+" prefix is added for zero and positive amounts. Negative amounts carry their
            // own minus sign from ToString.
            return "Temporary Might (" + (this.amount > -1 ? "+" : "") + this.amount.ToString() + " for " + this.turnsLeft.ToString() + ")";
        }

        public override string getDesc()
        {
            return "Alters might by " + (this.amount > -1 ? "+" : "") + this.amount.ToString() + " for another " + this.turnsLeft.ToString() + " turns";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);
            // Example: turns = 2 gives ticks leaving 1 and then 0, so the trait is removed on the
            // second tick. A starting value of 0 expires on the first tick.
            turnsLeft--;
            if (turnsLeft <= 0)
            {
                p.traits.Remove(this);
            }
        }

        public override int getCommandChange()
        {
            return 0;
        }

        public override int getMightChange()
        {
            // The amount is returned as given, so a negative amount acts as a might penalty for
            // the duration.
            return this.amount;
        }

        public override int getIntrigueChange()
        {
            return 0;
        }

        public override int getLoreChange()
        {
            return 0;
        }

        public override int[] getTags()
        {
            return new int[] { };
        }
    }
}
