/*
 * A tutorial village flagged as human, with a raid challenge added to the base challenges and a
 * maximum defence of 50. Food starts at 50, is scaled and topped up by each location property,
 * then scaled by each subsettlement's multiplier, and is finally clamped to at least 0. When a
 * message list is passed, every non-zero change is logged. Name and sprite come from the first
 * subsettlement when it defines them; otherwise the village name is used and the sprite is fishing
 * or farm depending on whether the location is coastal.
 */
using System.Collections.Generic;
using UnityEngine;

// A Settlement class representing a minor settlement seen in the Tutorial.
namespace Assets.Code {
    public class Set_TutorialMinorHuman : SettlementHuman {
        public Ch_RaidPeriphery challenge_raid;
        public static int LEVEL_METROPOLE = 5;
        public static int LEVEL_CITY = 4;
        public static int LEVEL_TOWN = 3;
        public static int LEVEL_VILLAGE = 2;
        public static int LEVEL_HAMLET = 1;

        public Set_TutorialMinorHuman( Location loc ) : base( loc ) {
            this.name = "Village of " + loc.shortName;
            this.isHuman = true;

            challenge_raid = new Ch_RaidPeriphery( location );
        }

        public override string getName() {
            if( subs.Count > 0 && subs[0].definesName() ) {
                return subs[0].generateParentName();
            } else
                return this.name;
        }

        public override void humanTurnTick() {
            this.assignValuesFromPopulation();
        }

        public override int getFoodGenerated( List<ReasonMsg> msgs = null ) {
            int food = 50;

            // Each multiplication truncates through the int cast, so 50 times 0.9 gives 45, and 45
            // times 0.9 gives 40.
            foreach( Property p in location.properties ) {
                int oldF = food;
                food = ( int ) ( food * p.foodGenMult() );
                int del = food - oldF;
                if( msgs != null && del != 0 ) {
                    msgs.Add( new ReasonMsg( p.getName(), del ) );
                }
                food += p.getFoodGeneratedFlat();
                if( msgs != null && p.getFoodGeneratedFlat() != 0 ) {
                    msgs.Add( new ReasonMsg( p.getName(), p.getFoodGeneratedFlat() ) );
                }
            }

            // Subsettlement multipliers run after all property flat amounts, so they scale those
            // amounts too. Subsettlements add no flat food of their own.
            foreach( Subsettlement s in subs ) {
                int oldF = food;
                food = ( int ) ( food * s.getFoodGenMult() );
                int del = food - oldF;
                if( msgs != null && del != 0 ) {
                    msgs.Add( new ReasonMsg( s.getName(), del ) );
                }
            }
            // A negative total, for example from large negative flat amounts, is raised to 0. The
            // logged reasons still show the full individual changes.
            if( food < 0 ) {
                food = 0;
            }
            return food;
        }

        public override double getMaxDefence() {
            return 50;
        }

        private void assignValuesFromPopulation() {
        }

        public override List<Challenge> getChallenges() {
            List<Challenge> challenges = base.getChallenges();
            challenges.Add( challenge_raid );
            return challenges;
        }

        public override Sprite getSprite() {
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
