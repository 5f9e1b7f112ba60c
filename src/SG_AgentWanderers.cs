/*
 * A society that does nothing on its turn, has no normal diplomacy and is hostile to no unit. It
 * also owns a house created and named when it is built.
 */
using UnityEngine;

// A SocialGroup class designed for the Wanderers.

namespace Assets.Code {
    public class SG_AgentWanderers : Society {
        public House houseOrc;
        public SG_AgentWanderers( Map map ) : base( map, null ) {
            name = "Wanderers";
            // houseOrc is created once per instance here and is not replaced anywhere in this
            // class.
            houseOrc = new House( map );
            houseOrc.name = "Bloodhand";
        }

        public override string getName() {
            return "Wanderers";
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
