/*
 * Decadence is created and pushed up by Pr_MammonsInfluence on a neighbouring location. On its
 * own, each turn it checks that some neighbour still holds Mammon's Influence and that the
 * location's soc is a Society. If either check fails it drops its charge to 0; otherwise it caps
 * the charge at 100.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Code
{
	public class Pr_Mammon_Decadence:Property
	{
		public Challenge challenge;
		public List<Challenge> challenges = new List<Challenge>();

		public Pr_Mammon_Decadence(Location loc)
			: base(loc)
		{

		}



		public override string getName()
		{
			return "Decadence";
		}

		public override void turnTick()
		{
			bool foundMammonNeighbour = false;
			foreach (Location loc in location.getNeighbours())
			{
				foreach (Property prop in loc.properties)
				{
					if (prop is Pr_MammonsInfluence)
					{
						foundMammonNeighbour = true;
						// The break leaves only the inner property loop, so the remaining
						// neighbours are still scanned; this does not change the result.
						break;
					}
				}
			}

			if (!foundMammonNeighbour || (!(location.soc is Society)))
			{
				charge = 0;
			}
			else
			{
				if (this.charge > 100) this.charge = 100;
			}
		}

		public override string getDesc()
		{
			return "The people of this location are under the influence of Mammon and their wealth is high, so they are growing decadent, becoming corrupted by their wealth";
		}
		public override bool canTriggerCrisis()
		{
			return false;
		}
		public override bool hasHexView()
		{
			return true;
		}
		public override Sprite hexViewSprite()
		{
			return World.staticMap.world.iconStore.decadenceFaded;
		}
		public override List<Challenge> getChallenges()
		{
			return challenges;
		}


		public override Sprite getSprite(World world)
		{
			return world.iconStore.decadence;
		}

		public override standardProperties getPropType()
		{
			return Property.standardProperties.DECADENCE;
		}
	}
}
