using System;

namespace Assets.Code
{
    /// <summary>
    /// Flat +1 defence; the level is the literal 1.
    /// </summary>
    public class I_Shield : Item
    {
        public I_Shield(Map map) : base(map)
        {
        }

        public override String getName() 
        {
            return "Shield";
        }

           
        public override String getShortDesc()
        {
            return "A basic shield, nothing particularly special about it. Grants +1 <b>defence</b>";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_shield;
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
        /// Must match the "+1 defence" in the description.
        /// </summary>
        public override int getDefenceBonus()
        {
            return 1;
        }
    }
}
