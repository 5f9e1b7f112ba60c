/*
 * Tops up the map's non-commandable heroes. On every fifth turn outside the tutorial,
 * checkHeroLevels counts the existing heroes and, if there are too few for the number of major
 * locations, spawns one more at the eligible city with the fewest heroes. The new hero is a mage
 * until the mage quota is met, gets sellsword or knight minions as world panic rises past a
 * threshold, and may be made mutual friends with a nearby person. At most one hero is spawned per
 * call.
 */
using System;
using UnityEngine;
using TMPro;

namespace Assets.Code
{
	public class ManagerUnit
	{
		public ManagerUnit(Map m)
		{
			this.map = m;
		}

		public void turnTick()
		{
			if (this.map.tutorial)
			{
				return;
			}
			// Only turns divisible by 5 (0, 5, 10 and so on) run the check.
			if (this.map.turn % 5 != 0)
			{
				return;
			}
			this.checkHeroLevels();
		}

		/// <summary>
		/// Returns true only when a hero was spawned. Heroes here are UAG units that are not
		/// commandable; numHeroes counts them per home location index, skipping those with no home
		/// (-1).
		/// </summary>
		public bool checkHeroLevels()
		{
			bool result = false;
			int heroCount = 0;
			int mageCount = 0;
			int[] numHeroes = new int[this.map.locations.Count];
			foreach (Unit u in this.map.units)
			{
				UAG uag = u as UAG;
				if (uag != null && !u.isCommandable())
				{
					if (u.homeLocation != -1)
					{
						numHeroes[u.homeLocation]++;
					}
					heroCount++;
					if (uag is UAG_Mage)
					{
						mageCount++;
					}
				}
			}
			// Spawning also happens whenever no heroes exist, even if the per-location quota works
			// out to zero.
			if (heroCount < this.map.majorLocations.Count * this.map.param.map_heroesPerMajorLoc || heroCount < 1)
			{
				int modn = 0;
				int fewest = 1000000;
				Location target = null;
				foreach (Location loc in this.map.locations)
				{
					if (loc.isMajor)
					{
						Society society = loc.soc as Society;
						// Eligible targets are major locations holding a city of a society that is
						// neither a dark empire nor Ophanim-controlled, with city shadow below
						// 0.5.
						if (society != null && loc.settlement is Set_City && loc.settlement.shadow < 0.5 && !society.isDarkEmpire && !society.isOphanimControlled)
						{
							// Keeps the location with the fewest home heroes. On a tie, modn
							// counts tied locations after the first, so the second always replaces
							// the choice (Next(1) is 0), the third does so with chance 1/2, and
							// the k-th with chance 1/(k-1).
							if (numHeroes[loc.index] < fewest)
							{
								fewest = numHeroes[loc.index];
								modn = 0;
								target = loc;
							}
							else if (numHeroes[loc.index] == fewest)
							{
								modn++;
								if (Eleven.random.Next(modn) == 0)
								{
									target = loc;
								}
							}
						}
					}
				}
				// The mage quota is rounded up; for example, 5 major locations at 0.3 mages each
				// gives ceil(1.5) = 2.
				int targetMages = (int)Math.Ceiling((double)(this.map.majorLocations.Count * this.map.param.map_magesPerMajorLoc));
				if (target != null)
				{
					UAG hero = null;
					if (mageCount >= targetMages)
					{
						hero = new UAG_Warrior(target, (Society)target.soc);
						target.units.Add(hero);
						this.map.units.Add(hero);
						result = true;
					}
					else
					{
						hero = new UAG_Mage(target, (Society)target.soc);
						target.units.Add(hero);
						this.map.units.Add(hero);
						result = true;
					}
					if (this.map.worldPanic >= this.map.param.panic_heroMinion)
					{
						// The tier rises by one for each 0.2 of panic above the threshold. For
						// example, a threshold of 0.5 and panic of 0.75 gives (int)(1 + 1.25) = 2,
						// which means two sellswords. Every tier of 4 or more gives a knight plus
						// two sellswords.
						int minionTier = (int)(1.0 + 5.0 * (this.map.worldPanic - this.map.param.panic_heroMinion));
						if (minionTier == 1)
						{
							hero.minions[0] = new M_Sellsword(this.map);
						}
						else if (minionTier == 2)
						{
							hero.minions[0] = new M_Sellsword(this.map);
							hero.minions[1] = new M_Sellsword(this.map);
						}
						else if (minionTier == 3)
						{
							hero.minions[0] = new M_Sellsword(this.map);
							hero.minions[1] = new M_Sellsword(this.map);
							hero.minions[2] = new M_Sellsword(this.map);
						}
						else if (minionTier > 3)
						{
							hero.minions[0] = new M_Knight(this.map);
							hero.minions[1] = new M_Sellsword(this.map);
							hero.minions[2] = new M_Sellsword(this.map);
						}
					}
					// Candidates are other units with a person that are not UAE, whose home is
					// under 5 steps from the target, with fewer than 7 likes and fewer than 7
					// extreme likes, and with no code strictly between 10000 and 20000 in either
					// list. One is picked uniformly by reservoir sampling.
					if (Eleven.random.NextDouble() < this.map.param.person_pMakeFriendAutomatically)
					{
						Person friend = null;
						int candidates = 0;
						foreach (Unit unit in this.map.units)
						{
							if (unit != hero)
							{
								if (unit.homeLocation != -1)
								{
									if (this.map.getStepDist(this.map.locations[unit.homeLocation], target) < 5)
									{
										if (unit.person != null)
										{
											if (!(unit is UAE))
											{
												if (unit.person.likes.Count < 7 && unit.person.extremeLikes.Count < 7)
												{
													bool likesHero = false;
													foreach (int like in unit.person.likes)
													{
														if (like > 10000 && like < 20000)
														{
															likesHero = true;
														}
													}
													foreach (int extremeLike in unit.person.extremeLikes)
													{
														if (extremeLike > 10000 && extremeLike < 20000)
														{
															likesHero = true;
														}
													}
													if (!likesHero)
													{
														candidates++;
														if (Eleven.random.Next(candidates) == 0)
														{
															friend = unit.person;
														}
													}
												}
											}
										}
									}
								}
							}
						}
						// The friendship is recorded on both sides, each as the other's person
						// index plus 10000.
						if (friend != null)
						{
							friend.setPreference(hero.person.index + 10000, 1);
							hero.person.likes.Add(friend.index + 10000);
						}
					}
					this.map.addMessage("New Hero: " + hero.getName(), 0.5, false, hero.location.hex);
					return result;
				}
			}
			return result;
		}

		public Map map;
	}
}
