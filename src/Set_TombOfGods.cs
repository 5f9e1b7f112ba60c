/*
 * A fixed tomb settlement with full shadow and a challenge list built once in the constructor:
 * reforging the seals, fulfilling the prophecy and one further tomb challenge. Its sprite and name
 * switch when the overmind's god is God_Mammon, and it ignores falling into ruin.
 */
using System.Collections.Generic;
using UnityEngine;

// A Settlement class representing the tombs of one of the Elder Gods.
namespace Assets.Code {
    public class Set_TombOfGods : Settlement {
        public Ch_ReforgeTheSeals reforge;
        public Ch_FulfillTheProphecy prophecy;
        public List<Challenge> challenges = new List<Challenge>();

        public Set_TombOfGods( Location loc ) : base( loc ) {
            reforge = new Ch_ReforgeTheSeals( loc );
            challenges.Add( reforge );
            prophecy = new Ch_FulfillTheProphecy( loc );
            challenges.Add( prophecy );
            challenges.Add( new Mg_AraneFortressTomb( loc ) );
            this.shadow = 1;
            this.shadowPolicy = shadowResponse.FULL_FLOW;
        }

        public override Sprite getSprite() {
            if( location.map.overmind.god is God_Mammon ) {
                return location.map.world.textureStore.loc_evil_mammon;
            }
            return location.map.world.textureStore.loc_evil_tomb;
        }

        public override List<Challenge> getChallenges() {
            // Returns the constructor-built list itself, so any change a caller makes to it
            // persists for later calls.
            return challenges;
        }

        /// <summary>
        /// The empty override keeps the tomb from being ruined by the base behaviour.
        /// </summary>
        public override void fallIntoRuin( string v = "", object killer = null ) {
            //do nothing, we're already there
        }

        public override string getName() {
            if( location.map.overmind.god is God_Mammon ) {
                return "The Mountain";
            }

            return "Elder Tomb";
        }
    }
}
