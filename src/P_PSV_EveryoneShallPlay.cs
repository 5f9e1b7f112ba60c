/*
 * Passive power with no targeted use: both validTarget overloads return false, the cost is zero
 * and isPassiveOnly reports true. cast does nothing beyond base.cast.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_PSV_EveryoneShallPlay : Power
    {
        public P_PSV_EveryoneShallPlay(Map map) : base(map) { }

        public override string getName() { return "Everyone Shall Play"; }

        public override string getDesc()
        {
            return "[Passive] The Laughing Tome's dropped effects now influence neighbouring locations, the Laughing Tome when influencing a single character also causes madness at their location";
        }

        public override Sprite getIconFore() { return map.world.iconStore.i_laughingTome; }

        public override bool validTarget(Unit unit) { return false; }

        public override bool validTarget(Location loc) { return false; }

        public override int getCost() { return 0; }

        public override void cast(Location loc)
        {
            base.cast(loc);
        }

        public override string getFlavour() { return "The insanity intensifies, the moon seems to pulsate in the sky, its glow sickening and transfixing."; }

        public override string getRestrictionText() { return "Passive Only"; }

        /// <summary>
        /// Returning true marks the power as passive only, and nothing in this class applies the
        /// effect named in its description.
        /// </summary>
        public override bool isPassiveOnly()
        {
            return true;
        }

    }
}
