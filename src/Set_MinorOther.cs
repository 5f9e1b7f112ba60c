/*
 * A minor settlement flagged as human that lets shadow flow fully and may get ancient ruins from a
 * random roll. Its name and sprite come from its first subsettlement when that one defines them,
 * with a castle sprite otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

// A Settlement class representing a low-level non-human settlement.
namespace Assets.Code {
    public class Set_MinorOther : Settlement {
        public Set_MinorOther( Location loc ) : base( loc ) {
            this.name = "Village of " + loc.shortName;
            this.isHuman = true;

            // Only a roll of 0 adds the ancient ruins; no other outcome adds any subsettlement.
            int chosen = Eleven.random.Next( 1 );
            if( chosen == 0 ) {
                this.subs.Add( new Sub_AncientRuins( this ) );
            }
            this.shadowPolicy = shadowResponse.FULL_FLOW;
        }

        public override string getName() {
            if( subs.Count > 0 && subs[0].definesName() ) {
                return subs[0].generateParentName();
            } else
                return this.name;
        }

        public override List<Challenge> getChallenges() {
            List<Challenge> challenges = base.getChallenges();
            return challenges;
        }

        public override Sprite getSprite() {
            // Only the first subsettlement is consulted; any later ones never affect the sprite.
            if( subs.Count > 0 && subs[0].definesSprite() ) {
                return subs[0].getLocationSprite( location.map.world );
            } else
                return location.map.world.textureStore.loc_minor_castle;
        }
    }
}
