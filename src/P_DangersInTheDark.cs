/*
 * Implements a power that raises the added danger of the challenges in a location whose shadow is
 * above one half.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Code {
	public class P_DangersInTheDark : Power {

		public P_DangersInTheDark( Map map ) : base( map ) { }

		public override string getName() { return "Dangers in the Dark"; }
		public override string getDesc() { return "Increases the <b>danger</b> of all quests and neutral challenges in this location by " + map.param.power_snake_DangerinDarkDangerAdd.ToString() + " (each quest gains danger individually)."; }
		public override Sprite getIconFore() { return map.world.iconStore.dangerInTheDark; }

		public override bool validTarget( Unit unit ) {
			return false;
		}
		public override bool validTarget( Location loc ) {
			// The location needs at least one challenge and shadow strictly above 0.5; a location
			// at exactly 0.5 is refused.
			return loc.GetChallenges().Count > 0 && loc.getShadow() > 0.5f;
		}

		public override int getCost() {
			return map.param.power_dangerInTheDarkCost;
		}

		public override void cast( Location loc ) {
			base.cast( loc );
			foreach ( Challenge c in loc.GetChallenges() ) {
				// Challenges whose isGoodTernary returns -1 get no danger. Every other challenge
				// gets the full amount on its own, so three eligible challenges each gain it.
				if ( c.isGoodTernary() != -1 ) {
					c.addedDanger += map.param.power_snake_DangerinDarkDangerAdd;
				}
			}
		}

		public override string getFlavour() { return "Something moves in the dark, stalking those who make the mistake of venturing into the unnatural blackness. That, or the dark itself swirls with unnatural life, and takes forms of its own to strike at the intruders."; }

		public override string getRestrictionText() {
			return "Must be cast in a location with shadow > 50%";
		}
	}
}
