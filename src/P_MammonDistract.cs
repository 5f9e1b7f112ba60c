/*
 * Implements a one-cost power cast on a commandable unit whose person has enough gold. The unit
 * must stand at, or next to, a location with a Pr_MammonsInfluence property. Casting spends that
 * gold and gives each non-commandable UAG at the same location a three-turn Task_Disrupted.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Code {
	public class P_MammonDistract : Power {

		public P_MammonDistract( Map map ) : base( map ) { }
		public override string getName() { return "Distraction"; }
		public override string getDesc() { return "Causes one of your agents to use " + map.param.power_mammonDistractGoldCost + " of their <b>gold</b> to distract all nearby heroes (interrupts their current task, disrupts for 3 turns)"; }
		public override Sprite getIconFore() { return map.world.iconStore.mammonDistract; }

		public override bool validTarget( Unit unit ) {
			bool found = false;
			// The unit's own location is checked first; neighbours are searched only when it lacks
			// the property.
			foreach ( Property p in unit.location.properties ) {
				if ( p is Pr_MammonsInfluence ) {
					found = true;
				}
			}
			if ( !found ) {
				foreach ( Location l in unit.location.getNeighbours() ) {
					// The scan of further neighbours stops once one with the property has been
					// found.
					if ( found ) break;
					foreach ( Property p in l.properties ) {
						if ( p is Pr_MammonsInfluence ) {
							found = true;
						}
					}
				}
			}

			if ( !found ) {
				return false;
			}

			// Gold equal to the cost is enough: 10 gold against a cost of 10 passes.
			return unit.isCommandable() && unit.person != null && unit.person.gold >= map.param.power_mammonDistractGoldCost;
		}
		public override bool validTarget( Location loc ) {
			return false;
		}

		public override int getCost() {
			return 1;
		}

		public override void cast( Unit unit ) {
			base.cast( unit );
			unit.person.addGold( -map.param.power_mammonDistractGoldCost );
			// Only units in the caster's own location are disrupted, even when the influence was
			// found on a neighbour. Commandable units and non-UAG units are skipped.
			foreach ( Unit u in unit.location.units ) {
				if ( !u.isCommandable() && u is UAG ) {
					u.task = new Task_Disrupted( 3 );
				}
			}
		}
		public override void cast( Location loc ) {
			base.cast( loc );
		}
		public override string getFlavour() { return "Gold becomes deeply intoxicating, to those under Mammon's Influence. Even the strong-willed find themselves unable to focus when the temptation of wealth is at hand. Possibly somehow even worse, is the envy towards the gold of others, and the inability to not long to possess what others have."; }

		public override string getRestrictionText() {
			return "Must be cast on an agent with at least " + map.param.power_mammonDistractGoldCost + " <b>gold</b>, in a location under or adjacent to <b>Mammon's Influence</b>";
		}
	}
}
