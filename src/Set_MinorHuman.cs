/*
 * A small human settlement that, when built, randomly gets farms, a fort, or a cathedral with an
 * even chance of catacombs. The cathedral option is only available if no neighbour has a
 * cathedral. Its name and sprite come from its first subsettlement when that one defines them;
 * otherwise they fall back to defaults, with the sprite based on whether the location is coastal.
 * It adds a raid challenge to the base challenges and maps population to a level from 1 to 5 using
 * the map's thresholds.
 */
using System.Collections.Generic;
using UnityEngine;

// A Settlement class representing a low-level human settlement.
namespace Assets.Code {
    public class Set_MinorHuman : SettlementHuman {
        public Ch_RaidPeriphery challenge_raid;
        public static int LEVEL_METROPOLE = 5;
        public static int LEVEL_CITY = 4;
        public static int LEVEL_TOWN = 3;
        public static int LEVEL_VILLAGE = 2;
        public static int LEVEL_HAMLET = 1;

        public Set_MinorHuman( Location loc ) : base( loc ) {
            this.name = "Village of " + loc.shortName;
            this.isHuman = true;

            List<int> possibilities = new List<int>();
            possibilities.Add( 0 );
            possibilities.Add( 1 );

            bool hasCathredal = false;
            // Option 2 is offered only when no neighbouring settlement has a Sub_Cathedral.
            // Without one nearby, each option has a 1/3 chance; with one, farms and fort are 1/2
            // each.
            foreach( Location other in loc.getNeighbours() ) {
                if( other.settlement != null ) {
                    foreach( Subsettlement sub in other.settlement.subs ) {
                        if( sub is Sub_Cathedral ) {
                            hasCathredal = true;
                        }
                    }
                }
            }

            if( !hasCathredal ) {
                possibilities.Add( 2 );
            }

            int chosen = possibilities[Eleven.random.Next( possibilities.Count )];

            if( chosen == 0 ) {
                this.subs.Add( new Sub_Farms( this ) );
            } else if( chosen == 1 ) {
                this.subs.Add( new Sub_Fort( this ) );
            } else if( chosen == 2 ) {
                this.subs.Add( new Sub_Cathedral( this ) );
                // About half of the cathedral villages also get catacombs.
                if( Eleven.random.NextDouble() < 0.5 ) {
                    this.subs.Add( new Sub_Catacombs( this ) );
                }
            }

            // The raid challenge is created once here and appended on every getChallenges call.
            challenge_raid = new Ch_RaidPeriphery( location );
        }

        public override string getName() {
            if( subs.Count > 0 && subs[0].definesName() ) {
                return subs[0].generateParentName();
            } else
                return this.name;
        }

        public int getLevel() {
            // Thresholds are read from World.staticMap.param and checked from the highest down, so
            // the first one met wins. For example, a population at or above the city threshold but
            // below the metropole one gives LEVEL_CITY, 4.
            if( this.population >= World.staticMap.param.city_level_metropole ) {
                return LEVEL_METROPOLE;
            } else if( this.population >= World.staticMap.param.city_level_city ) {
                return LEVEL_CITY;
            } else if( this.population >= World.staticMap.param.city_level_town ) {
                return LEVEL_TOWN;
            } else if( this.population >= World.staticMap.param.city_level_village ) {
                return LEVEL_VILLAGE;
            } else {
                return LEVEL_HAMLET;
            }
        }

        public override void humanTurnTick() {
            this.assignValuesFromPopulation();
        }

        private void assignValuesFromPopulation() {
        }

        public override List<Challenge> getChallenges() {
            List<Challenge> challenges = base.getChallenges();
            challenges.Add( challenge_raid );
            return challenges;
        }

        public override Sprite getSprite() {
            // The ophanim takeover sprite takes precedence over the subsettlement and terrain
            // choices.
            if( ophanimTakeOver ) {
                return location.map.world.textureStore.loc_evil_ophanimMinor;
            }
            if( subs.Count > 0 && subs[0].definesSprite() ) {
                return subs[0].getLocationSprite( location.map.world );
            } else if( location.isCoastal ) {
                return location.map.world.textureStore.loc_minor_fishing;
            } else {
                return location.map.world.textureStore.loc_minor_farm;
            }
        }
    }
}
