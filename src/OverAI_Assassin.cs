/*
 * Picks a task for one assassin agent per call, trying in order: recruiting minions, enshadowing,
 * hunting the chosen one, then a generic fallback. The two challenge stages consider only
 * unclaimed challenges, and they claim their pick before returning so that later agents pass over
 * it. If the infiltration target location is missing or is not a human settlement, only the
 * fallback runs.
 */
using System.Collections.Generic;

namespace Assets.Code {
	// The AI mind of an independant faction, or just the player sometimes.

	public class OverAI_Assassin : OverAI {

        public OverAI_Assassin(Overmind overmind) : base(overmind) {
        }

        public override void turnTick(UA ua) {

			List<Challenge> challenges = ua.getAllValidChallenges();

			Location target = map.locations[overmind.autoAI.target_infiltration];
			if ( target == null || ! (target.settlement is SettlementHuman) ) {
				fallback( ua );
				return;
			}
			SettlementHuman set = (SettlementHuman) target.settlement;

			Challenge bestChallenge = null;
			// Only utility strictly above 20 qualifies; below that the unit moves on to the next
			// stage.
			double bestChScore = 20; // Minimum


			// GATHER MINIONS
			// Don't bother waiting for ironmen before getting hold of ogres
			foreach (Challenge ch in challenges) {
				if (ch.claimedBy != null) continue;

				// Complexity divided by progress per turn estimates the turns to finish:
				// complexity 100 at progress 2 gives 50, which is above 35, so the challenge is
				// skipped.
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

			// ENSHADOW
			foreach (Challenge ch in challenges) {
				// bestChScore is still 20 here, because a minion pick would already have returned.
				if (ch.claimedBy != null) continue;

				if ( ch.getComplexity() / ch.getProgressPerTurn( ua, null ) > 35 ) continue;

				if (ch is Ch_Enshadow) {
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

			// HUNT THE CHOSEN ONE
			if (map.awarenessManager.getChosenOne() != null) {
				// Only a chosen one of level 3 or higher is made an attack target.
				if ( map.awarenessManager.getChosenOne().person.level >= 3) {
					ua.task = new Task_AttackUnit(ua, map.awarenessManager.getChosenOne());
				}
			}

			fallback( ua );

		}

		/// <summary>
		/// Last-resort choice between the best valid visible challenge that no other unit has
		/// claimed and the best visible agent to attack.
		/// </summary>
		public void fallback( UA ua ) {
			List<Challenge> challenges = ua.getVisibleChallenges();
			List<Unit> units = ua.getVisibleUnits();

			double bestScore = 0;
			Unit bestAttack = null;
			Challenge bestChallenge = null;

			// FIND OTHER CHALLENGES
			foreach (Challenge ch in challenges) {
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
						bestChallenge = null;
					}
				}
			}
			
			if ( bestAttack != null ) {
				ua.task = new Task_AttackUnit( ua, bestAttack );
				return;
			}
			
			if ( bestChallenge == null ) return;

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
