/*
 * Single-level timed trait that reports grantsCommand as true for as long as it is held. Each
 * turnTick decrements turnsLeft. At zero the trait removes itself and, if the unit is still
 * commandable, posts both a map message and an effect-ends message.
 */
using System.Collections.Generic;

namespace Assets.Code
{
    public class T_Possessed : Trait
    {
        public int turnsLeft = 0;

        public T_Possessed(int turns)
        {
            this.turnsLeft = turns;
        }

        public override string getName()
        {
            return "Possessed (" + turnsLeft.ToString() + ")";
        }

        public override string getDesc()
        {
            return "Allows you control over this unit while this effect lasts (no effect on Chosen One). " + turnsLeft.ToString() + " turns remaining.";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);

            turnsLeft--;

            if (turnsLeft <= 0)
            {
                p.traits.Remove(this);

                // This check runs after the trait has already been removed from p.traits.
                if (p.unit != null && p.unit.isCommandable())
                {
                    p.map.addMessage(p.getName() + " is no longer possessed", 0.8, false, p.getLocation().hex);
                    p.map.addUnifiedMessage(p, null, "Possession Ends", p.unit.getName() + " is no longer under the influence of posession", UnifiedMessage.messageType.EFFECT_ENDS, false);
                }
            }
        }

        /// <summary>
        /// Unconditional; the effect ends only when the trait is removed.
        /// </summary>
        public override bool grantsCommand()
        {
            return true;
        }

        public override int[] getTags()
        {
            return new int[0];
        }
    }
}
