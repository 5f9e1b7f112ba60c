/*
 * Holds Mammon's Influence on a location: it starts at charge 100 and is tied to a trade route and
 * to the location's social group at creation. Each turn it drops to 0 if its route has left the
 * trade manager. Below 95 charge it regrows by 10 per turn. At 95 or more it pushes each
 * neighbouring city, skipping tombs of gods, toward Greed or Decadence, depending on how that
 * city's prosperity compares with a set threshold. Greed and Decadence in turn look for this
 * property on a neighbour to keep their charge.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Assets.Code
{
	public class Pr_MammonsInfluence : Property
	{
		public Challenge challenge;
		public SocialGroup binding;
		public TradeRoute route;
		public List<Challenge> challenges = new List<Challenge>();

		public Pr_MammonsInfluence(Location loc, TradeRoute route)
			: base(loc)
		{
			this.binding = loc.soc;
			this.route = route;
			charge = 100f;
		}



		public override string getName()
		{
			return "Mammon's Influence";
		}

		public override void turnTick()
		{
			// A null route means there is no route link, so only a route that has been removed
			// ends the influence.
			if (route != null && !map.tradeManager.routes.Contains(route))
			{
				charge = 0;
				return;
			}
			if (charge >= 95)
			{
				foreach (Location loc in location.getNeighbours())
				{
					if (loc.settlement is Set_TombOfGods) continue;
					Set_City city = loc.settlement as Set_City;
					if (city != null)
					{
						// The value is positive when prosperity is below the threshold (toward
						// Greed) and negative when above it (toward Decadence). For example, with
						// a threshold of 1 and a multiplier of 1, a prosperity of 1.5 gives -0.5.
						double decadenceGrowth = map.param.prop_greedDecadenceDivide - city.prosperity;
						decadenceGrowth *= map.param.prop_greedDecadenceGrowthMult;


						// Values within 0.25 of zero leave the city alone, so cities near the
						// threshold neither gain nor lose.
						if (System.Math.Abs(decadenceGrowth) > 0.25)
						{
							Pr_Mammon_Greed greed = null;
							Pr_Mammon_Decadence dec = null;
							foreach (Property prop in loc.properties)
							{
								Pr_Mammon_Greed thGreed = prop as Pr_Mammon_Greed;
								if (thGreed != null)
								{
									greed = thGreed;
								}
								Pr_Mammon_Decadence thDecadence = prop as Pr_Mammon_Decadence;
								if (thDecadence != null)
								{
									dec = thDecadence;
								}
							}
							// High prosperity first wears down any existing Greed, and it creates
							// or grows Decadence only when there is no Greed. With a value of
							// -0.5, Greed gets (-0.5-1)*2 = -3, and Decadence gets +3.
							if (decadenceGrowth < 0)
							{
								if (greed != null)
								{
									// The empty-list check means this adds at most one influence
									// per pass.
									if (greed.influences.Count == 0)
									{
										if (greed.charge > 99)
										{
											map.addUnifiedMessage(loc, null, "Greed Falling", loc.getName(true) + " is losing its greed, which was previously at 100%, as the prosperity has risen too high", UnifiedMessage.messageType.MAMMON_EFFECT_DISAPPEARING, true);
										}
										greed.influences.Add(new ReasonMsg("Prosperity is high", (decadenceGrowth - 1) * 2));
									}
								}
								else
								{
									if (dec == null)
									{
										dec = new Pr_Mammon_Decadence(loc);
										dec.charge = 1;
										loc.properties.Add(dec);
									}
									else
									{
										if (dec.charge < 100)
										{
											dec.influences.Add(new ReasonMsg("Prosperity is high", -2 * (decadenceGrowth - 1)));
										}
									}
								}
							}
							else
							{
								// This is the mirror case: low prosperity first wears down
								// Decadence, and only then starts or grows Greed; a new modifier
								// starts at charge 1.
								if (dec != null)
								{
									if (dec.influences.Count == 0)
									{
										if (dec.charge > 99)
										{
											map.addUnifiedMessage(loc, null, "Decadence Falling", loc.getName(true) + " is losing its decadence, which was previously at 100%, as the prosperity has dropped too low", UnifiedMessage.messageType.MAMMON_EFFECT_DISAPPEARING, true);
										}
										dec.influences.Add(new ReasonMsg("Prosperity is low", (decadenceGrowth + 1) * -2));
									}
								}
								else
								{
									if (greed == null)
									{
										greed = new Pr_Mammon_Greed(loc);
										greed.charge = 1;
										loc.properties.Add(greed);
									}
									else
									{
										if (greed.charge < 100)
										{
											if (greed.influences.Count == 0)
											{
												greed.influences.Add(new ReasonMsg("Prosperity is low", (decadenceGrowth + 1) * 2));
											}
										}
									}
								}
							}
						}
					}
				}
			}
			else
			{
				influences.Add(new ReasonMsg("Mammon Calls", 10));
			}
		}

		public override string getDesc()
		{
			return "While this modifier is at 100%, this location and its neighbours are under the influence of Mammon, allowing Mammon to use its powers there, and for decadence and greed to grow";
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
			return World.staticMap.world.iconStore.mammonsInfluenceFaded;
		}
		public override List<Challenge> getChallenges()
		{
			return challenges;
		}


		public override Sprite getSprite(World world)
		{
			return world.iconStore.mammonsInfluence;
		}

		public override standardProperties getPropType()
		{
			return Property.standardProperties.OTHER;
		}
	}
}
