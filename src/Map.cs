using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Map
    {
        // The world and its generation
        public Params param;
        public World world;
        public Overmind overmind;
        public List<Location> locations;
        public List<Person> persons;
        public AwarenessManager awarenessManager;
        public Society soc_dark;
        public bool tutorial;
        public Hex[][] grid;
        public int tutorialState;
        public MapMaskManager masker;
        public HintSystem hintSystem;
        public List<SocialGroup> socialGroups;
        public double difficultyMult_growWithDifficulty;
        public ManagerTrade tradeManager;
        public float[][] tempMap;
        public double difficultyMult_shrinkWithDifficulty;
        public List<List<float>> humidityMap;
        public bool opt_endless;
        public List<List<bool>> landmass;
        public int sizeX;
        public int sizeY;
        public bool opt_allowRefugees;
        public int personPortraitIndexF;
        public int personPortraitIndexM;
        public SG_AgentWanderers soc_neutral;
        public double data_globalTempInitial;
        public List<House> houses;
        public List<List<int>> landmassID;
        public List<Location> majorLocations;
        public int opt_allianceState;
        public int personIndexCount;
        public bool opt_allowConclaves;
        public bool opt_enableMagic;
        public bool opt_evMidCh;
        public double seed;
        public int sx;
        public int sy;
        public ManagerTutorial tutorialManager;
        public void assignTerrainFromClimate()
        {
            throw new NotImplementedException();
        }
        public void assignTerrain(int n, int n2)
        {
            throw new NotImplementedException();
        }
        public void placeTomb()
        {
            throw new NotImplementedException();
        }
        public void assignTerritory()
        {
            throw new NotImplementedException();
        }
        public double getDist(Location rory, Location location)
        {
            throw new NotImplementedException();
        }
        public List<int[]> getNeighbours(int n, int n2)
        {
            throw new NotImplementedException();
        }
        public double getSqrDist(Hex hex, Hex hex2)
        {
            throw new NotImplementedException();
        }
        public void recomputeStepDistMap()
        {
            throw new NotImplementedException();
        }

        // The turn and its messages
        public int turn;
        public double worldPanic;
        public bool burnInComplete;
        public bool automatic;
        public double data_avrgEnshadowment;
        public double data_victoryProgess;
        public List<MsgEvent> turnMessages;
        public double data_globalTempSum;
        public int data_nSocietyLocations;
        public List<UnifiedMessage.messageType> suppressedMessageTypes;
        public List<UnifiedMessage> turnUnifiedMessages;
        public int data_nSafeSocietyLocations;
        public void addUnifiedMessage(object assignedTo, object location, string text, string text2, UnifiedMessage.messageType mt, bool flag = false, bool flag2 = false, bool flag3 = false)
        {
            throw new NotImplementedException();
        }
        public void addMessage(string text, double weight = 0, bool pos = false, Hex hex = null)
        {
            throw new NotImplementedException();
        }
        public void turnTick()
        {
            throw new NotImplementedException();
        }

        // Units, movement and distances
        public List<Unit> units;
        public ManagerUnit unitManager;
        /// <summary>
        /// Steps between every pair of locations, by location index, filled by recomputeStepDistMap.
        /// </summary>
        public int[][] stepDistMap;

        public int getStepDist(Location location, Location location2)
        {
            return stepDistMap[location.index][location2.index];
        }

        /// <summary>
        /// The fewest steps between any location of one group and any of the other, so neighbouring
        /// groups are one step apart. A group holding no location is out of reach.
        /// </summary>
        public int getStepDist(SocialGroup soc, SocialGroup target)
        {
            List<Location> mine = new List<Location>();
            List<Location> theirs = new List<Location>();
            foreach (Location l in locations)
            {
                if (l.soc == soc) mine.Add(l);
                if (l.soc == target) theirs.Add(l);
            }
            int best = -1;
            foreach (Location a in mine)
            {
                foreach (Location b in theirs)
                {
                    int d = getStepDist(a, b);
                    if (best == -1 || d < best) best = d;
                }
            }
            if (best == -1) return locations.Count;
            return best;
        }

        public int getStepDist(Location location, SocialGroup society)
        {
            int best = -1;
            foreach (Location l in locations)
            {
                if (l.soc == society)
                {
                    int d = getStepDist(location, l);
                    if (best == -1 || d < best) best = d;
                }
            }
            if (best == -1) return locations.Count;
            return best;
        }

        /// <summary>
        /// Moves the unit one link. A unit still listed in a battle leaves it, and the traits of
        /// its person and the tutorial hear of the move.
        /// </summary>
        public void adjacentMoveTo(Unit unit, Location location)
        {
            Location from = unit.location;
            from.units.Remove(unit);
            unit.location = location;
            location.units.Add(unit);

            Task_InBattle inBattle = unit.task as Task_InBattle;
            if (inBattle != null)
            {
                inBattle.battle.unitMovesFromLocation(unit, from);
            }
            Task_CommandingBattle commanding = unit.task as Task_CommandingBattle;
            if (commanding != null)
            {
                commanding.battle.unitMovesFromLocation(unit, from);
            }
            if (unit.person != null)
            {
                foreach (Trait t in unit.person.traits)
                {
                    t.onMove(from, location);
                }
            }
            if (tutorial)
            {
                tutorialManager.onMove(unit);
            }
        }

        /// <summary>
        /// One step along the shortest path; false when there is none. It does not count the
        /// move: callers that spend moves add to movesTaken themselves. A step by one of the
        /// player's units can raise move events, as a step of Task_GoToLocation does.
        /// </summary>
        public bool moveTowards(Unit unit, Location location)
        {
            Location[] path = getPathTo(unit.location, location, unit);
            if (path == null || path.Length < 2)
            {
                return false;
            }
            adjacentMoveTo(unit, path[1]);
            if (unit.isCommandable())
            {
                EventManager.onEnthralledUnitMove(this, unit);
            }
            return true;
        }

        /// <summary>
        /// The shortest path from location to target, both included, or null if the unit cannot
        /// get there. With preferOwnGround, a path that only crosses the unit's own society's
        /// locations is taken if there is one.
        /// </summary>
        public Location[] getPathTo(Location location, Location target, Unit unit, bool preferOwnGround = false)
        {
            Location[] path = null;
            if (preferOwnGround)
            {
                path = findPath(location, target, null, unit, unit.society);
            }
            if (path == null)
            {
                path = findPath(location, target, null, unit, null);
            }
            return path;
        }

        /// <summary>
        /// The shortest path to the nearest location the target group holds.
        /// </summary>
        public Location[] getPathTo(Location location, SocialGroup target, Unit unit, bool preferOwnGround)
        {
            Location[] path = null;
            if (preferOwnGround)
            {
                path = findPath(location, null, target, unit, unit.society);
            }
            if (path == null)
            {
                path = findPath(location, null, target, unit, null);
            }
            return path;
        }

        /// <summary>
        /// The route a trade link follows between two locations, both ends included; null when
        /// they are not connected.
        /// </summary>
        public List<Location> drawTradeLink(Location location, Location storedPathPoint)
        {
            Location[] path = findPath(location, storedPathPoint, null, null, null);
            if (path == null)
            {
                return null;
            }
            return new List<Location>(path);
        }

        /// <summary>
        /// Whether the unit may step onto the location: aquaphibious units keep to the sea and the
        /// coast, desert units to desert and arid land (where they are summoned), and the tutorial
        /// may fence off part of the map.
        /// </summary>
        public bool canEnter(Unit unit, Location loc)
        {
            if (tutorial && tutorialManager.blockMovement(loc.hex))
            {
                return false;
            }
            if (unit == null)
            {
                return true;
            }
            if (unit.moveType == Unit.MoveType.AQUAPHIBIOUS)
            {
                return loc.isOcean || loc.isCoastal;
            }
            if (unit.moveType == Unit.MoveType.DESERT_ONLY)
            {
                return loc.hex.terrain == Hex.terrainType.DESERT || loc.hex.terrain == Hex.terrainType.ARID;
            }
            return true;
        }

        /// <summary>
        /// Breadth-first search from start to the target location, or to the nearest location of
        /// the target group. With ownGround set, every location passed through on the way must
        /// belong to that group.
        /// </summary>
        private Location[] findPath(Location start, Location target, SocialGroup targetSoc, Unit unit, SocialGroup ownGround)
        {
            int[] prev = new int[locations.Count];
            for (int i = 0; i < prev.Length; i++)
            {
                prev[i] = -2;
            }
            prev[start.index] = -1;
            List<Location> queue = new List<Location>();
            queue.Add(start);
            Location found = null;
            for (int head = 0; head < queue.Count && found == null; head++)
            {
                Location here = queue[head];
                if (here == target || (targetSoc != null && here.soc == targetSoc))
                {
                    found = here;
                    break;
                }
                // A location on the way must be own ground; only the destination may lie outside.
                if (here != start && ownGround != null && here.soc != ownGround)
                {
                    continue;
                }
                foreach (Link link in here.links)
                {
                    Location next = link.other(here);
                    if (prev[next.index] != -2) continue;
                    if (!canEnter(unit, next)) continue;
                    prev[next.index] = here.index;
                    queue.Add(next);
                }
            }
            if (found == null)
            {
                return null;
            }
            List<Location> path = new List<Location>();
            for (int i = found.index; i != -1; i = prev[i])
            {
                path.Insert(0, locations[i]);
            }
            return path.ToArray();
        }

        /// <summary>
        /// Every battle under way fights one round. A side's effect ticks first and is ended and
        /// dropped once it reports it is over. A battle ends itself when a side is gone.
        /// </summary>
        public void cycleBattles()
        {
            List<BattleArmy> battles = new List<BattleArmy>();
            foreach (Unit u in units)
            {
                Task_InBattle inBattle = u.task as Task_InBattle;
                if (inBattle != null && !inBattle.battle.done && !battles.Contains(inBattle.battle))
                {
                    battles.Add(inBattle.battle);
                }
            }
            foreach (BattleArmy b in battles)
            {
                if (b.attEffect != null && !b.attEffect.turnTick())
                {
                    b.attEffect.end();
                    b.attEffect = null;
                }
                if (b.defEffect != null && !b.defEffect.turnTick())
                {
                    b.defEffect.end();
                    b.defEffect = null;
                }
                b.cycle();
            }
        }

        // War and peace
        public List<War> wars;
        public War declareWar(SocialGroup society, SocialGroup soc, bool flag)
        {
            throw new NotImplementedException();
        }
        public void declarePeace(SG_Orc orcs, SocialGroup def)
        {
            throw new NotImplementedException();
        }
    }
}
