/*
 * A Deep One sanctum with full shadow flow and no challenges, plus a static helper that routes
 * incoming population to an abyssal city. The helper first looks for a neighbouring abyssal city.
 * Failing that, it founds one on the first empty ocean neighbour, and then on the nearest empty
 * ocean location on the whole map. The population is added to whichever city it finds, and is
 * dropped if none exists.
 */
using System.Collections.Generic;
using UnityEngine;

// A Settlement class representing a sanctum of the Deep-Ones.

namespace Assets.Code {
    public class Set_DeepOneSanctum : Settlement {
        public List<Challenge> challenges = new List<Challenge>();
        public Set_DeepOneSanctum( Location loc ) : base( loc ) {
            this.subs.Add( new Sub_Deep_Sanctum( this ) );
            this.shadow = 1;
            this.shadowPolicy = shadowResponse.FULL_FLOW;
        }

        public override Sprite getSprite() {
            return location.map.world.textureStore.loc_evil_deepOneSanctum;
        }

        public override List<Challenge> getChallenges() {
            challenges.Clear();
            return challenges;
        }

        public override string getName() {
            return "Deep One Sanctum";
        }

        public override void turnTick() {
            base.turnTick();
        }

        public override double getMaxDefence() {
            return 50;
        }

        public static void throughputPopulation( double pop, Set_DeepOneSanctum sanc ) {
            //find nearest Abyssal City
            Set_DeepOneAbyssalCity abyssalCity = null;
            // The first neighbouring city in getNeighbours order wins, whatever its population.
            foreach( Location candidate in sanc.location.getNeighbours() ) {
                if( candidate.settlement is Set_DeepOneAbyssalCity ) {
                    abyssalCity = ( Set_DeepOneAbyssalCity ) candidate.settlement;
                    break;
                }
            }

            if( abyssalCity == null ) {
                foreach( Location other in sanc.location.getNeighbours() ) {
                    if( other.isOcean && other.settlement == null ) {
                        // A city founded here starts at population 0 and receives pop at the end.
                        // Unlike the spreading in the city's own turn, the location's society is
                        // left unchanged.
                        abyssalCity = new Set_DeepOneAbyssalCity( other );
                        other.settlement = abyssalCity;
                        break;
                    }
                }
            }

            if( abyssalCity == null ) {
                Location chosen = null;
                double chosenDist = -1;
                foreach( Location rory in sanc.map.locations ) {
                    if( rory.isOcean && rory.settlement == null ) {
                        double dist = sanc.map.getDist( rory, sanc.location );
                        // chosen == null accepts the first candidate whatever its distance. Later
                        // candidates replace it only when strictly closer, so ties keep the
                        // earlier location.
                        if( chosen == null || dist < chosenDist ) {
                            chosenDist = dist;
                            chosen = rory;
                        }
                    }
                }
                if( chosen != null ) {
                    abyssalCity = new Set_DeepOneAbyssalCity( chosen );
                    chosen.settlement = abyssalCity;
                }
            }

            // If no empty ocean location exists anywhere on the map, pop is discarded.
            if( abyssalCity != null ) {
                abyssalCity.population += pop;
            }
        }
    }
}
