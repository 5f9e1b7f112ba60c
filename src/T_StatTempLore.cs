/*
 * Modifies lore by amount for a limited number of turns. It counts down once per turn tick and
 * removes itself from the person's traits when the count reaches zero. Only the lore getter
 * returns a nonzero value.
 */
using System.Collections.Generic;

namespace Assets.Code
{
    public class T_StatTempLore : Trait
    {
        public int turnsLeft = 0;
        public int amount = 0;

        public T_StatTempLore(int turns, int amount)
        {
            this.turnsLeft = turns;
            this.amount = amount;
        }

        public override string getName()
        {
            // A non-negative amount gets an explicit "+", so 0 shows "+0". A negative amount such
            // as -2 is shown by ToString as "-2".
            return "Temporary Lore (" + (this.amount>-1? "+":"") + this.amount.ToString() +" for " + this.turnsLeft.ToString() + ")";
        }

        public override string getDesc()
        {
            return "Alters lore by " + (this.amount > -1 ? "+" : "") + this.amount.ToString() + " for another " + this.turnsLeft.ToString() + " turns";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);
            // Example: with turns = 3 the count goes 2, 1, 0, and the trait is removed on the
            // third tick. A starting count of 0 or less removes it on the first tick.
            turnsLeft--;
            if (turnsLeft <= 0)
            {
                // The trait removes itself from the list it was ticked from, so no separate
                // cleanup step is needed.
                p.traits.Remove(this);
            }
        }

        public override int getCommandChange()
        {
            return 0;
        }

        public override int getMightChange()
        {
            return 0;
        }

        public override int getIntrigueChange()
        {
            return 0;
        }

        public override int getLoreChange()
        {
            // The amount can be negative, which turns this into a lore penalty.
            return this.amount;
        }

        public override int[] getTags()
        {
            return new int[] { };
        }
    }
}
