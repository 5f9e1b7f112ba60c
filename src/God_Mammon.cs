/*
 * Runs one god whose seals break only when it eats crowds or sin, never with time, and whose
 * maximum power comes from the wealth of influenced human settlements. Call setup first, because
 * it builds the power list and the seal thresholds, and then onStart, which places the mountain,
 * creates the wealth property, seeds influence along its trade routes and scales the later
 * thresholds. Each turn, turnTick refreshes influence on the mountain's routes, recomputes
 * maxPower and, once allIsMineTriggered is set, eats population at random. The eat method and
 * turnTick both advance map.overmind.sealProgress and break a seal when it reaches the current
 * threshold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
	public class God_Mammon : God
	{
		/// <summary>
		/// Site chosen in onStart; stays null until then, and turnTick does nothing while it is
		/// null.
		/// </summary>
		public Location mountain;

		/// <summary>
		/// Wealth property attached to the mountain; eat reads and changes its charge, menace,
		/// profile and tilesOfExpansion.
		/// </summary>
		public Pr_MountainsWealth wealth;

		/// <summary>
		/// Cumulative seal thresholds, indexed by the number of seals already broken.
		/// </summary>
		public int[] sealLevels;

		public int maxPower;

		/// <summary>
		/// Once true, every turnTick eats population from settlements on or beside influenced
		/// locations.
		/// </summary>
		public bool allIsMineTriggered;

		/// <summary>
		/// Holds the fractional seal progress left over from population eaten under all-is-mine, so
		/// fractions add up across turns instead of being dropped.
		/// </summary>
		public double accumulatedSealBreakage;

		/// <summary>
		/// Starts at 1 so getMaxPower has a value before the first turnTick recomputes it.
		/// </summary>
		public God_Mammon() => maxPower = 1;

		/// <summary>
		/// powers and powerLevelReqs are parallel lists, so each Add to one must be matched by an
		/// Add to the other, because getPowers pairs them by index. A requirement is the number of
		/// seals that must be broken, so the two entries with requirement 0 are available from the
		/// start.
		/// </summary>
		public override void setup(Map map)
		{
			base.setup(map);
			powers.Add(new P_MammonTradeGrow_Stepwise(map));
			powerLevelReqs.Add(map.param.power_mammonGrowInfluenceReq);
			powers.Add(new P_DevourSin(map));
			powerLevelReqs.Add(0);
			powers.Add(new P_CallOfTheMountain(map));
			powerLevelReqs.Add(0);
			powers.Add(new P_MammonDistract(map));
			powerLevelReqs.Add(map.param.power_mammonDistractReq);
			powers.Add(new P_Give(map));
			powerLevelReqs.Add(map.param.power_giveReq);
			powers.Add(new P_Take(map));
			powerLevelReqs.Add(map.param.power_takeReq);
			powers.Add(new P_CallOfWealth(map));
			powerLevelReqs.Add(map.param.power_callOfWealthReq);
			powers.Add(new P_Plutomania(map));
			powerLevelReqs.Add(map.param.power_plutomaniaReq);
			powers.Add(new P_GiftFromTheMountain(map));
			powerLevelReqs.Add(map.param.power_giftFromTheMountainReq);
			powers.Add(new P_DangerInTheMountain(map));
			powerLevelReqs.Add(map.param.power_dangerInMountainReq);
			powers.Add(new P_ArmouredPopulace(map));
			powerLevelReqs.Add(map.param.power_armouredPopulaceReq);
			powers.Add(new P_Mammon_AllIsMine(map));
			powerLevelReqs.Add(map.param.power_allIsMineReq);
			// Seven thresholds, one per seal; onStart later scales the last three by difficulty.
			sealLevels = new int[]
			{
				15,
				30,
				70,
				200,
				300,
				500,
				800
			};
		}

		public override string getDescFlavour() => "Mammon came into existence when an ancient nation, which fueled its wealth by digging deep into the mountains, held a seven day long festival to celebrate its prosperity.\n\nUnknown to them, the emotions gathered by this festival were the catalyst, the dances and ceremonies working like a ritual, the chants calling to something new.\n\nAs the festival ended, people looked at their possessions and where they once found peace in knowing they had enough, they now found pride in having more than others, and pain in knowing others had more than them, consuming them with greed and envy...";

		public override string getCredits() => "Contributing Designer: Jordan Vale";

		/// <summary>
		/// Always locked in the demo; otherwise unlocked by the World.victory_snake flag.
		/// </summary>
		public override bool selectable()
		{
			if (World.demo)
			{
				return false;
			}
			return World.victory_snake;
		}

		/// <summary>
		/// Gives the reason text that matches the two cases in selectable.
		/// </summary>
		public override string lockMessage()
		{
			if (World.demo)
			{
				return "Unavailable in demo";
			}
			return "Win a victory with She Who Will Feast to unlock";
		}

		public override string getDescMechanics() => "Mammon's influence spreads along trade lines, and brings nation under his influence by spreading the constant craving for gold. As the people gain gold their hunger for it only grows, and they become decadent, losing touch with their humanity and falling into obession and sin.\n\nMammon has a unique victory, as he can consume his own followers, satiating his greed for the moment.";

		public override string getName() => "Mammon, Wealth of Man\n Spirit of the Mountain";

		public override string powerIncreaseText() => "Expand your influence to increase your power";

		/// <summary>
		/// Builds the long help text by appending sections whose headings use bold rich-text tags.
		/// </summary>
		public override string getDetailedMechanics()
		{
			string text = "";
			text += "Mammon's mechanics revolve around <b>The Wealth of the Mountain</b> and <b>Influence</b>.";
			text += "\n\n<b>The Mountain</b>";
			text += "\nThe Mountain has both menace and profile, and expanding your influence will require you to raise both. Mammon must devour crowds of people under his influence to break his seals, rather than them breaking over time. Doing so will increase The Mountain's menace. Expanding the influence is them possible via powers, but increases profile as it does so. These will cause heroes to raid The Mountain, stealing Mammon's wealth, although reducing the menace as they do so.";
			text += "\n\n<b>Powers</b>";
			text += "\nMammon's maximum power and power generation rate corresponds to the number of humans covered by his influence and their prosperity. The more you spread your influence to the wealthy nations, the more powerful you will become.";
			text += "\n\n<b>Greed And Decadence</b>";
			text += "\nWhile under Mammon's influence, rulers will either gain greed or decadence. The greedy hate the decadent, and will either start causing political unrest, if they are a duke under a decadent king or queen, or start wars if they border a decadent kingdom. If a greedy or decadent ruler starts a war, Mammon can devour their sin to rapidly advance the seal breaking process.";
			text += "\n\n<b>Victory And Defeat</b>";
			text += "\nMammon can win a unique victory by devouring sufficiently large quantities of his worshippers and by eating sin as humanity declares war on itself out of greed. He will be defeated if The Mountain is ever raided to the point where no wealth remains.";
			return text;
		}

		public override Sprite getGodPortrait(World world) => world.textureStore.god_mammon_portrait;

		public override Sprite getSupplicant() => map.world.textureStore.agent_supplicantMammon;

		public override int[] getSealLevels() => sealLevels;

		/// <summary>
		/// Eight caps, one more than the seven seals, so there is an entry for every count of
		/// broken seals from zero to seven.
		/// </summary>
		public override int[] getAgentCaps() => new int[]
		{
			2,
			2,
			3,
			3,
			4,
			5,
			6,
			6
		};

		public override int getMaxTurns() => 500;

		public override bool usesConventionalSeals() => false;

		public override bool hasSupplicantStartingTraits() => true;

		public override List<Trait> getSupplicantStartingTraits() => new List<Trait>
		{
			new T_PricelessGifts(),
			new T_WealthCreator(),
			new T_WealthBegetsWealth()
		};

		public override string getSealUITextUpper() => "Seals Broken: " + map.overmind.sealsBroken + " of " + getSealLevels().Length;

		/// <summary>
		/// Shows the threshold for the next seal minus the total progress, because thresholds are
		/// cumulative and sealProgress is not reset when a seal breaks.
		/// </summary>
		public override string getSealUITextLower()
		{
			int remaining = getSealLevels()[map.overmind.sealsBroken] - map.overmind.sealProgress;
			return "Amount to next Seal " + remaining;
		}

		/// <summary>
		/// Turns an eaten amount into seal progress, expansion tiles and mountain healing, then
		/// posts a message. Mode 0 is a crowd, which also raises menace and profile; mode 1 is sin;
		/// any other mode still adds progress and healing but posts no message. Nothing happens
		/// once the god is awake.
		/// </summary>
		public void eat(int amount, int mode = 0)
		{
			if (awake)
			{
				return;
			}
			// Scales and rounds up, so any positive amount gives at least 1; for example, 10 with
			// a factor of 1.5 gives 15.
			amount = (int)Math.Ceiling(amount * map.param.power_mountainCallProgress);
			int[] levels = getSealLevels();
			// The threshold is read before progress is added. At most one seal breaks per call,
			// even if the progress passes several thresholds.
			int threshold = levels[map.overmind.sealsBroken];
			map.overmind.sealProgress += amount;
			double expansion = amount * map.param.god_mammonTurnsOfExpansionPerAmountEaten * map.difficultyMult_shrinkWithDifficulty;
			wealth.tilesOfExpansion += expansion;
			string details = "";
			if (wealth.charge < 100.0)
			{
				// The heal is truncated to an int and then capped at 100; for example, charge 95
				// with a heal of 10 gives 100, and the message still reports 10%.
				int heal = (int)(amount * map.param.god_mammonMaxHealPerEat);
				wealth.charge = Math.Min(100.0, heal + wealth.charge);
				if (mode == 0)
				{
					details = details + "\n\nThe added bounty they carried has replenished The Mountain's Wealth by " + heal + "% (max 100%). ";
				}
				else if (mode == 1)
				{
					details = details + "\n\nThe souls lost to mortal sin have added to The Mountain's Wealth by " + heal + "% (max 100%). ";
				}
			}
			if (mode == 0)
			{
				// The int casts truncate; for example, 0.4 × 10 × 1.2 = 4.8 adds 4 menace.
				int menaceGain = (int)(map.param.god_mammonMenaceGainPerCrowdPoint * amount * map.difficultyMult_growWithDifficulty);
				int profileGain = (int)(map.param.god_mammonProfileGainPerCrowdPoint * amount * map.difficultyMult_growWithDifficulty);
				wealth.menace += menaceGain;
				wealth.profile += profileGain;
				details = string.Concat(new object[]
				{
					details,
					menaceGain,
					" <b>menace</b> and ",
					profileGain,
					" <b>profile</b> has been added to The Mountain (Now at ",
					(int)wealth.menace,
					" <b>menace</b> and ",
					(int)wealth.profile,
					" <b>profile</b>). Menace and profile decay by ",
					(int)(100.0 * map.param.god_mammonWealthMenaceDecayMult),
					"% per turn (more menace/profile is therefore lost per turn at high menace/profile values)"
				});
			}
			if (mode == 0)
			{
				map.addUnifiedMessage(mountain, null, "Crowd Eaten", "A crowd of people have reached the mountain and gone inside, to be devoured by Mammon. " + amount + " progress has been made towards breaking the seals, and satiating Mammon's Hunger.\n\nYou may use powers to expand Mammon's Influence along trade routes for up to " + (int)wealth.tilesOfExpansion + " more locations. " + details, UnifiedMessage.messageType.MAMMON_EATS);
			}
			else if (mode == 1)
			{
				map.addUnifiedMessage(mountain, null, "Sin Eaten", "A society has lost its humanity, descending into carnage and bloodshed over the lust for gold and material wealth. " + amount + " progress has been made towards breaking the seals, and satiating Mammon's Hunger.\n\nYou may use powers to expand Mammon's Influence along trade routes for up to " + (int)wealth.tilesOfExpansion + " more locations. " + details, UnifiedMessage.messageType.MAMMON_EATS);
			}
			// sealsBroken is increased before breakSeal is called, so breakSeal receives the new
			// count.
			if (map.overmind.sealProgress >= threshold)
			{
				map.overmind.sealsBroken++;
				breakSeal(map.overmind.sealsBroken);
			}
		}

		public override Sprite getGodBackground(World world) => world.textureStore.god_mammon;

		/// <summary>
		/// The order of steps matters: influence is refreshed first, so maxPower and the
		/// all-is-mine pass see this turn's influence, and all-is-mine adds its progress before the
		/// seal check at the end.
		/// </summary>
		public override void turnTick()
		{
			if (mountain == null)
			{
				return;
			}
			// Each route touching the mountain is marked and has every location on its path
			// recharged to full influence. An existing influence property is reused, so a location
			// never gets a second one from this loop; otherwise a new one is created and tied to
			// this route.
			foreach (TradeRoute route in map.tradeManager.routes)
			{
				if (route.start() == mountain || route.end() == mountain)
				{
					route.mammon = true;
					route.placeMammon();
					foreach (Location location in route.path)
					{
						bool hasInfluence = false;
						foreach (Property property in location.properties)
						{
							if (property is Pr_MammonsInfluence)
							{
								property.charge = 100.0;
								hasInfluence = true;
								break;
							}
						}
						if (!hasInfluence)
						{
							Pr_MammonsInfluence influence = new Pr_MammonsInfluence(location, route);
							influence.charge = 100.0;
							location.properties.Add(influence);
						}
					}
				}
			}
			// A human settlement counts if its own location or any neighbour carries influence,
			// and it adds population × prosperity.
			double influencedWealth = 0.0;
			foreach (Location location in map.locations)
			{
				if (location.settlement is SettlementHuman)
				{
					bool influenced = false;
					foreach (Property property in location.properties)
					{
						if (property is Pr_MammonsInfluence)
						{
							influenced = true;
							break;
						}
					}
					if (!influenced)
					{
						foreach (Location neighbour in location.getNeighbours())
						{
							if (influenced)
							{
								break;
							}
							foreach (Property property in neighbour.properties)
							{
								if (property is Pr_MammonsInfluence)
								{
									influenced = true;
									break;
								}
							}
						}
					}
					SettlementHuman settlementHuman;
					if (influenced && ((settlementHuman = (location.settlement as SettlementHuman)) != null))
					{
						influencedWealth += settlementHuman.population * settlementHuman.prosperity;
					}
				}
			}
			// Adding 1 keeps the root at 1 or more. For example, an influenced wealth of 99
			// becomes sqrt(100) = 10, which is then multiplied by the power-per-prosperity
			// parameter; the square root makes gains smaller as wealth grows.
			influencedWealth += 1.0;
			influencedWealth = Math.Sqrt(influencedWealth);
			// maxPower never drops below 1.
			maxPower = (int)Math.Max(1.0, influencedWealth * map.param.god_mammonMaxPowerPerProsperity);
			if (allIsMineTriggered)
			{
				int eaten = 0;
				// Collects settlement indices that are on, or linked to, an influenced location.
				// The set ensures each settlement is rolled at most once per turn, even when
				// several influenced neighbours reach it.
				HashSet<int> reachable = new HashSet<int>();
				foreach (Location location in map.locations)
				{
					bool influenced = false;
					foreach (Property property in location.properties)
					{
						if (property is Pr_MammonsInfluence)
						{
							influenced = true;
							break;
						}
					}
					if (influenced)
					{
						if (location.settlement is SettlementHuman)
						{
							reachable.Add(location.index);
						}
						foreach (Link link in location.links)
						{
							Location neighbour = link.other(location);
							if (neighbour.settlement is SettlementHuman)
							{
								reachable.Add(neighbour.index);
							}
						}
					}
				}
				foreach (int index in reachable)
				{
					Location location = map.locations[index];
					SettlementHuman settlementHuman = location.settlement as SettlementHuman;
					// Each reachable settlement independently loses one population with the
					// parameter's probability, and each loss adds the per-pop breakage.
					if (settlementHuman != null && Eleven.random.NextDouble() < map.param.god_mammonPopEatDuringAllIsMine)
					{
						settlementHuman.population--;
						eaten++;
						accumulatedSealBreakage += map.param.god_mammonSealBreakagePerPopEatenDuringAllIsMine;
						// A settlement whose population reaches zero is turned into ruins.
						if (settlementHuman.population == 0)
						{
							settlementHuman.fallIntoRuin("Population entirely devoured by Mammon");
						}
					}
				}
				// Only the whole part is added to progress and the fraction is kept; for example,
				// 2.7 adds 2 and leaves 0.7 for the next turn.
				map.overmind.sealProgress += (int)accumulatedSealBreakage;
				accumulatedSealBreakage -= (int)accumulatedSealBreakage;
			}
			if (awake)
			{
				return;
			}
			// This uses the same single-seal check as eat, so all-is-mine progress can break a
			// seal on the same turn.
			int[] levels = getSealLevels();
			int threshold = levels[map.overmind.sealsBroken];
			if (map.overmind.sealProgress >= threshold)
			{
				map.overmind.sealsBroken++;
				breakSeal(map.overmind.sealsBroken);
			}
		}

		public override int getMaxPower() => maxPower;

		/// <summary>
		/// Rebuilt on each call, so newly broken seals unlock powers at once; powers keep their
		/// setup order.
		/// </summary>
		public override List<Power> getPowers()
		{
			List<Power> available = new List<Power>();
			for (int i = 0; i < powers.Count; i++)
			{
				if (powerLevelReqs[i] <= map.overmind.sealsBroken)
				{
					available.Add(powers[i]);
				}
			}
			return available;
		}

		public override double getWorldPanicOnAwake() => 0.75;

		/// <summary>
		/// Sets awake, which stops eat and the seal checks in turnTick, and then declares victory.
		/// </summary>
		public override void awaken()
		{
			awake = true;
			map.overmind.victory("Mammon has finally eaten his terrible fill, and is sated, for the time being, his hunger for souls abates, and he returns to sleep, awaiting the next age, when he will awake to feast yet again...", 1);
		}

		public override string getAwakenMessage() => "She Who Will Feast will one day grow to devour the entire world, but newly born she is weak, and can be killed by mortal hands. She will grow constantly, and can be used to assault human forces, but be warned, you will lose if she is killed.";

		/// <summary>
		/// Picks the mountain site, turns it into a mountain tile that holds the tomb settlement,
		/// and spawns the supplicant there. It then attaches the wealth property, rebuilds the
		/// trade network and seeds influence on the mountain's routes.
		/// </summary>
		public override void onStart(Map map)
		{
			Location best = null;
			double bestScore = 0.0;
			// Scores each empty, unowned land location by its most populous neighbouring society
			// settlement. For example, a population of 60, a shortest capital route of 4 and a
			// society with 5 locations last turn give 60 / 4 × 5 = 75. The highest score wins.
			foreach (Location candidate in map.locations)
			{
				SettlementHuman largest = null;
				Society society = null;
				foreach (Location neighbour in candidate.getNeighbours())
				{
					SettlementHuman neighbourSettlement;
					Society soc;
					if ((neighbourSettlement = (neighbour.settlement as SettlementHuman)) != null && (soc = (neighbour.soc as Society)) != null && (largest == null || largest.population < neighbourSettlement.population))
					{
						largest = neighbourSettlement;
						society = soc;
					}
				}
				if (largest != null && !candidate.isOcean && candidate.soc == null && candidate.settlement == null)
				{
					double score = largest.population;
					int shortestRoute = 0;
					foreach (TradeRoute tradeRoute in map.tradeManager.routes)
					{
						if (tradeRoute.start() == society.getCapital() || tradeRoute.end() == society.getCapital())
						{
							if (shortestRoute == 0 || tradeRoute.path.Count < shortestRoute)
							{
								shortestRoute = tradeRoute.path.Count;
							}
						}
					}
					// A candidate whose society capital has no trade route is skipped, because a
					// shortest route of 0 means none was found.
					if (shortestRoute > 0)
					{
						score /= shortestRoute;
						score *= society.lastTurnLocs.Count;
						if (score > bestScore)
						{
							bestScore = score;
							best = candidate;
						}
					}
				}
			}
			Location site = null;
			// Fallback when no candidate scored. There are three stricter-to-looser filters, and
			// each picks uniformly at random with reservoir sampling: the k-th match replaces the
			// pick with probability 1/k through Next(k) == 0. The first non-null pick wins, and
			// map.locations[0] is the last resort.
			if (best == null)
			{
				int emptyCount = 0;
				int unownedCount = 0;
				Location unownedPick = null;
				int landCount = 0;
				Location landPick = null;
				foreach (Location location in map.locations)
				{
					bool nearSociety = false;
					foreach (Location neighbour in location.getNeighbours())
					{
						if (neighbour.settlement is SettlementHuman && neighbour.soc is Society)
						{
							nearSociety = true;
							break;
						}
					}
					if (nearSociety && !location.isOcean && location.soc == null && !location.isForSocieties && location.settlement == null)
					{
						emptyCount++;
						if (Eleven.random.Next(emptyCount) == 0)
						{
							site = location;
						}
					}
					if (nearSociety && !location.isOcean && !(location.soc is Society))
					{
						unownedCount++;
						if (Eleven.random.Next(unownedCount) == 0)
						{
							unownedPick = location;
						}
					}
					if (nearSociety && !location.isOcean)
					{
						landCount++;
						if (Eleven.random.Next(landCount) == 0)
						{
							landPick = location;
						}
					}
				}
				if (site == null)
				{
					site = unownedPick;
				}
				if (site == null)
				{
					site = landPick;
				}
				if (site == null)
				{
					site = map.locations[0];
				}
			}
			else
			{
				site = best;
			}
			mountain = site;
			site.settlement = new Set_TombOfGods(site);
			site.hex.isMountain = true;
			map.assignTerrain(site.hex.x, site.hex.y);
			UAE_Supplicant supplicant = new UAE_Supplicant(site, this.map.soc_dark);
			supplicant.location.units.Add(supplicant);
			map.units.Add(supplicant);
			GraphicalMap.panTo(site.hex.x, site.hex.y);
			wealth = new Pr_MountainsWealth(mountain, this);
			mountain.properties.Add(wealth);
			// The trade network must be rebuilt after the tomb settlement is placed, so that
			// routes from the mountain exist before influence is seeded on them.
			map.tradeManager.checkTradeNetwork();
			foreach (TradeRoute route in map.tradeManager.routes)
			{
				if (route.start() == mountain || route.end() == mountain)
				{
					route.mammon = true;
					route.placeMammon();
					foreach (Location location in route.path)
					{
						bool hasInfluence = false;
						foreach (Property property in location.properties)
						{
							if (property is Pr_MammonsInfluence)
							{
								property.charge = 100.0;
								hasInfluence = true;
								break;
							}
						}
						if (!hasInfluence)
						{
							Pr_MammonsInfluence influence = new Pr_MammonsInfluence(location, route);
							influence.charge = 100.0;
							location.properties.Add(influence);
						}
					}
				}
			}
			// Power starts at 1 to match the initial maxPower.
			map.overmind.power = 1.0;
			// Only the thresholds from index 4 onward are scaled by difficulty, and truncated to
			// int; the first four stay fixed. Because this multiplies the array in place, it
			// relies on setup having created a fresh array.
			for (int i = 4; i < sealLevels.Length; i++)
			{
				sealLevels[i] = (int)(sealLevels[i] * map.difficultyMult_growWithDifficulty);
			}
		}

		public override string getPowerDesc() => "Unlike more conventional gods, Mammon's power grows as his influence over his worshippers extends. The more human population you have under your influence, and the higher prosperity they have, the more power you will have access to. Starting wars or devouring your followers can cost you max power, so you must plan carefully.";

		public override string getSealDesc() => "Mammon breaks seals by either devouring his followers, or feasting on the sins of mankind via his 'Devour Sins' power. He does not break seals over time, nor does breaking seals increase his max power.";
	}
}
