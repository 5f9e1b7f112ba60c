/*
 * Common neutral item with only a name, description and icon; it defines no combat, turn or stat
 * hooks, so holding it changes none of these.
 */
using System;

namespace Assets.Code
{
    public class I_VinervaSeed : Item
    {

        public int personID;

        public I_VinervaSeed(Map map) : base(map)
        {
        }

        public override String getName()
        {
            return "Vinerva Seed";
        }

           
        public override String getShortDesc()
        {
            return "A seed of the God-tree Vinerva. If planted by casting the Heart of the Forest power on the agent carrying it, it will create a new Heart of the Forest, allowing Vinerva's powers to be used in the surrounding region";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_vinervaSeed;
        }
        public override int getLevel()
        {
            return LEVEL_COMMON;
        }
        public override int getMorality()
        {
            return MORALITY_NEUTRAL;
        }
    }
}
