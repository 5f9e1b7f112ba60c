/*
 * An orc camp that, when created, adds orcish industry to its location and builds its challenges.
 * The horde-level challenges are created only when the location's society is an SG_Orc.
 * getChallenges rebuilds a shared list from these objects on every call; what it includes depends
 * on infiltration, on whether the horde challenges exist, and on the specialism number, which also
 * selects the sprite and name. Each turn the camp forgets a dead army and, for fortress or magic
 * camps, raises a new one after a timer. It also raises defences by 2, up to a maximum boosted by
 * orc defence properties.
 */
using System.Collections.Generic;
using UnityEngine;

// A Settlement class representing an orc encampment.
namespace Assets.Code {
    //An orc encampment
    public class Set_OrcCamp : Settlement {
        public System.Collections.Generic.List<Challenge> challenges = new System.Collections.Generic.List<Challenge>();
        /// <summary>
        /// Counts the turns a fortress or magic camp has spent without an army; it is reset to 0
        /// when a new army is raised.
        /// </summary>
        public int armyRebuildTimer = 0;

        public Ch_Subjugate_Orcs ch_subjugate;
        public Ch_RecruitMinion ch_recruitOrcWarrior;
        public Ch_RecruitMinion ch_recruitGoblin;
        public Ch_RecruitMinion ch_recruitInfiltrator;
        public Ch_RecruitMinion ch_recruitSpelltwister;
        public Ch_RecruitMinion ch_recruitWebspinner;
        public Ch_RecruitMinion ch_recruitRazorRat;
        public Ch_Rest_InOrcCamp ch_rest;
        public Ch_Orcs_Expand ch_expand;
        public Ch_Orcs_OrganiseTheHorde ch_organise;
        public Ch_Orcs_RetreatToTheHills ch_retreat;
        public Ch_LayLowWilderness ch_layLow;
        public Ch_OrcRaiding ch_raiding;
        public Ch_Orcs_BuildFortress ch_build_fortress;
        public Ch_Orcs_BuildMages ch_build_mages;
        public Ch_Orcs_BuildShipyard ch_build_shipyard;
        public Ch_Orcs_BuildMenagerie ch_build_menagerie;
        public Ch_Orcs_ChallengeTheHorde ch_challengeTheHorde;

        /// <summary>
        /// Cleared in turnTick once the army has 0 hp or is dead, which lets the rebuild timer
        /// start counting.
        /// </summary>
        public UM_OrcArmy army;

        public Ch_Orcs_DevastateOrcishIndustry ch_devastateOrcishIndustry;

        //0 = no specialism, 1 = fortress, 2 = magic, 
        public int specialism = 0;

        /// <summary>The shipyard specialisms: 4 is a shipyard without ships, 5 one that has them.</summary>
        public enum orcCampSpecialism { STEAL_SHIPS = 4, NEW_SHIPS = 5 }

        public Set_OrcCamp( Location loc ) : base( loc ) {
            // Adds 5 orcish industry to the location, once, at creation.
            Property.addToPropertySingleShot( "New Settlement", Property.standardProperties.ORCISH_INDUSTRY, 5, loc );
            ch_subjugate = new Ch_Subjugate_Orcs( this );
            ch_recruitOrcWarrior = new Ch_RecruitMinion( loc, new M_OrcWarrior( loc.map ), -1, null, this );
            ch_recruitGoblin = new Ch_RecruitMinion( loc, new M_Goblin( loc.map ), -1, null, null );
            ch_recruitInfiltrator = new Ch_RecruitMinion( loc, new M_GoblinInfiltrator( loc.map ), -1, null, this );
            ch_recruitSpelltwister = new Ch_RecruitMinion( loc, new M_Spelltwister( loc.map ), -1, null, this );
            ch_recruitWebspinner = new Ch_RecruitMinion( loc, new M_Webspinner( loc.map ), -1, null, this );
            ch_recruitRazorRat = new Ch_RecruitMinion( loc, new M_Razorrat( loc.map ), -1, null, this );
            ch_rest = new Ch_Rest_InOrcCamp( loc );
            ch_layLow = new Ch_LayLowWilderness( loc );
            ch_raiding = new Ch_OrcRaiding( this );



            // The horde challenges need an SG_Orc society. Without one they stay null, and
            // getChallenges leaves them out by checking ch_expand and ch_challengeTheHorde.
            if( this.location.soc is SG_Orc ) {
                SG_Orc orc = ( SG_Orc ) this.location.soc;

                ch_expand = new Ch_Orcs_Expand( this, orc );
                ch_organise = new Ch_Orcs_OrganiseTheHorde( this, orc );
                ch_retreat = new Ch_Orcs_RetreatToTheHills( this, orc );
                ch_devastateOrcishIndustry = new Ch_Orcs_DevastateOrcishIndustry( this, orc );
                ch_build_fortress = new Ch_Orcs_BuildFortress( this, orc, this );
                ch_build_mages = new Ch_Orcs_BuildMages( this, orc, this );
                ch_build_shipyard = new Ch_Orcs_BuildShipyard( this, orc, this );
                ch_build_menagerie = new Ch_Orcs_BuildMenagerie( this, orc, this );
                ch_challengeTheHorde = new Ch_Orcs_ChallengeTheHorde( this );
            }

            shadowPolicy = shadowResponse.RECEIVE_ONLY;
        }

