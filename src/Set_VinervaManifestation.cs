/*
 * A non-human settlement that, each turn, takes a random walk over land from its own location and
 * turns about a quarter of the destination's hexes into forest. When it falls into ruin it only
 * removes the subsettlements that do not survive ruin, without calling the base version.
 */
using System.Collections.Generic;
using UnityEngine;

// A Settlement class representing a manifestation of Viner'va.
namespace Assets.Code {
    public class Set_VinervaManifestation : Settlement {

        public Set_VinervaManifestation( Location loc ) : base( loc ) {
            this.name = "Manifestation";
            this.isHuman = false;
            this.shadowPolicy = shadowResponse.FULL_FLOW;
        }

        public override string getName() {
            return this.name;
        }

        public override void turnTick() {
            base.turnTick();

            int dist = 0;
            // Randomly choose the max distance the woods spread to between 0 and max.
            for( ; dist < map.param.power_vinerva_growthMaxDist; dist++ ) {
                if( Eleven.random.Next( 2 ) == 0 ) {
                    break;
                }
            }

            Location current = this.location;
            for( int i = 0; i < dist; i++ ) {
                Location newLoc = null;
                int pickChance = 0;
                // Reservoir sampling picks uniformly among land neighbours; with three, each is
                // chosen with chance 1/3.
                foreach( Link n in current.links ) {
                    if( !n.other( current ).isOcean ) {
                        pickChance++;
                        if( Eleven.random.Next( pickChance ) == 0 ) {
                            newLoc = n.other( current );
                        }
                    }
                }
                // If every neighbour is ocean the walk stays put for that step, so it can end
                // closer than dist, or at the manifestation's own location.
                if( newLoc != null ) {
                    current = newLoc;
                }
            }

            foreach( Hex cg in current.territory ) {
                // Each hex, including one that is already forest, has a 1 in 4 chance; no hex is
                // turned back from forest here.
                if( Eleven.random.NextDouble() < 0.25 ) {
                    cg.isForest = true;
                }
            }
        }

        public override void fallIntoRuin( string v = "", object killer = null ) {
          
            // Removals are collected first, because removing from subs while iterating over it
            // would break the enumeration.
            List<Subsettlement> toRemove = new List<Subsettlement>();
            foreach( Subsettlement sett in subs ) {
                if( !sett.survivesRuin() ) {
                    toRemove.Add( sett );
                }
            }

            foreach( Subsettlement sett in toRemove ) {
                subs.Remove( sett );
            }
        }

        public override Sprite getSprite() {
            return location.map.world.textureStore.loc_evil_vinvera;
        }
    }
}
