/*
 * A tutorial human city that starts with three tutorial subsettlements and population 120, capped
 * at 150. Food starts at a flat 50. Each location property in turn multiplies it, truncating to an
 * integer, and then adds its flat amount. When a message list is given, each non-zero change is
 * recorded as a reason. Inner security is the base value plus 4.
 */
using System.Collections.Generic;
using UnityEngine;

// A Settlement class representing an early game city seen in the Tutorial.

namespace Assets.Code {
    public class Set_TutorialCity : SettlementHuman {
        public Set_TutorialCity( Location loc ) : base( loc ) {
            this.name = "City of " + loc.shortName;
            this.isHuman = true;
            this.subs.Add( new Sub_TutorialCity( this ) );
            this.subs.Add( new Sub_TutorialLibrary( this ) );
            this.subs.Add( new Sub_TutorialMarket( this ) );
            this.population = 120;
        }

        public override string getName() {
            return this.name;
        }

        public override void humanTurnTick() {
            this.assignValuesFromPopulation();
        }

        public override int getFoodGenerated( List<ReasonMsg> msgs = null ) {
            //tutorial
            int food = 50;

            foreach( Property p in location.properties ) {
                int oldF = food;
                // The order of properties matters, because multipliers act on flat amounts added
                // by earlier properties. For example, 50 times 1.5 gives 75, a flat +10 gives 85,
                // and a later 0.5 multiplier truncates to 42.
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
            return food;
        }

        public override int getMaxPopulation() {
            return 150;
        }

        public override int getInnerSecurity( List<ReasonMsg> reasons ) {
            int f = base.getInnerSecurity( reasons );
            // The +4 is applied whether or not reasons is null; only the message depends on it.
            f += 4;
            if( reasons != null ) {
                reasons.Add( new ReasonMsg( "Guards are watching", 4 ) );
            }
            return f;
        }

        public override List<Challenge> getChallenges() {
            List<Challenge> challenges = base.getChallenges();
            return challenges;
        }

        private void assignValuesFromPopulation() {
        }

        public override Sprite getSprite() {
            return location.map.world.textureStore.loc_city_venice;
        }
    }
}
