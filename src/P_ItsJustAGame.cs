/*
 * Implements a power that lowers, by a configured amount, the sanity of a UA whose current task is
 * Task_AttackUnit.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Code {
	public class P_ItsJustAGame : Power {

		public P_ItsJustAGame( Map map ) : base( map ) { }
		public override string getName() { return "It's All Just a Game"; }
		public override string getDesc() { return "Reduces the sanity of a target attacking unit by " + map.param.power_itsAllAGameSanityHit + ". If sanity hits 0 they will go insane, and may grow hostile to other heroes"; }
		public override string getFlavour() { return "No-one's controlling me"; }

		public override string getRestrictionText() {
			return "Must target a hero who is moving to attack another unit";
		}
		public override Sprite getIconFore() { return map.world.iconStore.badDiplomacy; }

		public override bool validTarget( Unit unit ) {
			if ( unit is UA ua ) {
				if ( ua.task is Task_AttackUnit ) {
					return true;
				}
			}
			return false;
		}
		public override bool validTarget( Location loc ) {
			return false;
		}

		public override int getCost() {
			return map.param.power_itsAllAGameCost;
		}

		public override void cast( Unit u ) {
			base.cast( u );
			// The type check repeats validTarget's, so a unit that is not a UA is left unchanged.
			if ( u is UA ua ) {
				Person p = ua.person;
				p.sanity -= map.param.power_itsAllAGameSanityHit;
				// Sanity is floored at 0: sanity 3 with a hit of 5 ends at 0.
				if ( p.sanity < 0f ) {
					p.sanity = 0f;
				}
			}
		}
	}
}
