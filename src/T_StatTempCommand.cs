using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// Timed trait that changes command by a fixed amount, which may be negative, until turnsLeft
    /// runs out; the other three stat getters return 0. Each turnTick decrements the counter and
    /// removes the trait at zero, without posting a message.
    /// </summary>
    public class T_StatTempCommand : Trait
    {
        public int turnsLeft = 0;
        public int amount = 0;

        public T_StatTempCommand(int turns, int amount)
        {
            turnsLeft = turns;
            this.amount = amount;
        }

        public override string getName()
        {
            // An amount of 0 or more gets an explicit plus sign, and negatives already carry a
            // minus, so 2 shows "+2" and -2 shows "-2".
            return "Temporary Command (" + ((amount > -1) ? "+" : "") + amount.ToString() + " for " + turnsLeft.ToString() + ")";
        }

        public override string getDesc()
        {
            return "Alters command by " + ((amount > -1) ? "+" : "") + amount.ToString() + " for another " + turnsLeft.ToString() + " turns";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);

            turnsLeft--;

            // With 3 turns, the trait survives two ticks and is removed on the third; 0 or less is
            // removed on the first.
            if (turnsLeft <= 0)
            {
                p.traits.Remove(this);
            }
        }

        public override int getCommandChange()
        {
            return amount;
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
            return 0;
        }

        public override int[] getTags()
        {
            return new int[0];
        }
    }
}
