/*
 * Assigns one Ophanim agent a task per call. Unclaimed root-out-doubters or sectarian-violence
 * challenges on any doubt property come first. Otherwise, in a society that is neither a dark
 * empire nor Ophanim controlled, it may send the unit to infiltrate a randomly chosen minor human
 * settlement among the society's last-turn locations. Units in such controlled societies get no
 * new task, and every other case falls to the shadow AI.
 */
using System.Collections.Generic;

namespace Assets.Code {
	// The AI mind of an independant faction, or just the player sometimes.

	public class OverAI_Ophanim : OverAI {

        public OverAI_Ophanim(Overmind overmind) : base(overmind) {
        }

        public override void turnTick(UA ua) {

			List<Pr_Opha_Faith> faiths = new List<Pr_Opha_Faith>();
			List<Pr_Opha_Doubt> doubts = new List<Pr_Opha_Doubt>();

			// Find all the faith and doubt properties.

			foreach (Location l in map.locations) {

				foreach (Property p in l.properties) {
					
					Pr_Opha_Faith fa = p as Pr_Opha_Faith;
					if (fa != null) {
						faiths.Add( fa );
					}

					Pr_Opha_Doubt db = p as Pr_Opha_Doubt;
					if (db != null) {
						doubts.Add( db );
					}
				}
			}

			// Deal with doubt.

			foreach (Pr_Opha_Doubt do1 in doubts) {

				// The claimedBy check requires the challenge to be unclaimed, so only doubt
				// work nobody has taken is picked up.
				foreach (Challenge c in do1.getChallenges() ) {
					if ( c is Ch_RootOutDoubters || c is Ch_SectarianViolence ) {
						if (c.claimedBy == null) {
							ua.task = new Task_GoToPerformChallenge( c );
							return;
						}
					}
				}
			}

			Society society = ua.location.soc as Society;
			if (society != null) {

				if (society.isDarkEmpire || society.isOphanimControlled) return;


				bool wontInfolitrate = false;
				bool wouldInfolitrate = false;

				int soutT = 0;
				Set_MinorHuman targetSettlement = null;

				foreach (Location l in society.lastTurnLocs) {
					Set_MinorHuman minor = l.settlement as Set_MinorHuman;
					if ( minor != null) {

						// A single minor settlement already partly infiltrated stops infiltration
						// across the whole society.
						if (minor.infiltration > 0) {
							wontInfolitrate = true;
						}
						soutT++;

						// Reservoir sampling gives each minor settlement an equal chance of being
						// the target.
						if (Eleven.random.Next( soutT ) == 0) {
							targetSettlement = minor;
						}
					}

					if (l.settlement != null && l.settlement.shadow > 0.0) {
						wouldInfolitrate = true;
					}
				}

				// Needs some settlement with shadow above 0, no infiltration started anywhere, and
				// a target; the first infiltrate challenge at the target is taken.
				if ( wouldInfolitrate && !wontInfolitrate && targetSettlement != null) {
					foreach (Challenge c in targetSettlement.getChallenges()) {

						if ( c is Ch_Infiltrate) {
							ua.task = new Task_GoToPerformChallenge( c );
							return;
						}
					}
				}
			}

			fallback( ua );

		}

		public void fallback( UA ua ) {
			map.overmind.autoAI.aiShadow.turnTick( ua );
		}
	}
}
