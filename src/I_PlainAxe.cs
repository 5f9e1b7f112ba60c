/*
 * Basic neutral weapon giving a flat +1 might. Its level is the literal 1 rather than one of the
 * named level constants, and it has no other effect.
 */
using System;

namespace Assets.Code
{
    public class I_PlainAxe : Item
    {
        public I_PlainAxe(Map map) : base(map)
        {
        }

        public override String getName()
        {
            return "Basic Axe";
        }

           
        public override String getShortDesc()
        {
            return "A peasant's weapon, a workman's tool, flexible and a better choice than being empty-handed. It'll fell a man as fast as it fells a tree. Grants +1 <b>might</b>";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_basicAxe;
        }
        public override int getLevel()
        {
            return 1;
        }
        public override int getMorality()
        {
            return MORALITY_NEUTRAL;
        }
        /// <summary>
        /// Constant bonus, matching the +1 shown in the description text.
        /// </summary>
        public override int getMightBonus()
        {
            return 1;
        }
    }
}
