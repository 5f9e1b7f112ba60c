/*
 * Implements a power cast on a location whose settlement is Set_TombOfGods. It raises the charge
 * of that location's Pr_ArcaneFortress, creating the property if it is missing.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Code {
	public class P_WarpReality : Power {

		public P_WarpReality( Map map ) : base( map ) { }
		public override string getName() { return "Warp Reality"; }
		public override string getDesc() { return "Increases the <b>arcane fotress</b> of the Elder Tomb by " + map.param.power_iasturWarpRealityDefenceGain + "% (max 100%), protecting your agents as they overwhelm the world with <b>Waves of Madness</b>"; }
		public override Sprite getIconFore() { return map.world.iconStore.arcaneFortress; }

		public override bool validTarget( Unit unit ) {
			return false;
		}
		public override bool validTarget( Location loc ) {
			return loc.settlement is Set_TombOfGods;
		}

		public override int getCost() {
			return map.param.power_iasturWarpRealityCost;
		}

		public override void cast( Location loc ) {
			base.cast( loc );
			// Only the first arcane fortress property found is raised, and the return keeps the
			// cast from also adding a new one.
			foreach ( Property p in loc.properties ) {
				if ( p is Pr_ArcaneFortress ) {
					p.charge += map.param.power_iasturWarpRealityDefenceGain;
					// The charge is capped at 100: 90 plus a gain of 20 ends at 100.
					if ( p.charge > 100f ) {
						p.charge = 100f;
					}
					return;
				}
			}
			Pr_ArcaneFortress arcaneFortress = new Pr_ArcaneFortress( loc );
			// A new fortress starts at exactly the gain, with no cap applied.
			arcaneFortress.charge = map.param.power_iasturWarpRealityDefenceGain;
			loc.properties.Add( arcaneFortress );
		}
		public override string getFlavour() { return "Reality swirls and wavers around Iastur, the geometry between objects changing with every second, twisting and turning to defend Iastur's servants from harm."; }

		public override string getRestrictionText() {
			return "Must be cast on The Elder Tomb";
		}
	}
}
