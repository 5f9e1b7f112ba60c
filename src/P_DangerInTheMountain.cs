/*
 * Implements a power that works only when the active god is Mammon. It targets the location
 * holding Mammon's wealth and raises the added danger of its raid challenge by a fixed step.
 * validTarget and cast look up the god the same way. With any other god nothing is a valid target,
 * and casting changes nothing beyond the base cast.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Code {
	public class P_DangerInTheMountain : Power {

		public P_DangerInTheMountain( Map map ) : base( map ) { }

		public override string getName() { return "Danger in The Mountain"; }
		public override string getDesc() { return "Increases the <b>danger</b> of raiding The Mountain by " + map.param.power_dangerInMountainGain.ToString() + ". Danger (visible on quests in the location) will inflict damage on heroes who perform the quest, randomly chosen between 0 and the danger level. Danger is reduced when this damage is inflicted."; }
		public override Sprite getIconFore() { return map.world.iconStore.dangerInTheMountain; }

		public override bool validTarget( Unit unit ) {
			return false;
		}
		public override bool validTarget( Location loc ) {

			God_Mammon mammon = map.overmind.god as God_Mammon;
			if ( mammon != null ) {

				// The target is valid only while added danger is at most max minus gain, so one
				// more cast never passes the max. With max 10 and gain 2, danger 8 is allowed and
				// ends at 10, while danger 9 is refused.
				if ( mammon.wealth.ch_raid.addedDanger > map.param.power_dangerInMountainMax - map.param.power_dangerInMountainGain ) {
					return false;
				}
				// The target must be the very location that holds Mammon's wealth.
				return mammon.wealth.location == loc;
			}
			return false;
		}

		public override int getCost() {
			return map.param.power_dangerInMountainCost;
		}

		public override void cast( Location loc ) {
			base.cast( loc );
			God_Mammon mammon = map.overmind.god as God_Mammon;
			if ( mammon != null ) {
				mammon.wealth.ch_raid.addedDanger+=map.param.power_dangerInMountainGain;
				
			}
		}

		public override string getFlavour() { return "The Mountain is unnaturally dangerous to thieves. While there might not be any guards, the tunnels shift unnaturally, and shafts open without warning. Worse, those who enter seeking treasure are often transformed by their greed into gold. They might walk up to the hoard and the next moment become part of it as some manner of trinket or pile of coins"; }

		public override string getRestrictionText() {
			return "Must be cast on The Mountain. Cannot be cast if the danger would exceed " + map.param.power_dangerInMountainMax.ToString();
		}
	}
}
