/*
 * Keeps a network of trade routes that links qualifying capital cities, plus Tomb of Gods sites
 * when the god is God_Mammon, and records which routes pass through each location. On each
 * non-tutorial turn, turnTick calls checkTradeNetwork, which recomputes the endpoint list and
 * compares it with the cached index list. Only when the list differs does it drop routes whose
 * ends are no longer endpoints, call rebuildMinimumSpanning to reconnect the rest with the
 * shortest new links, and rebuild tradeDensity from the surviving routes. buildConnectedSet walks
 * the routes as undirected edges between their start and end. getTradeWeight reads tradeDensity,
 * so its answer reflects the route set as of the last rebuild.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Assets.Code;
using TMPro;

namespace Assets.Code
{
	public class ManagerTrade
	{
		public ManagerTrade(Map m)
		{
			this.map = m;
			// One slot per location index. Slots stay null until checkTradeNetwork sees a changed
			// endpoint list, so getTradeWeight returns 0 everywhere before that.
			this.tradeDensity = new List<TradeRoute>[m.locations.Count];
		}

		/// <summary>
		/// Counts the routes through loc that are not on raiding cooldown. For example, three
		/// routes through it, one with raidingCooldown 2, gives 2.0. A location on no route has a
		/// null slot and yields 0.
		/// </summary>
		public double getTradeWeight(Location loc)
		{
			if (this.tradeDensity.Length == 0)
			{
				return 0.0;
			}
			if (this.tradeDensity[loc.index] == null)
			{
				return 0.0;
			}
			double weight = 0.0;
			foreach (TradeRoute tradeRoute in this.tradeDensity[loc.index])
			{
				if (tradeRoute.raidingCooldown == 0)
				{
					weight += 1.0;
				}
			}
			return weight;
		}

		public void turnTick()
		{
			if (this.map.tutorial)
			{
				return;
			}
			this.checkTradeNetwork();
		}

		public void checkTradeNetwork()
		{
			// Endpoints are gathered in map.locations order, and the cached comparison below
			// depends on that order: the same set in a different order counts as a change.
			List<Location> endpoints = new List<Location>();
			foreach (Location location in this.map.locations)
			{
				Set_City city = location.settlement as Set_City;
				Society society;
				if (city != null && (society = (location.soc as Society)) != null && !society.isDarkEmpire && !society.isOphanimControlled && location.index == society.capital)
				{
					endpoints.Add(location);
				}
				if (location.settlement is Set_TombOfGods && this.map.overmind.god is God_Mammon)
				{
					endpoints.Add(location);
				}
			}
			// Indices are compared position by position against cached, so any difference in count
			// or order triggers a full rebuild.
			bool changed = false;
			if (endpoints.Count != this.cached.Count)
			{
				changed = true;
			}
			else
			{
				for (int i = 0; i < endpoints.Count; i++)
				{
					if (endpoints[i].index != this.cached[i])
					{
						changed = true;
						break;
					}
				}
			}
			if (changed)
			{
				List<TradeRoute> stale = new List<TradeRoute>();
				this.cached.Clear();
				foreach (Location endpoint in endpoints)
				{
					this.cached.Add(endpoint.index);
				}
				// A route survives only if both its first and last path steps are still endpoints,
				// so losing a capital drops every route that ends there.
				foreach (TradeRoute tradeRoute in this.routes)
				{
					if (!endpoints.Contains(tradeRoute.path[0]))
					{
						stale.Add(tradeRoute);
					}
					else if (!endpoints.Contains(tradeRoute.path[tradeRoute.path.Count - 1]))
					{
						stale.Add(tradeRoute);
					}
				}
				foreach (TradeRoute item in stale)
				{
					this.routes.Remove(item);
				}
				// Runs after pruning, so the surviving routes seed the connected set and are not
				// redrawn.
				this.rebuildMinimumSpanning(endpoints);
				// Rebuilt from scratch. Each location on a route's path gets that route appended,
				// so a location where several routes cross holds all of them.
				this.tradeDensity = new List<TradeRoute>[this.map.locations.Count];
				foreach (TradeRoute route in this.routes)
				{
					foreach (Location step in route.path)
					{
						if (this.tradeDensity[step.index] == null)
						{
							this.tradeDensity[step.index] = new List<TradeRoute>();
						}
						this.tradeDensity[step.index].Add(route);
					}
				}
			}
			// Route ticks run on every call, whether or not the network changed.
			foreach (TradeRoute route in this.routes)
			{
				route.turnTick(this.map);
			}
		}

		public void rebuildMinimumSpanning(List<Location> endpointsAll)
		{
			// With no endpoints there is nothing to connect, and the routes pruned by the caller
			// stay removed.
			if (endpointsAll.Count == 0)
			{
				return;
			}
			List<Location> remaining = new List<Location>();
			remaining.AddRange(endpointsAll);
			List<Location> covered = new List<Location>();
			// Seeding from an existing route's start lets the search below absorb every endpoint
			// already reachable through kept routes.
			if (this.routes.Count > 0)
			{
				covered.Add(this.routes[0].start());
			}
			else
			{
				covered.Add(remaining[0]);
			}
			HashSet<int> connected = this.buildConnectedSet(covered[0].index);
			World.log("Rebuilding connected set from " + covered[0].getName(true) + " size " + connected.Count.ToString());
			// covered is replaced by everything reachable from the seed, the seed included, and
			// those locations leave remaining.
			covered.Clear();
			foreach (int idx in connected)
			{
				remaining.Remove(this.map.locations[idx]);
				covered.Add(this.map.locations[idx]);
			}
			// Greedy spanning step: each pass links the remaining endpoint closest, by step
			// distance, to any covered location, then drops that endpoint from remaining.
			while (remaining.Count > 0)
			{
				// Starts from the distance of the pair at indices 0,0. Only a strictly smaller
				// distance replaces it, so ties keep the earliest pair.
				int stepDist = this.map.getStepDist(remaining[0], covered[0]);
				int bestRemaining = 0;
				int bestCovered = 0;
				for (int i = 0; i < remaining.Count; i++)
				{
					for (int j = 0; j < covered.Count; j++)
					{
						if (remaining[i] != covered[j])
						{
							if (this.map.getStepDist(remaining[i], covered[j]) < stepDist)
							{
								stepDist = this.map.getStepDist(remaining[i], covered[j]);
								bestRemaining = i;
								bestCovered = j;
							}
						}
					}
				}
				// Routes are undirected, so a link in either direction counts as existing.
				bool exists = false;
				foreach (TradeRoute tradeRoute in this.routes)
				{
					if (tradeRoute.start() == remaining[bestRemaining] && tradeRoute.end() == covered[bestCovered])
					{
						exists = true;
					}
					if (tradeRoute.start() == covered[bestCovered] && tradeRoute.end() == remaining[bestRemaining])
					{
						exists = true;
					}
				}
				if (!exists)
				{
					List<Location> path = this.map.drawTradeLink(remaining[bestRemaining], covered[bestCovered]);
					if (path == null)
					{
						World.log(string.Concat(new string[]
						{
							"Trade route failure: ",
							remaining[bestRemaining].getName(true),
							" to ",
							covered[bestCovered].getName(true)
						}));
						for (int k = 0; k < remaining.Count; k++)
						{
							World.log("Endpoint " + k.ToString() + " " + remaining[k].getName(true));
						}
						for (int l = 0; l < covered.Count; l++)
						{
							World.log("Covered " + l.ToString() + " " + covered[l].getName(true));
						}
					}
					// The endpoint is marked covered even when drawTradeLink returned null; the
					// failure is logged and no route is stored for it.
					covered.Add(remaining[bestRemaining]);
					if (path != null)
					{
						TradeRoute item = new TradeRoute(path);
						this.routes.Add(item);
					}
				}
				remaining.RemoveAt(bestRemaining);
			}
			// Repair pass: for up to five rounds, each endpoint still outside the connected set is
			// linked to its nearest connected location, for example when a drawTradeLink call
			// above returned null.
			HashSet<int> connectedAfter = this.buildConnectedSet(covered[0].index);
			int attempts = 0;
			while (connectedAfter.Count != endpointsAll.Count && attempts < 5)
			{
				attempts++;
				foreach (Location location in endpointsAll)
				{
					if (!connectedAfter.Contains(location.index))
					{
						int bestDist = -1;
						int nearest = 0;
						// connectedAfter is refreshed only at the end of a round, so links made
						// earlier in the same round are not yet candidates here.
						foreach (int idx in connectedAfter)
						{
							if (bestDist == -1 || this.map.getStepDist(location, this.map.locations[idx]) < bestDist)
							{
								bestDist = this.map.getStepDist(location, this.map.locations[idx]);
								nearest = idx;
							}
						}
						// In the editor, throws if a route between these two locations already
						// exists in either direction.
						if (Application.isEditor)
						{
							foreach (TradeRoute tradeRoute in this.routes)
							{
								if (tradeRoute.start() == location && tradeRoute.end() == this.map.locations[nearest])
								{
									throw new Exception("Duplicate trade route detected here");
								}
								if (tradeRoute.start() == this.map.locations[nearest] && tradeRoute.end() == location)
								{
									throw new Exception("Duplicate trade route detected here");
								}
							}
						}
						List<Location> link = this.map.drawTradeLink(location, this.map.locations[nearest]);
						if (link != null)
						{
							TradeRoute linkRoute = new TradeRoute(link);
							this.routes.Add(linkRoute);
						}
					}
				}
				connectedAfter = this.buildConnectedSet(covered[0].index);
			}
		}

		/// <summary>
		/// Breadth-first search over routes, treating each as an undirected edge between its start
		/// and end indices. It returns every reachable index, start included. Each frontier node
		/// scans the whole route list.
		/// </summary>
		public HashSet<int> buildConnectedSet(int start)
		{
			HashSet<int> visited = new HashSet<int>();
			HashSet<int> frontier = new HashSet<int>();
			frontier.Add(start);
			visited.Add(start);
			while (frontier.Count > 0)
			{
				HashSet<int> next = new HashSet<int>();
				foreach (int current in frontier)
				{
					foreach (TradeRoute tradeRoute in this.routes)
					{
						if (tradeRoute.start().index == current && !visited.Contains(tradeRoute.end().index))
						{
							visited.Add(tradeRoute.end().index);
							next.Add(tradeRoute.end().index);
						}
						if (tradeRoute.end().index == current && !visited.Contains(tradeRoute.start().index))
						{
							visited.Add(tradeRoute.start().index);
							next.Add(tradeRoute.start().index);
						}
					}
				}
				frontier = next;
			}
			return visited;
		}

		public Map map;

		public List<TradeRoute> routes = new List<TradeRoute>();

		/// <summary>
		/// For each location index, the routes whose path passes through it; null where no route
		/// does.
		/// </summary>
		public List<TradeRoute>[] tradeDensity;

		/// <summary>
		/// Endpoint location indices from the last check, in map order.
		/// </summary>
		public List<int> cached = new List<int>();
	}
}
