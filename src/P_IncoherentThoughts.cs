/*
 * Implements a three-cost power that replaces the task of a UA performing a challenge with a
 * three-turn Task_Disrupted. It refuses any unit whose person has the T_ChosenOne trait.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Code {
	public class P_IncoherentThoughts : Power {

		public P_IncoherentThoughts( Map map ) : base( map ) { }

		public override string getName() { return "Incoherent Thoughts"; }
		public override string getDesc() { return "Causes a unit to be disrupted for 3 turns, cancelling their current task and rendering them unable to take action temporarily."; }
		public override Sprite getIconFore() { return map.world.iconStore.incoherentThoughts; }

		public override bool validTarget( Unit unit ) {
			// Both conditions must hold: a non-UA unit performing a challenge is refused, and so
			// is a UA doing anything else.
			if ( unit.task is Task_PerformChallenge && unit is UA ua ) {
				foreach ( Trait t in ua.person.traits ) {
					if ( t is T_ChosenOne ) return false;
				}
				return true;
			}
			return false;
		}
		public override bool validTarget( Location loc ) {
			return false;
		}

		public override int getCost() {
			return 3;
		}

		public override void cast( Unit unit ) {
			base.cast( unit );
			// Assigning the new task drops the challenge task from the unit outright.
			unit.task = new Task_Disrupted( 3 );
		}
		public override void cast( Location loc ) {
			base.cast( loc );
		}
		public override string getFlavour() { return "Constant pictures, flashes of far off landscapes with impossible cities, unceasing chattering, the hero's mind is beset by sounds and images, drowning any attempt at progress until they die down."; }

		public override string getRestrictionText() {
			return "Must be cast on a unit performing a challenge, cannot target the Chosen One";
		}
	}
}
