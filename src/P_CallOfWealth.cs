/*
 * Implements a power cast on a decadent human settlement that still has room to grow. It picks the
 * poorest, most populous and nearest human settlement and sends part of its population toward the
 * target as a lured crowd unit. validTarget filters targets, and cast does the scoring. Cast also
 * sizes the crowd against the target's free room, then moves the people out of the source and into
 * the new unit.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Code {
	public class P_CallOfWealth : Power {

		public P_CallOfWealth(Map map) : base(map) { }
		public override string getName() { return "Call of Wealth"; }
		public override string getDesc() { return "Lures humans from nearby settlements to a chosen <b>Decadent</b> location, letting you consume them when you are ready"; }

		public override Sprite getIconFore() { return map.world.textureStore.unit_refugees; }

		public override bool validTarget( Unit unit ) {
			return false;
		}
		public override bool validTarget( Location loc ) {

			if ( loc.settlement is SettlementHuman sh ) {
				// Settlements at or above three quarters of their cap are refused: with a cap of
				// 20, population 15 fails and 14 passes.
				if ( sh.population >= sh.getMaxPopulation() * 0.75f ) {
					return false;
				}
				foreach ( Property p in loc.properties ) {
					if ( p is Pr_Mammon_Decadence ) {
						return true;
					}
				}

			}
			return false;
		}

		public override int getCost() {
			return map.param.power_callOfTheMountainCost;
		}

		public override void cast( Location loc ) {
			base.cast( loc );

			//Find the poorest location, using a weighted score for poverty & distance.
			Location best = null;
			double bestVal = 0;
			foreach ( Location l in map.locations ) {
				if ( l == loc ) continue; //No 'self' healing for less cost.
				if ( l.settlement is SettlementHuman sh ) {

					if ( sh.prosperity < 1f ) {
						// The score is poverty times population over step distance: prosperity
						// 0.5, population 10 and distance 5 give 0.5 * 10 / 5 = 1. A settlement at
						// prosperity 1 or above is never a candidate.
						double val = 1f - sh.prosperity;
						val *= sh.population;
						val /= map.getStepDist( l, loc );
						// The null check lets the first candidate win even when its score is 0.
						if ( val > bestVal || best == null ) {
							bestVal = val;
							best = l;
						}
					}
				}
			}
			if ( best != null && best.settlement is SettlementHuman sh2 ) {
				// Crowd size is the source population times the configured fraction, truncated,
				// then capped at the target's free room so the target cannot be overfilled. A
				// result under 1 ends the cast with no crowd.
				int count = (int)( sh2.population * map.param.power_callOfWealthPercentage );
				if ( loc.settlement is SettlementHuman sh && count > sh.getMaxPopulation() - sh.population ) {
					count = sh.getMaxPopulation() - sh.population;
				}
				if ( count < 1 ) {
					return;
				}
				//Create the crowd
				UM_LuredCrowd luredCrowd = new UM_LuredCrowd( best, best.soc, 0, loc.index );

				luredCrowd.addPopulation( best, count );
				best.units.Add( luredCrowd ); map.units.Add( luredCrowd );
				// The crowd is registered in both the location's and the map's unit lists before
				// its people are taken out of the source.
				sh2.population -= count;
				GraphicalMap.panTo( best.hex );
				GraphicalMap.selectedUnit = luredCrowd;


			}
		}

		public override string getFlavour() { return "The ebb and flow of wealth may seem random, but it is all following a great system, too vast for a human to comprehend"; }

		public override string getRestrictionText() {
			return "Must be cast on a human settlement at less than 75% of its maximum population, and with the decadence modifier";
		}
	}
}
