/*
 * A non-human ruin settlement named after its location. It lets shadow flow fully, uses the minor
 * ruins sprite and ignores any further call to fall into ruin.
 */
using UnityEngine;

// A Settlement class representing ruins of a city.

namespace Assets.Code {
    public class Set_CityRuins : Settlement {
        public double infrastructure;
        public double initialInfrastructure;

        public Set_CityRuins( Location loc ) : base( loc ) {
            name = "Ruins of " + loc.shortName;
            this.isHuman = false;
            this.shadowPolicy = shadowResponse.FULL_FLOW;
        }

        public override string getName() {
            return name;
        }

        public override void turnTick() {
            base.turnTick();
        }

        /// <summary>
        /// The empty override keeps the ruins in place instead of running the base ruin behaviour.
        /// </summary>
        public override void fallIntoRuin( string v = "", object killer = null ) {
            //do nothing, we're already there
        }

        public override Sprite getSprite() {
            return location.map.world.textureStore.loc_minor_ruins;
        }
    }
}
