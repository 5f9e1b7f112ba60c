/*
 * Timed trait that lowers both attack and defence by trait_paralyzedEffect while it is held. The
 * constructor sets the duration. Each turnTick decrements it, and at zero the trait removes itself
 * and, if the unit is commandable, posts an effect-ends message.
 */
using System.Collections.Generic;

namespace Assets.Code
{
    public class T_Paralyzed : Trait
    {
        /// <summary>
        /// Shown in both the name and the description, so the display always reads the turns still
        /// remaining.
        /// </summary>
        public int turnsLeft = 0;

        public T_Paralyzed(int turns)
        {
            this.turnsLeft = turns;
        }

        public override string getName()
        {
            return "Paralyzed (" + turnsLeft.ToString() + ")";
        }

        public override string getDesc()
        {
            return "Decreases <b>attack and defence</b> by " + World.staticMap.param.trait_paralyzedEffect.ToString() + " while the effect lasts. " + turnsLeft.ToString() + " turns remaining.";
        }

        public override int getMaxLevel()
        {
            return 5;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);

            // With 2 turns, the penalty holds through one tick and the trait is removed on the
            // second.
            turnsLeft--;

            if (turnsLeft <= 0)
            {
                p.traits.Remove(this);

                if (p.unit != null && p.unit.isCommandable())
                {
                    p.map.addUnifiedMessage(p, null, "Paralysis Ends", p.unit.getName() + " is no longer under the influence of paralysis", UnifiedMessage.messageType.EFFECT_ENDS, false);
                }
            }
        }

        public override int getAttackChange()
        {
            // A fixed penalty, independent of level and of the turns remaining.
            return -World.staticMap.param.trait_paralyzedEffect;
        }

        public override int getDefenceChange()
        {
            return -World.staticMap.param.trait_paralyzedEffect;
        }

        public override int[] getTags()
        {
            return new int[0];
        }
    }
}
