/*
 * Keeps a location prone to crisis: each turn it queues a -2 influence on its own charge and adds
 * 2 Unrest to its location, so Unrest keeps rising on every tick it runs.
 */
using UnityEngine;
namespace Assets.Code
{
	public class Pr_LingeringResentment:Property
	{

		public Pr_LingeringResentment(Location loc)
			: base(loc)
		{
		}

		

		public override string getName()
		{
			return "Lingering Resentment";
		}

		public override void turnTick()
		{
			// The -2 is applied to this property's own charge, while the +2 below is added to the
			// location's Unrest.
			influences.Add(new ReasonMsg("Natural Tendency towards Peace", -2));
			Property.addToProperty("Lingering Resentment", Property.standardProperties.UNREST, 2, this.location);
		}



		public override bool canTriggerCrisis()
		{
			return true;
		}




		public override Sprite getSprite(World world)
		{
			return world.iconStore.unrest;
		}

		public override string getDesc()
		{
			return "The people of this location have been subjected to cruel punishments by their rulers, and while they may be forced to stop protesting temporarily, they will remember the crimes commit against them and unrest will be a constant threat.";
		}

		public override Property.standardProperties getPropType()
		{
			return standardProperties.OTHER;
		}
	}
}
