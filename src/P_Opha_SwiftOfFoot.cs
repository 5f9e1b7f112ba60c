/*
 * Gives a commandable agent that has already moved one extra move, by lowering its movesTaken
 * counter by one.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_Opha_SwiftOfFoot : Power
    {
        public P_Opha_SwiftOfFoot(Map map) : base(map) { }

        public override string getName() { return "Swift of Foot"; }

        public override string getDesc()
        {
            return "Allows your agent to move once more";
        }

        public override string getFlavour() { return "Ever onwards they march, relentless and untiring. Through snow, rain, fog and deep mud they are driven by an unearthly power."; }

        public override string getRestrictionText() { return "Must target an agent who has moved"; }

        public override Sprite getIconFore() { return map.world.iconStore.ophanimSwiftOfFoot; }

        public override bool validTarget(Unit unit)
        {
            // movesTaken above zero is the only movement check, and how many moves remain is not
            // examined.
            if (unit is UA && unit.isCommandable() && ((UA)(unit)).movesTaken > 0)
            {
                return true;
            }
            return false;
        }

        public override bool validTarget(Location loc) { return false; }

        public override int getCost() { return map.param.power_opha_swiftOfFootCost; }

        public override void cast(Unit u)
        {
            base.cast(u);
            // The guard keeps movesTaken from going below zero even if cast runs on a unit that
            // has not moved.
            if (u.movesTaken > 0)
            {
                u.movesTaken--;
            }
        }
    }
}
