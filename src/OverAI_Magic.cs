/*
 * Chooses a task for one magic-focused agent per call, through ordered stages that each return as
 * soon as they set a task: the nearest charged volcano, dark-empire priorities, studying geomancy,
 * magician work or funding, recruiting minions when menace is high, infiltrating and raiding the
 * target, and a generic fallback. The leadMagician field is recomputed on each call as the agent
 * with the highest lore. An agent counts as a magician if it is that lead or has the arcane
 * knowledge trait. Magicians below geomancy mastery 3 seek secrets, research and vault gold, while
 * other agents hand their gold to a lead magician who is short of the research cost. A missing or
 * non-human infiltration target sends the unit straight to fallback.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code {
	// The AI mind of an independant faction, or just the player sometimes.

	public class OverAI_Magic : OverAI {
		public UA leadMagician = null;

        public OverAI_Magic(Overmind overmind) : base(overmind) {
        }

        public override void turnTick(UA ua) {

			World.log( "AI tick Magic on "+ua.getName() );
            // Throws if the unit is already performing a challenge in place, naming the unit and
            // that challenge.
            Task_PerformChallenge tch = ua.task as Task_PerformChallenge;
            if ( tch != null ) {
				throw new Exception(ua.getName() + " Cancelling "+tch.challenge.getName() );
			}

			List<Challenge> challenges = ua.getAllValidChallenges();

			Location target = map.locations[overmind.autoAI.target_infiltration];
			if ( target == null || ! (target.settlement is SettlementHuman) ) {
				fallback( ua );
				return;
			}
			SettlementHuman set = (SettlementHuman) target.settlement;

			int bestRange = -1;
			Challenge bestVolcanoInARC = null;

			// Find the nearest charged volcano
			foreach (Challenge ch in challenges) {
				if (ch.claimedBy != null) continue;

				Mg_Volcano volc = ch as Mg_Volcano;
				if (volc != null ) {
					// A volcano qualifies only when its locus charge is above 50 and it sits at a
					// human settlement; the nearest by step distance wins, and ties keep the first
					// one seen.
					if ( volc.locus.charge > 50 && volc.location.settlement is SettlementHuman) {

					if (volc.valid() && volc.validFor( ua ) ) {

						// Can get to a volcano with locus charged
						int dist = map.getStepDist( volc.location, ua.location );
						if (bestVolcanoInARC == null || dist < bestRange) {
							bestRange = dist;
							bestVolcanoInARC = volc;
						}
						}
					}
				}
			}

			if ( bestVolcanoInARC != null ) {
				World.log("Magic AI should begin casting");
				// When the arcane fortress level at the volcano's location is above 50, the unit
				// goes to cast at once. Otherwise it goes to the Mg_AraneFortress challenge, or
				// casts anyway if that challenge is claimed. If no such challenge exists, the
				// search falls through to the later stages.
				if ( bestVolcanoInARC.location.getStandardPropertyLevel( Property.standardProperties.ARCANE_FORTRESS ) > 50 ) {
					ua.task = new Task_GoToPerformChallenge( bestVolcanoInARC );
					World.log("Magic AI order go perform challenge");
					return;

				} else {
					foreach (Challenge ch in bestVolcanoInARC.location.GetChallenges()) {
						if (ch is Mg_AraneFortress) {
							if (ch.claimedBy == null) {
								ua.task = new Task_GoToPerformChallenge( ch );
								return;
							} else {
								ua.task = new Task_GoToPerformChallenge( bestVolcanoInARC );
								return;
							}
						}
					}
				}
			
			}
				
				
			// FIND EMPIRE PRIORITIES
			Challenge bestChallenge = null;
			double bestChScore = 1; // Minimum
			foreach (Challenge ch in challenges) {
				if (ch.claimedBy != null) continue;

				// Taken whatever its utility; with several, the last one in the list wins.
				if (ch is Rt_DarkEmpire || ch is Ch_DarkCoronation ) {
					bestChallenge = ch;
				}

				if (ch is Rt_DarkCrusade ) {

					// Find the empire if crusade declared, and see if this society's military is less than 2/3rds empire
					Society darkEmpire = null;
					foreach (SocialGroup sg in map.socialGroups) {
						Society s = sg as Society;
						if (s != null && s.isDarkEmpire) {
							darkEmpire = s;
						}
					}
					Society soc = ch.location.soc as Society;
					// The crusade is joined when this society's military is under 66% of the last
					// dark empire found, for example 15 against 30 (a cut-off of 19.8).
					if (soc != null && darkEmpire != null && soc.currentMilitary < darkEmpire.currentMilitary * 0.66) {
						bestChallenge = ch;
					}
				}
			}
			if ( bestChallenge != null ) {
				bestChallenge.claimedBy = ua;
				ua.task = new Task_GoToPerformChallenge( bestChallenge );
				return;
			}

			// DO RITUALS

			foreach (Ritual rit in ua.rituals) {
				// Only a valid study-geomancy ritual is used, and it is performed where the unit
				// stands, without travel.
				if ( rit.valid() && rit.validFor( ua ) ) {
					if (rit is Rt_StudyGeomancy) {
						ua.task = new Task_PerformChallenge( rit );
						return;

					}
				}
			}



			// Identify the lead magician
			leadMagician = null;
			foreach (Unit un in map.overmind.agents) {
				UA u = un as UA;

				if (u != null ) {
					// The strict comparison keeps the first agent on ties; units that are not UA
					// are skipped.
					if (leadMagician == null || u.getStatLore() > leadMagician.getStatLore()) {
						leadMagician = u;
					}
				}
			}

			bool thisIsTheMagician = false;
			if ( leadMagician == ua ) thisIsTheMagician = true;

			// The arcane knowledge trait makes any agent a magician, even if another agent has
			// more lore.
			foreach (Trait t in ua.person.traits) {
				if (t is T_ArcaneKnowledge) {
					thisIsTheMagician = true;
				}
			}

			if ( thisIsTheMagician && ua.getGeomancyMastery() < 3) {
				World.log("Magic AI am magic "+ua.getName());

				// GATHER secrets
				bestChallenge = null;
				// Starting at -100000 accepts any secret whose utility is above that floor.
				bestChScore = -100000;
				foreach (Challenge ch in challenges) {
					if (ch.claimedBy != null) continue;

					if (ch is Ch_LearnSecret ) {
						double utility = ua.getChallengeUtility( ch );
						if ( utility > bestChScore ) { 
							bestChScore = utility;
							bestChallenge = ch;
						}
					}
				}
				if ( bestChallenge != null ) {
					bestChallenge.claimedBy = ua;
					ua.task = new Task_GoToPerformChallenge( bestChallenge );
					World.log("Magic secret order: "+ua.getName());

					return;
				}

				// GATHER RESEARCH
				foreach (Challenge ch in challenges) {
					// bestChScore is still -100000 here, because a secret pick would have
					// returned.
					if (ch.claimedBy != null) continue;

					if (ch is Ch_UndertakeResearch ) {
						double utility = ua.getChallengeUtility( ch );
						if ( utility > bestChScore ) { 
							bestChScore = utility;
							bestChallenge = ch;
						}
					}
				}
				if ( bestChallenge != null ) {
					bestChallenge.claimedBy = ua;
					ua.task = new Task_GoToPerformChallenge( bestChallenge );
					World.log("Magic research order: "+ua.getName());
					return;
				}

				
				// EXTORT CASH
				if ( ua.person.gold < map.param.ch_researchCost ) {
					// Only vaults whose settlement ruler holds more than 50 gold count, and only
					// while the unit cannot afford research.
					foreach (Challenge ch in challenges) {
						if (ch.claimedBy != null) continue;
						bool relevantLoot = (ch is Ch_AccessVault && (ch.location.settlement as SettlementHuman)?.ruler != null && (ch.location.settlement as SettlementHuman).ruler.gold > 50 );
						if ( relevantLoot ) {
							double utility = ua.getChallengeUtility( ch );
							if ( utility > bestChScore ) { 
								bestChScore = utility;
								bestChallenge = ch;
							}
						}
					}
					if ( bestChallenge != null ) {
						bestChallenge.claimedBy = ua;
						ua.task = new Task_GoToPerformChallenge( bestChallenge );
						World.log("Magic looting cash order: "+ua.getName());
						return;

					}
				}


			} else if (leadMagician != null && leadMagician.person.gold < map.param.ch_researchCost) {

				// Give cash to the lead magician
				leadMagician.person.gold += ua.person.gold;
				// All of this agent's gold goes to the lead magician, so the check below passes
				// whenever the research cost is above 0.
				ua.person.gold = 0;
					
				// EXTORT CASH
				if ( ua.person.gold < map.param.ch_researchCost ) {
					// bestChScore still holds 1 from the empire step, so a vault needs utility
					// above 1 here.
					foreach (Challenge ch in challenges) {
						if (ch.claimedBy != null) continue;
						bool relevantLoot = (ch is Ch_AccessVault && (ch.location.settlement as SettlementHuman)?.ruler != null && (ch.location.settlement as SettlementHuman).ruler.gold > 50 );
						if ( relevantLoot ) {
							double utility = ua.getChallengeUtility( ch );
							if ( utility > bestChScore ) { 
								bestChScore = utility;
								bestChallenge = ch;
							}
						}
					}
					if ( bestChallenge != null ) {
						bestChallenge.claimedBy = ua;
						ua.task = new Task_GoToPerformChallenge( bestChallenge );
						World.log("Magic looting cash order: "+ua.getName());
						return;

					}
				}
			}

			// FIGHT SPIES
			if ( ua.menace > 20) {

				// GATHER MINIONS
				bestChallenge = null;
				// Minions are recruited only when menace exceeds 20, with a utility floor of 20
				// and a 35-turn limit.
				bestChScore = 20; // Minimum
				foreach (Challenge ch in challenges) {
					if (ch.claimedBy != null) continue;

					if ( ch.getComplexity() / ch.getProgressPerTurn( ua, null ) > 35 ) continue;

					if (ch is Ch_RecruitMinion || ch is Ch_RecruitOgre) {
						double utility = ua.getChallengeUtility( ch );
						if ( utility > bestChScore ) { 
							bestChScore = utility;
							bestChallenge = ch;
						}
					}
				}
				if ( bestChallenge != null ) {
					bestChallenge.claimedBy = ua;
					ua.task = new Task_GoToPerformChallenge( bestChallenge );
					return;
				}
			}
			// INFILTRATE

			bool infilitratingTarget = false;
			int infiltrationIn = 0;
			foreach (Challenge ch in challenges) {
				if (ch.claimedBy != null) continue;
				Ch_Infiltrate infil = ch as Ch_Infiltrate;
				if ( infil != null && ( 
					ch.location.index == overmind.autoAI.target_infiltration || (!(ch.location.settlement is Set_City) && map.getStepDist(ch.location, map.locations[overmind.autoAI.target_infiltration]) == 1 ) )) {
					World.log( "AI tick infiltrate: See infiltrate target. Turns ("+(ch.getComplexity() / ch.getProgressPerTurn( ua, null )).ToString()+")" );
					// The limit here is 60 estimated turns; a slower challenge at the target
					// itself unlocks raiding.
					if ( ch.getComplexity() / ch.getProgressPerTurn( ua, null ) > 60 ) {
						// wait to see if we can get it soon.
						if (infil.location.index == overmind.autoAI.target_infiltration) {
							infilitratingTarget = true;
						}
						continue;
					}
					infiltrationIn++;
					// Picks evenly among the qualifying infiltrations: the nth one replaces the
					// pick with chance 1/n.
					if (Eleven.random.Next(infiltrationIn) == 0) {
						bestChallenge = ch;
					}
				}
			}

			if ( bestChallenge != null ) {
				bestChallenge.claimedBy = ua;
				ua.task = new Task_GoToPerformChallenge( bestChallenge );
				return;
			}


			if (infilitratingTarget) {
				// Not got a good challenge. so let's wait till' we can start butchering the place.
				// Look for raid challenges while there is no food.
				if (set.getFoodGenerated( null ) < set.population) {

					// Raids happen only while the target's food generated is below its population,
					// and only within 35 turns.
					infiltrationIn = 0;
					foreach (Challenge ch in challenges) {
						if (ch.claimedBy != null) continue;
						Ch_RaidPeriphery raid = ch as Ch_RaidPeriphery;
						if ( raid != null && ( 
							raid.location.index == overmind.autoAI.target_infiltration || map.getStepDist(ch.location, map.locations[overmind.autoAI.target_infiltration]) == 1 )) {
							if ( raid.getComplexity() / raid.getProgressPerTurn( ua, null ) > 35 ) {
								continue;
							}
							infiltrationIn++;
							if (Eleven.random.Next(infiltrationIn) == 0) {
								bestChallenge = raid;
							}
						}
					}

					if ( bestChallenge != null ) {
						bestChallenge.claimedBy = ua;
						ua.task = new Task_GoToPerformChallenge( bestChallenge );
						return;
					}
				}

			}



			fallback( ua );

		}

		public void fallback( UA ua ) {
			List<Challenge> challenges = ua.getVisibleChallenges();
			List<Unit> units = ua.getVisibleUnits();

			double bestScore = 0;
			Unit bestAttack = null;
			Challenge bestChallenge = null;

			// FIND OTHER CHALLENGES
			foreach (Challenge ch in challenges) {
				// The unit's own claims stay eligible; utility must exceed 0.
				if (ch.claimedBy != null && ch.claimedBy != ua) continue;
				if (ch.valid() && ch.validFor( ua ) ) {
					double cScore = ua.getChallengeUtility( ch );
					if ( cScore > bestScore ) {
						bestScore = cScore;
						bestChallenge = ch;
					}
				}
			}
			foreach (Unit u in units) {
				if (u is UA) {
					double aScore = ua.getAttackUility( u );
					if (aScore > bestScore) {
						bestScore = aScore;
						bestAttack = u;
						// An attack must strictly beat every challenge's score to be chosen, and
						// attacks claim nothing.
						bestChallenge = null;
					}
				}
			}
			
			if ( bestAttack != null ) {
				ua.task = new Task_AttackUnit( ua, bestAttack );
				return;
			}
			
			if ( bestChallenge == null ) return;

			// On site the challenge is performed directly; otherwise the unit travels to it first.
			if ( bestChallenge.location == ua.location ) {
				bestChallenge.claimedBy = ua;
				ua.task = new Task_PerformChallenge( bestChallenge );
				return;
			} else {
				bestChallenge.claimedBy = ua;
				ua.task = new Task_GoToPerformChallenge( bestChallenge );
			}

		}

	}
}
