/*
 * A Deep One city that holds a population count. Once the count exceeds 50, each turn it sends
 * people to one randomly chosen qualifying neighbour. A neighbour qualifies if it is empty ocean,
 * or an abyssal city whose population is below twice this one's. An existing city receives a
 * quarter of this population, while empty ocean gets a new city of 25 owned by the map's dark
 * society.
 */
using System.Collections.Generic;
using UnityEngine;

// A Settlement class representing a Deep-Ones city. When its population grows large, it spreads into neighbouring ocean locations.

namespace Assets.Code {
    public class Set_DeepOneAbyssalCity : Settlement {
        public double population;
        public List<Challenge> challenges = new List<Challenge>();
        public Set_DeepOneAbyssalCity( Location loc ) : base( loc ) {
            this.subs.Add( new Sub_Deep_City( this ) );
            this.shadow = 1;
            this.shadowPolicy = shadowResponse.FULL_FLOW;
        }

        public override Sprite getSprite() {
            return location.map.world.textureStore.loc_evil_deepOneCity;
        }

        public override List<Challenge> getChallenges() {
            // The shared list is cleared on every call, so the city never offers challenges.
            challenges.Clear();
            return challenges;
        }

        public override string getName() {
            return "Abyssal City";
        }

        public override void turnTick() {
            base.turnTick();

            if( population > 50 ) {
                Location chosen = null;
                int cmax = 0;
                // Reservoir sampling: the k-th qualifying neighbour replaces the current choice
                // with chance 1/k, so with three candidates each ends up chosen with chance 1/3.
                foreach( Location other in location.getNeighbours() ) {
                    if( ( other.isOcean && other.settlement == null ) || ( other.settlement is Set_DeepOneAbyssalCity && ( ( Set_DeepOneAbyssalCity ) other.settlement ).population * 0.5 < population ) ) {
                        cmax++;
                        if( Eleven.random.Next( cmax ) == 0 ) {
                            chosen = other;
                        }
                    }
                }

                if( chosen != null ) {
                    if( chosen.settlement is Set_DeepOneAbyssalCity ) {
                        ( ( Set_DeepOneAbyssalCity ) chosen.settlement ).population += population * 0.25;
                        // Moving a quarter keeps the combined total unchanged. For example, with
                        // 80 here, 20 goes to the neighbour and 60 remains.
                        population *= 0.75;
                    } else {
                        Set_DeepOneAbyssalCity newC = new Set_DeepOneAbyssalCity( chosen );
                        newC.population = 25;
                        // A city of 60 drops to 35 after founding a new one of 25.
                        population -= newC.population;
                        chosen.settlement = newC;
                        chosen.soc = map.soc_dark;
                    }
                }
            }
        }

        public override double getMaxDefence() {
            return 50;
        }
    }
}
