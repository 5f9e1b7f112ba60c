/*
 * Implements a five-cost power cast on a location holding a Pr_LaughingTome property. It finds the
 * first location whose settlement is Set_TombOfGods. It then picks at random a human settlement
 * farther from that tomb than the target, or any human settlement if none is farther. It purges
 * existing tomes, leaves a Pr_HystericalTome at the target, places a new Pr_LaughingTome at the
 * pick, both at charge 100, and posts a message. With no tomb, or with no human settlement
 * anywhere, nothing is moved.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Code {
	public class P_HystericalTome : Power {
		

		public P_HystericalTome( Map map ) : base( map ) { }
		public override string getName() { return "Hysterical Tome"; }
		public override string getDesc() { return "Causes the Laughing Tome to jump to a new location randomly, leaving behind a 'Hysterical Tome' modifier, which will continue to inflict <b>madness</b> here, while the Tome itself spreads it in a new location"; }
		public override string getFlavour() { return "For a time, all was well. But eternity is a long time, and Iastur grew bored again."; }

		public override string getRestrictionText() {
			return "Must target a location with the Laughing King's Tome modifier";
		}
		public override Sprite getIconFore() { return map.world.iconStore.i_laughingTomeUpsideDown; }

		public override bool validTarget( Unit unit ) {
			return false;
		}
		public override bool validTarget( Location loc ) {
			foreach ( Property p in loc.properties ) {
				if ( p is Pr_LaughingTome ) {
					return true;
				}
			}
			return false;
		}

		public override int getCost() {
			return 5;
		}

		public override void cast( Unit u ) {
			base.cast( u );
		}
		public override void cast( Location loc ) {
			base.cast( loc );

			Location tomb = null;
			// The loop stops at the first tomb found, so only that one serves as the reference
			// point.
			foreach ( Location l in map.locations ) {
				if ( l.settlement is Set_TombOfGods ) {
					tomb = l;
					break;
				}
			}

			if ( tomb != null ) {

				//Ensure that it moves further from the tomb than now.
				int currentDist = map.getStepDist( tomb, loc );
				// These counters drive one-pass random picks: the n-th match replaces the held
				// choice when Next(n) returns 0, a 1-in-n chance. Each match therefore ends up
				// chosen with equal odds; with three matches, each is kept with probability one
				// third.
				int furtherLocCount = 0;
				Location furtherLoc = null;
				int anyHumanCount = 0;
				Location anyHumanTarget = null;
				foreach ( Location l in map.locations ) {
					if ( l.settlement is SettlementHuman ) {
						// Only settlements strictly farther from the tomb count; one at the same
						// distance does not.
						if ( map.getStepDist( l, tomb ) > currentDist ) {
							furtherLocCount++;
							if ( Eleven.random.Next( furtherLocCount ) == 0 ) {
								furtherLoc = l;
							}
						}
					}
					// Every human settlement also feeds the fallback pick, whatever its distance,
					// so the fallback may be the target itself.
					if ( l.settlement is SettlementHuman ) {
						anyHumanCount++;
						if ( Eleven.random.Next( anyHumanCount ) == 0 ) {
							anyHumanTarget = l;
						}
					}

				}

				// The farther pick wins whenever one exists. The fallback is used only when no
				// human settlement is farther from the tomb than the target.
				if ( furtherLoc != null ) {

					I_LaughingTome.purgeExisting( map );
					Pr_HystericalTome newProp = new Pr_HystericalTome( loc );
					newProp.charge = 100f;
					loc.properties.Add(newProp);
#pragma warning disable CS0618 // Type or member is obsolete
					Pr_LaughingTome newTome = new Pr_LaughingTome( furtherLoc ) { charge = 100f };
					furtherLoc.properties.Add( newTome );
#pragma warning restore CS0618 // Type or member is obsolete
					map.addUnifiedMessage( furtherLoc, null, "Laughing Tome moves", "The Laughing King's Tome moves further from the Tomb, to " + furtherLoc.getName( true ), UnifiedMessage.messageType.LAUGHING_TOME_MOVES );
				} else if ( anyHumanTarget != null ) {

					I_LaughingTome.purgeExisting( map );
					Pr_HystericalTome newProp = new Pr_HystericalTome( loc );
					newProp.charge = 100f;
					loc.properties.Add( newProp );

#pragma warning disable CS0618 // Type or member is obsolete
					Pr_LaughingTome newTome = new Pr_LaughingTome( anyHumanTarget );
#pragma warning restore CS0618 // Type or member is obsolete
					newTome.charge = 100f;
					anyHumanTarget.properties.Add( newTome );
					map.addUnifiedMessage( anyHumanTarget, null, "Laughing Tome moves", "The Laughing King's Tome randomly, to " + anyHumanTarget.getName( true ), UnifiedMessage.messageType.LAUGHING_TOME_MOVES );
				}

			}

		}
	}
}
