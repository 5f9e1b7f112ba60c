/*
 * Neutral item granting a flat +2 defence, with its level given as the literal 1; it has no combat
 * or turn hooks.
 */
using System;

namespace Assets.Code
{
    public class I_ReliableShield : Item
    {
        public I_ReliableShield(Map map) : base(map)
        {
        }

        public override String getName() 
        {
            return "Reliable Shield";
        }

           
        public override String getShortDesc()
        {
            return "A sturdy shield, perhaps gifted with some low levels of magic. Grants +2 <b>defence</b>";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_reliableShield;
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
        /// Constant bonus, matching the +2 in the description.
        /// </summary>
        public override int getDefenceBonus()
        {
            return 2;
        }
    }
}
