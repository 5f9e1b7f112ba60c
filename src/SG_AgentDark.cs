/*
 * A society in black that does nothing on its turn, has no normal diplomacy, is hostile to no unit
 * and always reports itself as enthralled.
 */
using UnityEngine;

// A SocialGroup class designed for the Darkness.

namespace Assets.Code {
    public class SG_AgentDark : Society {
        public SG_AgentDark( Map map ) : base( map, null ) {
            name = "The Darkness";
            color = Color.black;
            color2 = Color.black;
        }

        public override bool hasEnthralled() {
            return true;
        }

        /// <summary>
        /// Returns a fixed string rather than the name field set in the constructor.
        /// </summary>
        public override string getName() {
            return "The Dark";
        }

        public override bool hostileTo( Unit u ) {
            return false;
        }

        public override void turnTick() {
        }

        public override bool hasNormalDiplomacy() {
            return false;
        }
    }
}
