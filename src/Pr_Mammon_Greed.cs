/*
 * Greed follows the same rules as Decadence: Pr_MammonsInfluence on a neighbour creates and drives
 * it when prosperity is low. Each turn it zeroes its own charge unless a neighbour still holds
 * Mammon's Influence and the location's soc is a Society; otherwise it caps the charge at 100.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Code
{
	public class Pr_Mammon_Greed:Property
	{
		public Challenge challenge;
		public List<Challenge> challenges = new List<Challenge>();

		public Pr_Mammon_Greed(Location loc)
			: base(loc)
		{

		}



		public override string getName()
		{
			return "Greed";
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
						break;
					}
				}
			}

			// A null soc fails the is-check, so a location with no society also loses all its
			// Greed.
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
			return "The people of this location are under the influence of Mammon, but lack prosperity, so are growing hungry for gold and envious of those who have more than they do";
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
			return World.staticMap.world.iconStore.greedFaded;
		}
		public override List<Challenge> getChallenges()
		{
			return challenges;
		}


		public override Sprite getSprite(World world)
		{
			return world.iconStore.greed;
		}

		public override standardProperties getPropType()
		{
			return Property.standardProperties.GREED;
		}
	}
}