        public override Sprite getSprite() {
            // Specialism 1 is fortress, 2 magic, 3 menagerie, 4 empty shipyard and 5 shipyard. Any
            // other value, including 0, gets the plain camp sprite.
            if( specialism == 1 ) {
                return location.map.world.textureStore.loc_evil_orcFort;
            } else if( specialism == 2 ) { 
                return location.map.world.textureStore.loc_evil_orcMagic;
            } else if( specialism == 3 ) { 
                return location.map.world.textureStore.loc_evil_orcMenagerie;
            } else if( specialism == 4 ) { 
                return location.map.world.textureStore.loc_evil_orcEmptyShipyard;
            } else if( specialism == 5 ) { 
                return location.map.world.textureStore.loc_evil_orcShipyard;
            }
            return location.map.world.textureStore.loc_evil_orc;
        }

        public override List<Challenge> getChallenges() {
            // The same list is cleared and refilled on every call, so a list kept from an earlier
            // call changes on the next one.
            challenges.Clear();
            // Subjugation is offered only while the camp is not infiltrated.
            if( !isInfiltrated ) {
                challenges.Add( ch_subjugate );
            }
            challenges.Add( ch_recruitOrcWarrior );
            challenges.Add( ch_recruitGoblin );
            challenges.Add( ch_rest );
            challenges.Add( ch_layLow );
            challenges.Add( ch_raiding );
            if( ch_challengeTheHorde != null ) { challenges.Add( ch_challengeTheHorde ); }

            // ch_expand is non-null exactly when the camp was built on an SG_Orc location. In that
            // case the other horde challenges added here were created too.
            if( ch_expand != null ) {
                challenges.Add( ch_expand );
                challenges.Add( ch_organise );
                challenges.Add( ch_retreat );
                challenges.Add( ch_devastateOrcishIndustry );
                // Only an unspecialised camp can choose one of the four build challenges. Magic
                // camps add spelltwister recruiting and menageries add infiltrator, webspinner and
                // razor rat recruiting. Fortress and shipyard camps add nothing further.
                if( specialism == 0 ) {
                    challenges.Add( ch_build_fortress );
                    challenges.Add( ch_build_mages );
                    challenges.Add( ch_build_menagerie );
                    challenges.Add( ch_build_shipyard );
                } else if( specialism == 2 ) { 
                    challenges.Add( ch_recruitSpelltwister );
                } else if( specialism == 3 ) { 
                    challenges.Add( ch_recruitInfiltrator );
                    challenges.Add( ch_recruitWebspinner );
                    challenges.Add( ch_recruitRazorRat );
                }
            }

            return challenges;
        }

        public override string getName() {
            // The name follows the same specialism numbers as getSprite, with "Camp" for 0 or any
            // unknown value.
            if( specialism == 1 ) {
                return "Fortress " + location.shortName;
            } else if( specialism == 2 ) {
                return "Mage Camp " + location.shortName;
            } else if( specialism == 3 ) {
                return location.shortName + " Menagerie";
            } else if( specialism == 4 ) { 
                return "Empty Shipyard";
            } else if( specialism == 5 ) { 
                return location.shortName + " Shipyard";
            }
            return "Camp " + location.shortName;
        }

        public override void turnTick() {
            base.turnTick();

            // An army at 0 hp or marked dead is released here. The rebuild check below then sees
            // army as null in the same turn.
            if( this.army != null && ( this.army.hp == 0 || this.army.isDead ) ) {
                this.army = null;
            }

            // Only fortress and magic camps on an SG_Orc location rebuild their army.
            if( ( specialism == 1 || specialism == 2 ) && this.location.soc is SG_Orc ) {
                SG_Orc orc = ( SG_Orc ) this.location.soc;

                if( army == null ) {
                    this.armyRebuildTimer++;
                    // The timer must exceed the parameter. With a value of 3, counting the turn
                    // the army was lost as the first, a new army appears on the fourth turn
                    // without one.
                    if( this.armyRebuildTimer > this.map.param.socialGroup_orc_armyRebuildTimer ) {
                        this.army = new UM_OrcArmy( this.location, orc, this );
                        // The new army is registered in its location's unit list and in the map's
                        // unit list.
                        this.army.location.units.Add( this.army );
                        this.map.units.Add( this.army );
                        this.armyRebuildTimer = 0;
                    }
                }
            }



            // Defences regain 2 per turn and are then capped. For example, 49 against a maximum of
            // 50 becomes 51 and is clamped to 50. The cap also pulls defences down when the
            // maximum has fallen.
            if ( this.defences < this.getMaxDefence() ) {
                this.defences += 2;
            }
            if ( this.defences > this.getMaxDefence() ) {
                this.defences = this.getMaxDefence();
            }
        }

        public override double getMaxDefence() {
            double extra = 0;
            // Each Pr_OrcDefences property adds half its charge. For example, a charge of 20 adds
            // 10 on top of map.param.orc_maxCampDefence.
            foreach( Property p in this.location.properties ) {
                if( p is Pr_OrcDefences ) {
                    extra += p.charge / 2;
                }
            }
            return this.map.param.orc_maxCampDefence + extra;
        }
    }
}
