using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// Timed trait that changes intrigue by a fixed amount, which may be negative, until turnsLeft
    /// runs out; the other three stat getters return 0. Each turnTick decrements the counter and
    /// removes the trait at zero, without posting a message.
    /// </summary>
    public class T_StatTempIntrigue : Trait
    {
        public int turnsLeft = 0;
        public int amount = 0;

        public T_StatTempIntrigue(int turns, int amount)
        {
            turnsLeft = turns;
            this.amount = amount;
        }

        public override string getName()
        {
            // An amount of 0 or more gets an explicit plus sign, and negatives already carry a
            // minus, so 0 shows "+0" and -1 shows "-1".
            return "Temporary Intrigue (" + ((amount > -1) ? "+" : "") + amount.ToString() + " for " + turnsLeft.ToString() + ")";
        }

        public override string getDesc()
        {
            return "Alters intrigue by " + ((amount > -1) ? "+" : "") + amount.ToString() + " for another " + turnsLeft.ToString() + " turns";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);

            turnsLeft--;

            // With 2 turns, the trait survives one tick and is removed on the second; 0 or less is
            // removed on the first.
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
            return 0;
        }

        public override int getIntrigueChange()
        {
            return amount;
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
