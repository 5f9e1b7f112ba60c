/*
 * Marks a location whose industry was looted: each turn it queues a -1 influence on its own
 * charge, and it lowers prosperity in proportion to that charge.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Code
{
	public class Pr_LootedIndustries:Property
	{
		public Challenge challenge;
		public List<Challenge> challenges = new List<Challenge>();

		public Pr_LootedIndustries(Location loc)
			: base(loc)
		{
			
		}

		

		public override string getName()
		{
			return "Looted Industries";
		}

		public override void turnTick()
		{
			// This influence acts on this property's own charge, not on prosperity directly.
			influences.Add(new ReasonMsg("Economic Improvement", -1));
		}

		public override string getDesc()
		{
			return "The industrial base of this location have been looted, all that is valuable has been stolen and sold. It will take a while for the industry to rebuild, until then PROSPERITY is impacted.";
		}
		public override bool canTriggerCrisis()
		{
			return false;
		}
		public override double getProsperityInfluence()
		{
			// A charge of 50 gives -0.5, a charge of 100 gives -1.0, and a charge of zero gives no
			// penalty.
			return (-this.charge) / 100f;
		}
		public override List<Challenge> getChallenges()
		{
			return challenges;
		}


		public override Sprite getSprite(World world)
		{
			return world.iconStore.banditry;
		}

		public override standardProperties getPropType()
		{
			return Property.standardProperties.OTHER;
		}
	}
}
