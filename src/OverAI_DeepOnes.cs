/*
 * Assigns one Deep Ones agent a task per call by scanning every location. An unclaimed propagation
 * challenge at a sanctum is taken as soon as it is seen, ahead of any cult work. Otherwise each
 * cult is checked in turn for call of the deep, conceal, fake, power, and then infiltration of a
 * neighbouring settlement, before the next cult is looked at. If nothing is found, control passes
 * to the shadow AI held by the auto AI.
 */
using System.Collections.Generic;

namespace Assets.Code {
	// The AI mind of an independant faction, or just the player sometimes.

	public class OverAI_DeepOnes : OverAI {

        public OverAI_DeepOnes(Overmind overmind) : base(overmind) {
        }

        public override void turnTick(UA ua) {

			List<Pr_DeepOneCult> cults = new List<Pr_DeepOneCult>();

			// Find all the cult properties, and also find sanctuaries.

			foreach (Location l in map.locations) {

				Set_DeepOneSanctum s = l.settlement as Set_DeepOneSanctum;
				if (s != null) {
					// Only the first sub-settlement is inspected for the sanctum.
					if (s.subs.Count > 0 && s.subs[0] is Sub_Deep_Sanctum) {
						Sub_Deep_Sanctum sanc = (Sub_Deep_Sanctum)s.subs[0];

						foreach (Challenge ch in sanc.challenges) {
							if ( ch is Ch_DeepOnesPropagation && ch.claimedBy == null) {
								ch.claimedBy = ua;
								ua.task = new Task_GoToPerformChallenge( ch );
								return;
							}
						}
					}
				}


				foreach (Property p in l.properties) {
					Pr_DeepOneCult cult = p as Pr_DeepOneCult;
					if (cult != null) {
						cults.Add( cult );
					}
				}
			}

			// CALL OF THE DEEP, QUICK MATURATION
			foreach ( Pr_DeepOneCult cult in cults ) {
				// These branches are exclusive: call of the deep comes first, then a profile above
				// 25 picks conceal, then a menace above 25 picks fake.
				if ( cult.callOfTheDeep.valid() && cult.callOfTheDeep.validFor( ua ) && cult.callOfTheDeep.claimedBy == null ) {
					cult.callOfTheDeep.claimedBy = ua;
					ua.task = new Task_GoToPerformChallenge( cult.callOfTheDeep );
					return;
				} else if (cult.profile > 25 && cult.conceal.claimedBy == null) {
					cult.conceal.claimedBy = ua;
					ua.task = new Task_GoToPerformChallenge( cult.conceal );
					return;

				} else if (cult.menace > 25 && cult.fake.claimedBy == null) {
					cult.fake.claimedBy = ua;
					ua.task = new Task_GoToPerformChallenge( cult.fake );
					return;

				} else if ( cult.acceleratedMaturation < 20 ) {

					// Power challenges are sought only while accelerated maturation is under 20.
					foreach (Challenge ch in cult.challenges) {
						if ( ch.valid() && ch.validFor( ua ) && ch is Ch_PowerDeepOnes && ch.claimedBy == null ) {
							ch.claimedBy = ua;
							ua.task = new Task_GoToPerformChallenge( ch );
							return;
						}
					}
				}

				// Intrigue must exceed 1. Because this runs inside each cult's turn, the first
				// cult's infiltration outranks a later cult's call of the deep.
				if (ua.getStatIntrigue() > 1) {

					// INFILTRATE LOCAL SETTLEMENT

					foreach (Location loc in cult.location.getNeighbours()) {
						Set_MinorHuman set = loc.settlement as Set_MinorHuman;
						// Only minor human settlements in a society, with shadow under 0.5 and
						// infiltration under 1, are infiltrated.
						if (set != null && loc.soc is Society && loc.settlement.shadow < 0.5 && set.infiltration < 1 ) {
							foreach (Challenge ch in loc.GetChallenges()) {
								Ch_Infiltrate inf = ch as Ch_Infiltrate;
								if (inf != null) {
									if (inf.claimedBy == null ) {
										inf.claimedBy = ua;
										ua.task = new Task_GoToPerformChallenge( inf );
										return;
									}
								}
							}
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
