/*
 * Chooses a task for one infiltrator per call, in stages that each return once a challenge is
 * claimed: dark-empire priorities, spreading shadow, recruiting minions, infiltrating the target,
 * then raiding it. The stages read the target index held by the auto AI; if that location is
 * missing or is not a human settlement, only the generic fallback runs. Infiltration and raid
 * picks are random among the qualifying challenges. Raids are tried only when the target's own
 * infiltration is too slow and the target cannot feed its population.
 */
using System.Collections.Generic;

namespace Assets.Code {
	// The AI mind of an independant faction, or just the player sometimes.

	public class OverAI_Infiltrate : OverAI {

        public OverAI_Infiltrate(Overmind overmind) : base(overmind) {
        }

        public override void turnTick(UA ua) {

			World.log( "AI tick infiltrated on "+ua.getName() );

			List<Challenge> challenges = ua.getAllValidChallenges();

			Location target = map.locations[overmind.autoAI.target_infiltration];
			if ( target == null || ! (target.settlement is SettlementHuman) ) {
				fallback( ua );
				return;
			}
			SettlementHuman set = (SettlementHuman) target.settlement;

			Challenge bestChallenge = null;
			double bestChScore = 20; // Minimum


			// FIND EMPIRE PRIORITES
			foreach (Challenge ch in challenges) {
				if (ch.claimedBy != null) continue;

				// Empire and coronation challenges are taken whatever their utility; if several
				// qualify, the last one in the list wins.
				if (ch is Rt_DarkEmpire || ch is Ch_DarkCoronation ) {
					bestChallenge = ch;
				}

				if (ch is Rt_DarkCrusade ) {

					// Find the empire if crusade declared, and see if this society's military is less than 2/3rds empire
					Society darkEmpire = null;
					// If several societies are dark empires, the last one listed is the one
					// compared.
					foreach (SocialGroup sg in map.socialGroups) {
						Society s = sg as Society;
						if (s != null && s.isDarkEmpire) {
							darkEmpire = s;
						}
					}
					Society soc = ch.location.soc as Society;
					// Example: an empire military of 30 gives a cut-off of 19.8, so a society with
					// 15 joins the crusade and one with 25 does not.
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

			// SPREAD SHADOW
			bestChallenge = null;
			bestChScore = 20; // Minimum
			foreach (Challenge ch in challenges) {
				if (ch.claimedBy != null) continue;

				// Skips challenges whose estimated turns (complexity divided by progress per turn)
				// exceed 35.
				if ( ch.getComplexity() / ch.getProgressPerTurn( ua, null ) > 35 ) continue;

				if ( ch is Ch_Enshadow ||  ch is Ch_DarkWorship || ch is Ch_WellOfShadows ) {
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

			// GATHER MINIONS
			// Don't bother waiting for ironmen before getting hold of ogres
			foreach (Challenge ch in challenges) {
				// bestChScore is still 20, since a shadow pick would have returned.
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

			// INFILTRATE

			bool infilitratingTarget = false;
			int infiltrationIn = 0;
			foreach (Challenge ch in challenges) {
				if (ch.claimedBy != null) continue;
				Ch_Infiltrate infil = ch as Ch_Infiltrate;
				// Accepts infiltration at the target itself or at any non-city location one step
				// away from it.
				if ( infil != null && ( 
					ch.location.index == overmind.autoAI.target_infiltration || (!(ch.location.settlement is Set_City) && map.getStepDist(ch.location, map.locations[overmind.autoAI.target_infiltration]) == 1 ) )) {
					World.log( "AI tick infiltrate: See infiltrate target. Turns ("+(ch.getComplexity() / ch.getProgressPerTurn( ua, null )).ToString()+")" );
					// Challenges over 50 estimated turns are skipped; if that slow challenge is
					// the target's own, the raid step below is unlocked.
					if ( ch.getComplexity() / ch.getProgressPerTurn( ua, null ) > 50 ) {
						// wait to see if we can get it soon.
						if (infil.location.index == overmind.autoAI.target_infiltration) {
							infilitratingTarget = true;
						}
						continue;
					}
					infiltrationIn++;
					// Reservoir sampling: the nth qualifying challenge replaces the pick with
					// chance 1/n, so the third one wins with 1/3 and every candidate ends up
					// equally likely.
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

					// Reached only while the target generates less food than its population; here
					// any location one step away qualifies, cities included.
					infiltrationIn = 0;
					foreach (Challenge ch in challenges) {
						if (ch.claimedBy != null) continue;
						Ch_RaidPeriphery raid = ch as Ch_RaidPeriphery;
						if ( raid != null && ( 
							raid.location.index == overmind.autoAI.target_infiltration || map.getStepDist(ch.location, map.locations[overmind.autoAI.target_infiltration]) == 1 )) {
							// Raids use the tighter 35-turn limit.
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
				// Challenges this unit has already claimed stay eligible; only utility above 0 is
				// kept.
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
						// Clearing the challenge means an attack is chosen only when it scores
						// strictly higher than every challenge.
						bestChallenge = null;
					}
				}
			}
			
			if ( bestAttack != null ) {
				ua.task = new Task_AttackUnit( ua, bestAttack );
				return;
			}
			
			if ( bestChallenge == null ) return;

			// When already on site, the unit performs the challenge directly instead of travelling
			// first.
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
