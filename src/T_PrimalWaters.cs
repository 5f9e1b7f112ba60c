/*
 * Timed trait granting +2 to command, might, intrigue and lore for as long as it is held. The
 * constructor sets the duration. Each turnTick decrements it, and at zero the trait removes itself
 * and announces the end if the unit is commandable.
 */
using System.Collections.Generic;

namespace Assets.Code
{
    public class T_PrimalWaters : Trait
    {
        /// <summary>
        /// Decremented once per tick and shown in both the name and the description.
        /// </summary>
        public int turnsLeft = 0;

        public T_PrimalWaters(int turns)
        {
            turnsLeft = turns;
        }

        public override string getName()
        {
            return "Primal Waters (" + turnsLeft.ToString() + ")";
        }

        public override string getDesc()
        {
            return "Increases every stat by 2 while the effect lasts. " + turnsLeft.ToString() + " turns remaining. Obtained by drinking from the Primal Font while it is under the control of your faction.";
        }

        public override int getMaxLevel()
        {
            return 5;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);

            // A duration of 1 is removed on its first tick, and so is any duration of 0 or less.
            turnsLeft--;

            if (turnsLeft <= 0)
            {
                p.traits.Remove(this);

                if (p.unit != null && p.unit.isCommandable())
                {
                    p.map.addUnifiedMessage(p, null, "Primal Waters Ends", p.unit.getName() + " is no longer under the influence of Primal Waters", UnifiedMessage.messageType.EFFECT_ENDS, false);
                }
            }
        }

        /// <summary>
        /// A flat bonus that does not depend on level or on the turns remaining.
        /// </summary>
        public override int getCommandChange()
        {
            return 2;
        }

        public override int getMightChange()
        {
            return 2;
        }

        public override int getIntrigueChange()
        {
            return 2;
        }

        public override int getLoreChange()
        {
            return 2;
        }

        public override int[] getTags()
        {
            return new int[0];
        }
    }
}
