/*
 * Implements a three-cost power that can target any location and adds a Pr_FleetingServant
 * property to it. Units are never valid targets.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Code {
	public class P_FleetingServant : Power {

		public P_FleetingServant( Map map ) : base( map ) { }

		public override string getName() { return "Fleeting Servant"; }
		public override string getDesc() { return "Creates a `Fleeting Servant' modifier on a given location as a distraction. Heroes will believe it to be a threat (It has " + map.param.ch_purgeFleetingServantProfile + " profile and " + map.param.ch_purgeFleetingServantMenace + " menace), and may engage in a short quest to defeat it, wasting their time and efforts."; }
		public override string getFlavour() { return "It's hard to tell which the real enemies are, and what are just tricks of the light, as the shadows dance and the candle flickers."; }
		public override string getRestrictionText() {
			return "Must target a location.";
		}
		public override Sprite getIconFore() { return map.world.iconStore.fleetingServant; }

		public override bool validTarget( Unit unit ) {
			return false;
		}
		public override bool validTarget( Location loc ) {
			return true;
		}

		public override int getCost() {
			return 3;
		}

		public override void cast( Unit u ) {
			base.cast( u );
		}
		public override void cast( Location loc ) {
			base.cast( loc );
			Property servant = new Pr_FleetingServant( loc );
			// The property starts at a charge of 40.
			servant.charge = 40;
			// A new property object is added on every cast, so repeated casts on one location add
			// separate servants instead of refreshing one.
			loc.properties.Add( servant );
		}
	}
}
