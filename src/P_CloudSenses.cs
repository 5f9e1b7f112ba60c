/*
 * Implements a one-cost power that sets back the progress of a unit performing a challenge. It
 * refuses the chosen one as a target and never accepts a location.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Code {
	public class P_CloudSenses : Power {

		public P_CloudSenses( Map map ) : base( map ) { }

		public override string getName() { return "Cloud Senses"; }
		public override string getDesc() { return "Causes a unit engaged in a task to lose up to " + map.param.power_cloudSenseHit.ToString() + " progress towards this task"; }
		public override Sprite getIconFore() { return map.world.iconStore.enshadow; }

		public override bool validTarget( Unit unit ) {
			if ( unit == map.awarenessManager.getChosenOne() ) return false;
			if ( unit.task is Task_PerformChallenge ) {
				return true;
			} 
			return false;
		}
		public override bool validTarget( Location loc ) {
			return false;
		}

		public override int getCost() {
			return 1;
		}

		/// <summary>
		/// The task type is checked again, so the cast changes nothing if the unit is no longer
		/// performing a challenge.
		/// </summary>
		public override void cast( Unit unit ) {
			base.cast( unit );
			if ( unit.task is Task_PerformChallenge tpc ) {
				// Progress is floored at 0: progress 5 with a hit of 10 ends at 0, not -5.
				tpc.progress = Math.Max( 0, tpc.progress - map.param.power_cloudSenseHit );
			}
		}

		public override void cast( Location loc ) {
			base.cast( loc );
		}

		public override string getFlavour() { return "The eyes fog and the ears ring. Progress is difficult with these distractions, but it is maddeningly impossible to find their source."; }

		public override string getRestrictionText() {
			return "Must be cast on a unit performing a challenge, cannot target the Chosen One";
		}
	}
}
