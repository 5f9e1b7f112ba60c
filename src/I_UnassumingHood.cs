/*
 * Common neutral item whose menace contribution is the fixed value item_unassumingHood, printed
 * unchanged in its description.
 */
using System;

namespace Assets.Code
{
    public class I_UnassumingHood : Item
    {

        public I_UnassumingHood(Map map) : base(map)
        {
        }

        public override String getName()
        {
            return "Unassuming Hood";
        }

           
        public override String getShortDesc()
        {
            return "This hood makes one appear like a standard traveller, not a major threat. " + map.param.item_unassumingHood + " <b>menace</b>";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_unassumingHood;
        }
        public override int getLevel()
        {
            return LEVEL_COMMON;
        }
        public override int getMorality()
        {
            return MORALITY_NEUTRAL;
        }
        /// <summary>
        /// Ignores current and always returns the parameter, so the result does not scale with the
        /// agent's existing menace.
        /// </summary>
        public override double getMenaceChange(double current)
        {
            return map.param.item_unassumingHood;
        }
    }
}
