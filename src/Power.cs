/*
 * Abstract base for castable powers: subclasses supply the name, texts, icon, cost and target
 * checks, while the default cast paths all go through castCommon, which logs, subtracts getCost
 * from the overmind's power and plays the activation sound.
 */
using Assets.Code;
using UnityEngine;

namespace Assets.Code {
	public abstract class Power {
		public Map map;

		public abstract string getName();
		public abstract string getDesc();
		public abstract string getFlavour();
		public abstract string getRestrictionText();

		public abstract Sprite getIconFore();
		public virtual Sprite getIconBack() {
			return map.world.iconStore.standardBack;
		}

		public Power(Map map) {
			this.map = map;
		}

		public abstract bool validTarget(Unit unit);

		public abstract bool validTarget(Location loc);

		public abstract int getCost();

		public virtual void castCommon(Location loc) {
			World.log("Casting power "+getName());
			map.overmind.power -= getCost();
			map.world.audioStore.playActivate();
		}

		public virtual void cast(Unit unit) {
			// A unit cast reduces to a cast on the unit's current location.
			castCommon(unit.location);
		}

		public virtual void cast(Location loc) {
			castCommon(loc);
		}

		/// <summary>
		/// False by default; a subclass overrides it to mark a power that is never actively cast.
		/// </summary>
		public virtual bool isPassiveOnly() { return false; }
	}
}
