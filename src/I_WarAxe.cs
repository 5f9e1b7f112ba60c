/*
 * Rare neutral weapon whose only effect is a flat +3 might, the value quoted in its description
 * text.
 */
using System;

namespace Assets.Code
{
    public class I_WarAxe : Item
    {
        public I_WarAxe(Map map) : base(map)
        {
        }

        public override String getName() 
        {
            return "War Axe";
        }

           
        public override String getShortDesc()
        {
            return "A powerful weapon, whose powerful swings shatter bone even if the armor holds. Grants +3 <b>might</b>";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_warAxe;
        }
        public override int getLevel()
        {
            return LEVEL_RARE;
        }
        public override int getMorality()
        {
            return MORALITY_NEUTRAL;
        }
        /// <summary>
        /// Constant, independent of the owner or the combat state.
        /// </summary>
        public override int getMightBonus()
        {
            return 3;
        }
    }
}
