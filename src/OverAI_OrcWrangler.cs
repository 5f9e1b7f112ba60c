/*
 * Assigns one orc-handling agent a task per call, in stages that each claim their pick and return.
 * The stages are recruiting minions or ogres, then Ch_Orcs_Expand where the orcs' highest attack
 * threat is under 0.75, then subjugating orcs at locations whose social group the auto AI marks as
 * a target. If none applies, a generic fallback weighs the best visible challenge against the best
 * visible agent to attack.
 */
using System.Collections.Generic;

namespace Assets.Code {
	// The AI mind of an independant faction, or just the player sometimes.

	public class OverAI_OrcWrangler : OverAI {

        public OverAI_OrcWrangler(Overmind overmind) : base(overmind) {
        }

        public override void turnTick(UA ua) {
            List<Challenge> challenges = ua.getAllValidChallenges();

            Challenge bestChallenge = null;
			// Utility must exceed 20, and no turns-to-finish limit is applied here.
			double bestChScore = 20; // Minimum


			// GATHER MINIONS
			// Don't bother waiting for ironmen before getting hold of ogres
			foreach (Challenge ch in challenges) {
				if (ch.claimedBy != null) continue;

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

			// TAKE CONTROL OF COUNTRIESIDE
			foreach (Challenge ch in challenges) {
				if (ch.claimedBy != null) continue;
				if ( ch is Ch_Orcs_Expand ) {
					Ch_Orcs_Expand orcs = (Ch_Orcs_Expand) ch;
					// If several expansions qualify, the last one in the list is taken, not the
					// best.
					if (orcs.orcs.data_highestAttackThreat < 0.75 ) {
						bestChallenge = ch;
					} 
				} 
			}

			if ( bestChallenge != null ) {
				bestChallenge.claimedBy = ua;
				ua.task = new Task_GoToPerformChallenge( bestChallenge );
				return;
			}

			int lootT = 0;
			foreach (Challenge challenge in challenges) {
				if (challenge.claimedBy == null) {
					Ch_Subjugate_Orcs sub = challenge as Ch_Subjugate_Orcs;
					if (sub != null && sub.location.soc != null && overmind.autoAI.sgIsATarget( sub.location.soc.index ) ) {
						lootT++;
						// Reservoir sampling: the nth eligible subjugation replaces the pick with
						// chance 1/n, so each one is equally likely.
						if (Eleven.random.Next( lootT ) == 0 ) {
							bestChallenge = challenge;
						}
					}
				}
			}
			if (bestChallenge != null) {
				bestChallenge.claimedBy = ua;
				ua.task = new Task_GoToPerformChallenge( bestChallenge );
				return;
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
				// Challenges this unit has claimed stay eligible; utility must be above 0.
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
						// Dropping the challenge means only a strictly better attack wins, and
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

			// On site the challenge is done directly; otherwise the unit travels to it.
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
