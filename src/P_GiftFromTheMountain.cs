/*
 * Implements a free power that gives a unit's person a fixed sum of gold. When Mammon is the god,
 * it also takes a fixed amount off the charge of Mammon's wealth.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Code {
	public class P_GiftFromTheMountain : Power {

		public P_GiftFromTheMountain( Map map ) : base( map ) { }
		public override string getName() { return "Gift from The Mountain"; }
		public override string getDesc() { return "Grants " + map.param.power_giftFromTheMountain + " <b>gold</b> to an agent, at the cost of " + map.param.power_giftFromTheMountainWealthHit + "% wealth being taken from The Mountain"; }
		public override Sprite getIconFore() { return map.world.iconStore.tax; }

		public override bool validTarget( Unit unit ) {
			
			God_Mammon mammon = map.overmind.god as God_Mammon;
			if ( mammon != null ) {

				// With Mammon, the wealth charge must be strictly above the hit; with any other
				// god, only the person check applies.
				if ( mammon.wealth.charge <= map.param.power_giftFromTheMountainWealthHit ) {
					return false;
				}
			}
			return unit.person != null;
		}
		public override bool validTarget( Location loc ) {
			return false;
		}

		public override int getCost() {
			return 0;
		}

		public override void cast( Unit unit ) {
			base.cast( unit );
			unit.person.gold += map.param.power_giftFromTheMountain;
			God_Mammon mammon = map.overmind.god as God_Mammon;
			if ( mammon != null ) {
				mammon.wealth.charge -= map.param.power_giftFromTheMountainWealthHit;
				// Charge never ends a gift below 1; a hit that would take it under 1 leaves it at
				// 1.
				if ( mammon.wealth.charge < 1f ) {
					mammon.wealth.charge = 1f;
				}
			}
		}
		public override string getFlavour() { return "It harms Mammon to give the gold away, to be spent by mortal hands, but is sometimes necessary. The gold will return to The Mountain, eventually."; }

		public override string getRestrictionText() {
			return "Must be cast on a unit, and for The Mountain's Wealth to be > " + map.param.power_giftFromTheMountainWealthHit + "%";
		}
	}
}
