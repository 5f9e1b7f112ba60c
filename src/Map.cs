using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Assets.Code
{
    public class Map
    {
        // The world and its generation
        public Params param;
        public World world;
        public Overmind overmind;
        public List<Location> locations = new List<Location>();
        public List<Person> persons = new List<Person>();
        public AwarenessManager awarenessManager;
        public Society soc_dark;
        public bool tutorial;
        public Hex[][] grid;
        public int tutorialState;
        public MapMaskManager masker;
        public HintSystem hintSystem;
        public List<SocialGroup> socialGroups = new List<SocialGroup>();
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
        public List<House> houses = new List<House>();
        /// <summary>
        /// Which connected landmass each hex belongs to; -1 at sea.
        /// </summary>
        public List<List<int>> landmassID;
        /// <summary>
        /// The provinces' capitals: the places where cities stand or can grow.
        /// </summary>
        public List<Location> majorLocations = new List<Location>();
        public int opt_allianceState;
        public int personIndexCount;
        public bool opt_allowConclaves;
        public bool opt_enableMagic;
        public bool opt_evMidCh;
        public bool opt_eventsMain;
        public double seed;
        public int sx;
        public int sy;
        public ManagerTutorial tutorialManager;
        public ManagerUnit unitManager;
        public StatRecorder statRecorder;
        public GameOptions options;
        public List<Province> provinces = new List<Province>();
        public int socialGroupIndexCount;
        /// <summary>
        /// stepDistMap[a][b] is the fewest links between locations a and b, STEP_DIST_NONE where no
        /// chain of links joins them. recomputeStepDistMap rebuilds it.
        /// </summary>
        public int[][] stepDistMap;
        public static int STEP_DIST_NONE = 100000;

        /// <summary>
        /// A new game is new Map(world, god, options) followed by gen(). The constructor sets the game
        /// up: World.staticMap and GraphicalMap.map, the params (defaults, then params.txt),
        /// Eleven.random seeded from the seed (a fresh seed when the options shuffle it), sizes,
        /// difficulty, the options and the managers. gen() builds the world and hands it to the god.
        /// </summary>
        public Map(World world, God god, GameOptions options)
        {
            this.world = world;
            this.options = options;
            world.map = this;
            World.staticMap = this;
            GraphicalMap.map = this;
            param = new Params();
            param.loadFromFile();

            seed = options.seed;
            if (options.opt_shuffleInitialSeed)
            {
                seed = Eleven.unseededRandom.Next();
            }
            Eleven.random = new System.Random((int)seed);

            tutorial = god is God_SimpleKing || god is God_ScenarioDarkEmpire || god is God_MapGen;
            sx = options.sizeX;
            sy = options.sizeY;
            // Options made before any map existed carry no sizes.
            if (sx == 0 || sy == 0)
            {
                sx = tutorial ? param.mapGen_simpleSizeX : param.mapGen_sizeX;
                sy = tutorial ? param.mapGen_simpleSizeY : param.mapGen_sizeY;
            }
            sizeX = sx;
            sizeY = sy;

            // Each step of difficulty above 0 makes the growing multiplier a quarter larger, and the
            // shrinking one its inverse; steps below 0 do the opposite.
            difficultyMult_growWithDifficulty = Math.Pow(1.25, options.difficulty);
            difficultyMult_shrinkWithDifficulty = 1 / difficultyMult_growWithDifficulty;
            opt_endless = !options.turnLimit;
            opt_allianceState = options.alliance;
            opt_evMidCh = options.eventsMidChallenge;
            opt_eventsMain = options.eventsMain;
            opt_allowConclaves = options.conclaves;
            opt_allowRefugees = true;
            opt_enableMagic = true;

            turnMessages = new List<MsgEvent>();
            suppressedMessageTypes = new List<UnifiedMessage.messageType>();
            turnUnifiedMessages = new List<UnifiedMessage>();
            units = new List<Unit>();
            wars = new List<War>();

            overmind = new Overmind(this);
            overmind.god = god;
            hintSystem = new HintSystem(this);
            awarenessManager = new AwarenessManager(this);
            masker = new MapMaskManager(this);
            unitManager = new ManagerUnit(this);
            statRecorder = new StatRecorder(this);
            if (tutorial)
            {
                tutorialManager = new ManagerTutorial(this);
            }
        }

        /// <summary>
        /// Builds the world: land, climate and terrain, locations with their territory, links and
        /// provinces, then the dark, the wanderers, the human nations with their rulers, and the
        /// wilds (ruins, orcs, witches, wonders, deep ones, geomantic loci), or for the map editor and
        /// the Dark Empire scenario a blank map (genBlank); last the trade manager and the god's setup,
        /// and burn-in.
        /// </summary>
        public void gen()
        {
            grid = new Hex[sx][];
            landmass = new List<List<bool>>();
            landmassID = new List<List<int>>();
            tempMap = new float[sx][];
            humidityMap = new List<List<float>>();
            for (int x = 0; x < sx; x++)
            {
                grid[x] = new Hex[sy];
                tempMap[x] = new float[sy];
                landmass.Add(new List<bool>());
                landmassID.Add(new List<int>());
                humidityMap.Add(new List<float>());
                for (int y = 0; y < sy; y++)
                {
                    grid[x][y] = new Hex(this, x, y);
                    landmass[x].Add(false);
                    landmassID[x].Add(-1);
                    humidityMap[x].Add(0);
                }
            }

            bool blank = overmind.god is God_MapGen || overmind.god is God_ScenarioDarkEmpire;
            if (blank)
            {
                genBlank();
            }
            else if (overmind.god is God_SimpleKing)
            {
                genTutorial();
            }
            else
            {
                paintLandmass();
                assignLandmassIDs();
                assignClimate();
                assignTerrainFromClimate();
                placeLocations();
                assignTerritory();
                linkLocations();
                recomputeStepDistMap();
                makeProvinces();

                soc_dark = new SG_AgentDark(this);
                soc_neutral = new SG_AgentWanderers(this);
                List<Province> wild = placeHumans();
                placeWilds(wild);
            }

            foreach (Hex[] row in grid)
            {
                foreach (Hex h in row)
                {
                    if (h.locationIndex != -1)
                    {
                        h.owner = locations[h.locationIndex].soc;
                    }
                }
            }
            foreach (Location loc in locations)
            {
                loc.populateStandardChallenges();
            }

            tradeManager = new ManagerTrade(this);
            overmind.god.setup(this);
            overmind.addDefaultElements();
            // A map built by hand (the tutorial's, or the editor's commands) starts as it was built,
            // with no history run on it.
            burnIn(tutorial ? 0 : param.mapGen_burnInSteps);
            // The god's start (its tomb, which may take a settlement's place) comes after the
            // last tick built the lists.
            foreach (Location loc in locations)
            {
                loc.populateStandardChallenges();
            }
        }

        /// <summary>
        /// The map editor's start: a world of sea alone, cold and dry, with no locations. The editor's
        /// commands make the land, warm and damp it and build on it, so replaying a saved map's
        /// commands rebuilds it. The Dark Empire scenario's map is such commands, shipped as
        /// data/scenarios/darkEmpire.mapsv and replayed here.
        /// </summary>
        public void genBlank()
        {
            assignTerrainFromClimate();
            soc_dark = new SG_AgentDark(this);
            soc_neutral = new SG_AgentWanderers(this);
            if (overmind.god is God_ScenarioDarkEmpire)
            {
                foreach (string command in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "data", "scenarios", "darkEmpire.mapsv")))
                {
                    God_MapGen.executeCommand(this, command, false);
                }
            }
            recomputeStepDistMap();
        }

        /// <summary>
        /// The tutorial's hand-made world in place of a generated one: a round temperate island in
        /// the middle of the map. The first agent starts at location 0, north-west of the city (3),
        /// which has the farming village (1) to its south and the fort (2) to its east, all of one
        /// kingdom; 4 and 5 are empty land and 6 a village of the kingdom, the hero's home. From 5 on
        /// the locations stay closed until the tutorial's hero stage (ManagerTutorial.blockMovement).
        /// The minors start at their largest size, which leaves the city exactly fed by them; then
        /// the tutorial starts and its hint is shown.
        /// </summary>
        public void genTutorial()
        {
            int cx = sx / 2;
            int cy = sy / 2;
            for (int x = 0; x < sx; x++)
            {
                for (int y = 0; y < sy; y++)
                {
                    landmass[x][y] = (x - cx) * (x - cx) + (y - cy) * (y - cy) <= 100;
                    tempMap[x][y] = 0.5f;
                    humidityMap[x][y] = 0.5f;
                }
            }
            assignLandmassIDs();
            assignTerrainFromClimate();
            int[][] sites = new int[][]
            {
                new int[] { cx - 5, cy + 4 },
                new int[] { cx - 1, cy - 5 },
                new int[] { cx + 3, cy + 1 },
                new int[] { cx - 1, cy },
                new int[] { cx - 6, cy - 3 },
                new int[] { cx + 4, cy - 5 },
                new int[] { cx + 5, cy + 8 },
            };
            foreach (int[] site in sites)
            {
                Hex h = grid[site[0]][site[1]];
                Location loc = new Location(this, h, false);
                loc.name = TextStore.getLocName(this, landmassID[h.x][h.y]);
                loc.shortName = loc.name;
                locations.Add(loc);
                h.location = loc;
            }
            assignTerritory();
            linkLocations();
            recomputeStepDistMap();
            makeProvinces();

            soc_dark = new SG_AgentDark(this);
            soc_neutral = new SG_AgentWanderers(this);
            Society soc = new Society(this, locations[3]);
            tutorialManager.minorFarm = new Set_TutorialMinorHuman(locations[1]);
            tutorialManager.minorFarm.subs.Add(new Sub_TutorialFarms(tutorialManager.minorFarm));
            tutorialManager.minorFort = new Set_TutorialMinorHuman(locations[2]);
            tutorialManager.minorFort.subs.Add(new Sub_TutorialFort(tutorialManager.minorFort));
            tutorialManager.city = new Set_TutorialCity(locations[3]);
            locations[1].settlement = tutorialManager.minorFarm;
            locations[2].settlement = tutorialManager.minorFort;
            locations[3].settlement = tutorialManager.city;
            locations[6].settlement = new Set_MinorHuman(locations[6]);
            foreach (int i in new int[] { 1, 2, 3, 6 })
            {
                Location loc = locations[i];
                loc.soc = soc;
                loc.isForSocieties = true;
                SettlementHuman sh = (SettlementHuman)loc.settlement;
                if (sh != tutorialManager.city)
                {
                    sh.population = param.city_popMaxMinor;
                }
                Person ruler = new Person(soc);
                soc.people.Add(ruler.index);
                sh.ruler = ruler;
                ruler.rulerOf = loc.index;
                ruler.gold = param.society_mapGenStartingGold;
                ruler.embedIntoSociety();
            }

            Location start = locations[0];
            UAE_Supplicant agent = new UAE_Supplicant(start, soc_dark);
            start.units.Add(agent);
            units.Add(agent);
            tutorialManager.firstAgent = agent;
            tutorialState = ManagerTutorial.STATE_GOTO_CITY;
            GraphicalMap.panTo(start.hex.x, start.hex.y);
            hintSystem.popHint(HintSystem.hintType.TUTORIAL);
        }

        /// <summary>
        /// Islands are random walks of brush strokes: mapGen_stepsPerIsland discs of radius 1 to
        /// mapGen_maxBrushSize, each centred inside the last so an island stays in one piece. There
        /// are as many islands as fit the map at steps × brush² hexes each; a pangea is one walk
        /// with all of their steps.
        /// </summary>
        public void paintLandmass()
        {
            int islandArea = param.mapGen_stepsPerIsland * param.mapGen_maxBrushSize * param.mapGen_maxBrushSize;
            int nIslands = Math.Max(1, (sx * sy) / islandArea);
            int steps = param.mapGen_stepsPerIsland;
            if (options.pangea)
            {
                steps *= nIslands;
                nIslands = 1;
            }
            for (int i = 0; i < nIslands; i++)
            {
                int cx = Eleven.random.Next(sx);
                int cy = Eleven.random.Next(sy);
                for (int step = 0; step < steps; step++)
                {
                    int r = 1 + Eleven.random.Next(param.mapGen_maxBrushSize);
                    for (int x = Math.Max(0, cx - r); x <= Math.Min(sx - 1, cx + r); x++)
                    {
                        for (int y = Math.Max(0, cy - r); y <= Math.Min(sy - 1, cy + r); y++)
                        {
                            if ((x - cx) * (x - cx) + (y - cy) * (y - cy) <= r * r)
                            {
                                landmass[x][y] = true;
                            }
                        }
                    }
                    cx = Math.Max(0, Math.Min(sx - 1, cx + Eleven.random.Next(r + 1) - r / 2));
                    cy = Math.Max(0, Math.Min(sy - 1, cy + Eleven.random.Next(r + 1) - r / 2));
                }
            }
        }

        /// <summary>
        /// Numbers each connected body of land from 0.
        /// </summary>
        public void assignLandmassIDs()
        {
            int next = 0;
            for (int x = 0; x < sx; x++)
            {
                for (int y = 0; y < sy; y++)
                {
                    if (!landmass[x][y] || landmassID[x][y] != -1)
                    {
                        continue;
                    }
                    List<int[]> open = new List<int[]>();
                    open.Add(new int[] { x, y });
                    landmassID[x][y] = next;
                    while (open.Count > 0)
                    {
                        int[] c = open[open.Count - 1];
                        open.RemoveAt(open.Count - 1);
                        foreach (int[] n in getNeighbours(c[0], c[1]))
                        {
                            if (landmass[n[0]][n[1]] && landmassID[n[0]][n[1]] == -1)
                            {
                                landmassID[n[0]][n[1]] = next;
                                open.Add(n);
                            }
                        }
                    }
                    next++;
                }
            }
        }

        /// <summary>
        /// Temperature runs from 0.1 at the top and bottom edges to 0.9 along the middle row, give or
        /// take 0.05. Humidity is 0.2 plus 0.6 times the share of sea within mapGen_maxBrushSize, so
        /// coasts are damp and the hearts of continents dry. Land hexes then get mountains, hills
        /// and, where damp, forests.
        /// </summary>
        public void assignClimate()
        {
            int r = param.mapGen_maxBrushSize;
            for (int x = 0; x < sx; x++)
            {
                for (int y = 0; y < sy; y++)
                {
                    double latitude = Math.Abs(2.0 * y / Math.Max(1, sy - 1) - 1);
                    tempMap[x][y] = (float)(0.1 + 0.8 * (1 - latitude) + (Eleven.random.NextDouble() - 0.5) * 0.1);

                    int nSea = 0;
                    int nAll = 0;
                    for (int x2 = Math.Max(0, x - r); x2 <= Math.Min(sx - 1, x + r); x2++)
                    {
                        for (int y2 = Math.Max(0, y - r); y2 <= Math.Min(sy - 1, y + r); y2++)
                        {
                            nAll++;
                            if (!landmass[x2][y2])
                            {
                                nSea++;
                            }
                        }
                    }
                    humidityMap[x][y] = (float)(0.2 + 0.6 * nSea / nAll);

                    if (landmass[x][y])
                    {
                        Hex h = grid[x][y];
                        h.isMountain = Eleven.random.Next(12) == 0;
                        h.isHills = !h.isMountain && Eleven.random.Next(8) == 0;
                        h.isForest = !h.isMountain && humidityMap[x][y] > 0.45f && Eleven.random.Next(3) == 0;
                    }
                }
            }
        }

        public void assignTerrainFromClimate()
        {
            for (int x = 0; x < grid.Length; x++)
            {
                for (int y = 0; y < grid[x].Length; y++)
                {
                    assignTerrain(x, y);
                }
            }
        }

        /// <summary>
        /// Sea, volcano where volcanic damage remains, highland under mountains and hills, otherwise
        /// by temperature band (cold below 0.3, hot above 0.75) and humidity.
        /// </summary>
        public void assignTerrain(int x, int y)
        {
            Hex h = grid[x][y];
            if (!landmass[x][y])
            {
                h.terrain = Hex.terrainType.SEA;
                return;
            }
            if (h.volcanicDamage > 0)
            {
                h.terrain = Hex.terrainType.VOLCANO;
                return;
            }
            if (h.isMountain || h.isHills)
            {
                h.terrain = Hex.terrainType.HIGHLAND;
                return;
            }
            double t = h.getTemperature();
            float w = humidityMap[x][y];
            if (t < 0.15)
            {
                h.terrain = Hex.terrainType.ARCTIC;
            }
            else if (t < 0.3)
            {
                h.terrain = w < 0.4f ? Hex.terrainType.DRYCOLD : (w > 0.6f ? Hex.terrainType.SNOW : Hex.terrainType.TUNDRA);
            }
            else if (t > 0.75)
            {
                h.terrain = w < 0.35f ? Hex.terrainType.DESERT : (w < 0.5f ? Hex.terrainType.ARID : Hex.terrainType.JUNGLE);
            }
            else
            {
                h.terrain = w < 0.35f ? Hex.terrainType.DRY : (w > 0.7f ? Hex.terrainType.SWAMP : (w > 0.5f ? Hex.terrainType.GRASS : Hex.terrainType.PLAINS));
            }
        }

        /// <summary>
        /// Visits every hex in random order and founds a location on it when no location stands
        /// within 3 hexes (5 for one at sea).
        /// </summary>
        public void placeLocations()
        {
            List<Hex> order = new List<Hex>();
            foreach (Hex[] row in grid)
            {
                order.AddRange(row);
            }
            shuffle(order);
            foreach (Hex h in order)
            {
                bool isOcean = !landmass[h.x][h.y];
                double spacing = isOcean ? 5 : 3;
                bool tooClose = false;
                foreach (Location other in locations)
                {
                    if (getSqrDist(h, other.hex) < spacing * spacing)
                    {
                        tooClose = true;
                        break;
                    }
                }
                if (tooClose)
                {
                    continue;
                }
                Location loc = new Location(this, h, isOcean);
                loc.name = TextStore.getLocName(this, landmassID[h.x][h.y]);
                loc.shortName = loc.name;
                locations.Add(loc);
                h.location = loc;
            }
        }

        /// <summary>
        /// Gives every hex to the nearest location of its kind (land or sea; any kind when there is
        /// none of its own), ties to the lower index, and rebuilds each territory.
        /// </summary>
        public void assignTerritory()
        {
            foreach (Location loc in locations)
            {
                loc.territory.Clear();
            }
            foreach (Hex[] row in grid)
            {
                foreach (Hex h in row)
                {
                    bool isSea = !landmass[h.x][h.y];
                    Location best = null;
                    double bestDist = 0;
                    bool bestSameKind = false;
                    foreach (Location loc in locations)
                    {
                        bool sameKind = loc.isOcean == isSea;
                        double d = getSqrDist(h, loc.hex);
                        if (best == null || (sameKind && !bestSameKind) || (sameKind == bestSameKind && d < bestDist))
                        {
                            best = loc;
                            bestDist = d;
                            bestSameKind = sameKind;
                        }
                    }
                    h.locationIndex = -1;
                    if (best != null)
                    {
                        h.locationIndex = best.index;
                        best.territory.Add(h);
                    }
                }
            }
        }

        /// <summary>
        /// Links two locations whose territories touch, as a pair of one-way links the way the map
        /// editor does; a land location linked to one at sea is coastal.
        /// </summary>
        public void linkLocations()
        {
            foreach (Hex[] row in grid)
            {
                foreach (Hex h in row)
                {
                    if (h.locationIndex == -1)
                    {
                        continue;
                    }
                    Location a = locations[h.locationIndex];
                    foreach (int[] n in getNeighbours(h.x, h.y))
                    {
                        int bi = grid[n[0]][n[1]].locationIndex;
                        if (bi == -1 || bi == a.index)
                        {
                            continue;
                        }
                        Location b = locations[bi];
                        bool linked = false;
                        foreach (Link link in a.links)
                        {
                            if (link.other(a) == b)
                            {
                                linked = true;
                                break;
                            }
                        }
                        if (!linked)
                        {
                            a.links.Add(new Link(this, a, b));
                            b.links.Add(new Link(this, b, a));
                        }
                    }
                }
            }
            foreach (Location loc in locations)
            {
                foreach (Location other in loc.getNeighbours())
                {
                    if (!loc.isOcean && other.isOcean)
                    {
                        loc.isCoastal = true;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds stepDistMap by a breadth-first walk over the links from every location.
        /// </summary>
        public void recomputeStepDistMap()
        {
            stepDistMap = new int[locations.Count][];
            for (int a = 0; a < locations.Count; a++)
            {
                int[] dists = new int[locations.Count];
                for (int b = 0; b < dists.Length; b++)
                {
                    dists[b] = STEP_DIST_NONE;
                }
                dists[a] = 0;
                Queue<Location> open = new Queue<Location>();
                open.Enqueue(locations[a]);
                while (open.Count > 0)
                {
                    Location loc = open.Dequeue();
                    foreach (Location n in loc.getNeighbours())
                    {
                        if (dists[n.index] == STEP_DIST_NONE)
                        {
                            dists[n.index] = dists[loc.index] + 1;
                            open.Enqueue(n);
                        }
                    }
                }
                stepDistMap[a] = dists;
            }
        }

        /// <summary>
        /// Groups the land locations into provinces of about six by k-means on their positions. Each
        /// province's capital, the location nearest its centre, is major.
        /// </summary>
        public void makeProvinces()
        {
            List<Location> land = new List<Location>();
            List<int[]> points = new List<int[]>();
            foreach (Location loc in locations)
            {
                if (!loc.isOcean)
                {
                    land.Add(loc);
                    points.Add(new int[] { loc.hex.x, loc.hex.y });
                }
            }
            if (land.Count == 0)
            {
                return;
            }
            double[][] means = Kmeans.run(points, Math.Max(1, land.Count / 6));
            Province[] byMean = new Province[means.Length];
            double[] capitalDist = new double[means.Length];
            foreach (Location loc in land)
            {
                int m = Kmeans.getClosest(loc.hex.x, loc.hex.y, means);
                if (byMean[m] == null)
                {
                    int cx = Math.Max(0, Math.Min(sx - 1, (int)Math.Round(means[m][0])));
                    int cy = Math.Max(0, Math.Min(sy - 1, (int)Math.Round(means[m][1])));
                    byMean[m] = new Province(grid[cx][cy]);
                    byMean[m].index = provinces.Count;
                    provinces.Add(byMean[m]);
                }
                Province p = byMean[m];
                loc.province = p;
                p.locations.Add(loc.index);
                double dx = loc.hex.x - means[m][0];
                double dy = loc.hex.y - means[m][1];
                if (p.capital == -1 || dx * dx + dy * dy < capitalDist[m])
                {
                    p.capital = loc.index;
                    capitalDist[m] = dx * dx + dy * dy;
                }
            }
            foreach (Province p in provinces)
            {
                locations[p.capital].isMajor = true;
                majorLocations.Add(locations[p.capital]);
            }
        }

        /// <summary>
        /// Provinces whose capital is habitable (mapGen_minHabitabilityForHumans), in random order,
        /// become kingdoms until humans hold mapGen_proportionOfMapForHumans of the land locations:
        /// a city at the capital, minor settlements on the habitable rest, a ruler in each. Returns
        /// the provinces left wild.
        /// </summary>
        public List<Province> placeHumans()
        {
            int nLand = 0;
            foreach (Location loc in locations)
            {
                if (!loc.isOcean)
                {
                    nLand++;
                }
            }
            List<Province> order = new List<Province>(provinces);
            shuffle(order);
            List<Province> wild = new List<Province>();
            int nHuman = 0;
            foreach (Province p in order)
            {
                Location cap = locations[p.capital];
                if (nHuman >= param.mapGen_proportionOfMapForHumans * nLand || cap.hex.getHabilitability() < param.mapGen_minHabitabilityForHumans)
                {
                    wild.Add(p);
                    continue;
                }
                Society soc = new Society(this, cap);
                List<Location> settled = new List<Location>();
                cap.soc = soc;
                cap.settlement = new Set_City(cap);
                settled.Add(cap);
                foreach (int i in p.locations)
                {
                    Location loc = locations[i];
                    if (loc != cap && loc.hex.getHabilitability() >= param.mapGen_minHabitabilityForHumans)
                    {
                        loc.soc = soc;
                        loc.settlement = new Set_MinorHuman(loc);
                        settled.Add(loc);
                    }
                }
                foreach (Location loc in settled)
                {
                    loc.isForSocieties = true;
                    SettlementHuman sh = (SettlementHuman)loc.settlement;
                    sh.population = param.city_popMin;
                    Person ruler = new Person(soc);
                    soc.people.Add(ruler.index);
                    sh.ruler = ruler;
                    ruler.rulerOf = loc.index;
                    ruler.gold = param.society_mapGenStartingGold;
                    ruler.embedIntoSociety();
                }
                nHuman += settled.Count;
            }
            return wild;
        }

        /// <summary>
        /// Each wild province's capital holds an orc horde's first camp (half of them, unless the
        /// options forbid orcs, and only where orcs can live) or the ruins of a city, and one other
        /// empty location in it holds ancient ruins. Witch covens (mapGen_nWitches) go to empty land
        /// beside human settlements, then each wonder to an empty land location, a deep one city to
        /// an empty sea location unless forbidden, and a geomantic locus to one location in every
        /// province.
        /// </summary>
        public void placeWilds(List<Province> wild)
        {
            foreach (Province p in wild)
            {
                Location cap = locations[p.capital];
                if (!options.noOrcs && Eleven.random.Next(2) == 0 && cap.hex.getHabilitability() >= 0.05)
                {
                    cap.soc = new SG_Orc(this, cap);
                    cap.settlement = new Set_OrcCamp(cap);
                }
                else
                {
                    cap.settlement = new Set_CityRuins(cap);
                }
                List<Location> empty = new List<Location>();
                foreach (int i in p.locations)
                {
                    if (locations[i].settlement == null)
                    {
                        empty.Add(locations[i]);
                    }
                }
                if (empty.Count > 0)
                {
                    Location loc = empty[Eleven.random.Next(empty.Count)];
                    loc.settlement = new Set_AncientRuins(loc);
                }
            }

            List<Location> emptyLand = new List<Location>();
            List<Location> emptySea = new List<Location>();
            foreach (Location loc in locations)
            {
                if (loc.settlement == null && loc.soc == null)
                {
                    if (loc.isOcean)
                    {
                        emptySea.Add(loc);
                    }
                    else
                    {
                        emptyLand.Add(loc);
                    }
                }
            }
            shuffle(emptyLand);
            shuffle(emptySea);

            int nWitches = 0;
            foreach (Location loc in emptyLand)
            {
                if (nWitches >= param.mapGen_nWitches)
                {
                    break;
                }
                foreach (Location other in loc.getNeighbours())
                {
                    if (other.settlement is SettlementHuman)
                    {
                        Set_MinorOther coven = placeMinorOther(loc);
                        coven.subs.Add(new Sub_WitchCoven(coven));
                        nWitches++;
                        break;
                    }
                }
            }
            List<Location> stillEmpty = new List<Location>();
            foreach (Location loc in emptyLand)
            {
                if (loc.settlement == null)
                {
                    stillEmpty.Add(loc);
                }
            }
            if (stillEmpty.Count > 0)
            {
                Set_MinorOther wonder = placeMinorOther(stillEmpty[0]);
                wonder.subs.Add(new Sub_Wonder_DeathIsland(wonder));
            }
            if (stillEmpty.Count > 1)
            {
                Set_MinorOther wonder = placeMinorOther(stillEmpty[1]);
                wonder.subs.Add(new Sub_Wonder_Doorway(wonder));
            }
            if (stillEmpty.Count > 2)
            {
                Set_MinorOther wonder = placeMinorOther(stillEmpty[2]);
                wonder.subs.Add(new Sub_Wonder_PrimalFont(wonder));
            }

            if (!options.noDeepOnes && emptySea.Count > 0)
            {
                Location loc = emptySea[0];
                loc.soc = new SG_DeepOnes(this, loc);
                Set_DeepOneAbyssalCity city = new Set_DeepOneAbyssalCity(loc);
                city.population = 25;
                loc.settlement = city;
            }

            foreach (Province p in provinces)
            {
                Location loc = locations[p.locations[Eleven.random.Next(p.locations.Count)]];
                loc.properties.Add(new Pr_GeomanticLocus(loc));
            }
        }

        /// <summary>
        /// An empty non-human settlement at the location, ready for the point of interest that
        /// names it.
        /// </summary>
        public Set_MinorOther placeMinorOther(Location loc)
        {
            Set_MinorOther set = new Set_MinorOther(loc);
            set.subs.Clear();
            loc.settlement = set;
            return set;
        }

        public void shuffle<T>(List<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = Eleven.random.Next(i + 1);
                T t = list[i];
                list[i] = list[j];
                list[j] = t;
            }
        }

        /// <summary>
        /// Picks an empty, unowned land location beside a human nation (uniformly), failing that any
        /// empty land location, failing that the first location; raises the god's tomb on a mountain
        /// there with the supplicant beside it, and turns the view to it.
        /// </summary>
        public void placeTomb()
        {
            Location tomb = null;
            Location anyEmpty = null;
            int nBeside = 0;
            int nEmpty = 0;
            foreach (Location loc in locations)
            {
                if (loc.isOcean || loc.soc != null || loc.settlement != null)
                {
                    continue;
                }
                nEmpty++;
                if (Eleven.random.Next(nEmpty) == 0)
                {
                    anyEmpty = loc;
                }
                foreach (Location other in loc.getNeighbours())
                {
                    if (other.settlement is SettlementHuman && other.soc is Society)
                    {
                        nBeside++;
                        if (Eleven.random.Next(nBeside) == 0)
                        {
                            tomb = loc;
                        }
                        break;
                    }
                }
            }
            if (tomb == null)
            {
                tomb = anyEmpty;
            }
            if (tomb == null)
            {
                tomb = locations[0];
            }
            tomb.settlement = new Set_TombOfGods(tomb);
            tomb.hex.isMountain = true;
            assignTerrain(tomb.hex.x, tomb.hex.y);
            UAE_Supplicant supplicant = new UAE_Supplicant(tomb, soc_dark);
            tomb.units.Add(supplicant);
            units.Add(supplicant);
            GraphicalMap.panTo(tomb.hex.x, tomb.hex.y);
        }

        /// <summary>
        /// Straight-line distance between the locations' hexes, in grid steps.
        /// </summary>
        public double getDist(Location rory, Location location)
        {
            return Math.Sqrt(getSqrDist(rory.hex, location.hex));
        }

        /// <summary>
        /// The six hexes around (x, y) that lie on the map. Odd rows sit half a hex to the right of
        /// even ones.
        /// </summary>
        public List<int[]> getNeighbours(int x, int y)
        {
            List<int[]> reply = new List<int[]>();
            int shift = (y % 2 == 0) ? -1 : 0;
            int[][] candidates = new int[][]
            {
                new int[] { x - 1, y },
                new int[] { x + 1, y },
                new int[] { x + shift, y - 1 },
                new int[] { x + shift + 1, y - 1 },
                new int[] { x + shift, y + 1 },
                new int[] { x + shift + 1, y + 1 },
            };
            foreach (int[] c in candidates)
            {
                if (c[0] >= 0 && c[0] < grid.Length && c[1] >= 0 && c[1] < grid[0].Length)
                {
                    reply.Add(c);
                }
            }
            return reply;
        }

        public double getSqrDist(Hex hex, Hex hex2)
        {
            double dx = hex.x - hex2.x;
            double dy = hex.y - hex2.y;
            return dx * dx + dy * dy;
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
        /// <summary>
        /// Kept with this turn's messages, and popped up once burn-in is over while messages are
        /// displayed (not in automatic play) and the type is not suppressed, when it concerns the
        /// player (one of its two objects is the player's unit, or a watched person or location)
        /// or force is set. No surviving caller gives the last two flags a meaning of their own.
        /// </summary>
        public void addUnifiedMessage(object objA, object objB, string title, string msg, UnifiedMessage.messageType type, bool force = false, bool flag2 = false, bool flag3 = false)
        {
            if (!burnInComplete)
            {
                return;
            }
            UnifiedMessage um = new UnifiedMessage(objA, objB, title, msg, type);
            turnUnifiedMessages.Add(um);
            if (automatic || !world.displayMessages || suppressedMessageTypes.Contains(type))
            {
                return;
            }
            if (force || concernsPlayer(objA) || concernsPlayer(objB))
            {
                world.prefabStore.popMsgUnified(um, false);
            }
        }

        private bool concernsPlayer(object o)
        {
            Unit u = o as Unit;
            if (u != null)
            {
                return u.isCommandable() || (u.person != null && u.person.isWatched());
            }
            Person p = o as Person;
            if (p != null)
            {
                return p.isWatched() || (p.unit != null && p.unit.isCommandable());
            }
            Location l = o as Location;
            if (l != null)
            {
                return l.isWatched;
            }
            return false;
        }

        /// <summary>
        /// A line for this turn's events list; none are kept during burn-in.
        /// </summary>
        public void addMessage(string text, double priority = 0, bool positive = false, Hex hex = null)
        {
            if (!burnInComplete)
            {
                return;
            }
            turnMessages.Add(new MsgEvent(text, priority, positive, hex));
        }

        /// <summary>
        /// The world's history before play: steps turns counting up to turn 0, the
        /// player's first, with hints held back. Then burn-in is complete and the overmind starts
        /// the game.
        /// </summary>
        public void burnIn(int steps)
        {
            bool hintsDisabled = hintSystem.disabled;
            hintSystem.disabled = true;
            turn = -steps;
            while (turn < 0)
            {
                turnTick();
            }
            hintSystem.disabled = hintsDisabled;
            turnMessages.Clear();
            burnInComplete = true;
            overmind.startedComplete();
        }

        /// <summary>
        /// Ends a turn. The turn counter moves first, so what happens during the tick belongs to
        /// the new turn and last turn's messages make way. Then persons, groups, properties (all
        /// tick before any influence applies), settlements, battles, units (moves spent in the
        /// player's phase are cleared after each unit's tick), the managers, the overmind (which
        /// may end the game), the climate, panic, challenges and the playback record.
        /// </summary>
        public void turnTick()
        {
            turn++;
            turnMessages.Clear();
            turnUnifiedMessages.Clear();

            foreach (Person p in new List<Person>(persons))
            {
                if (!p.isDead)
                {
                    p.turnTick();
                }
            }

            foreach (SocialGroup sg in new List<SocialGroup>(socialGroups))
            {
                sg.turnTick();
            }

            // Properties may remove themselves or others, or move, while they tick.
            List<Property> ticking = new List<Property>();
            foreach (Location l in locations)
            {
                ticking.AddRange(l.properties);
            }
            foreach (Property p in ticking)
            {
                if (p.location.properties.Contains(p))
                {
                    p.turnTick();
                }
            }
            foreach (Location l in locations)
            {
                l.applyPropertyInfluences();
            }
            foreach (Location l in locations)
            {
                if (l.settlement != null)
                {
                    l.settlement.turnTick();
                }
            }

            cycleBattles();
            foreach (Unit u in new List<Unit>(units))
            {
                if (u.isDead)
                {
                    continue;
                }
                u.turnTick(this);
                u.movesTaken = 0;
            }

            tradeManager.turnTick();
            unitManager.turnTick();
            awarenessManager.turnTick();

            overmind.turnTick();
            // The tutorial's steps follow the player's, so they wait for burn-in to end; they come
            // after the overmind has recounted the agents, which the recruitment step reads.
            if (tutorial && burnInComplete)
            {
                tutorialManager.turnTick();
            }

            // A moving cloud must tick once, so the clouds are gathered first.
            List<Hex> cloudy = new List<Hex>();
            foreach (Hex[] row in grid)
            {
                foreach (Hex h in row)
                {
                    h.turnTick();
                    data_globalTempSum += h.getTemperature();
                    if (h.locationIndex != -1)
                    {
                        Location l = locations[h.locationIndex];
                        h.owner = l.soc;
                        h.purity = (float)(1 - l.getShadow());
                    }
                    if (h.cloud != null)
                    {
                        cloudy.Add(h);
                    }
                }
            }
            foreach (Hex h in cloudy)
            {
                h.cloud.turnTick(h);
            }

            worldPanic = overmind.computeWorldPanic(new List<ReasonMsg>());

            foreach (Location l in locations)
            {
                l.populateStandardChallenges();
            }

            if (burnInComplete)
            {
                statRecorder.turnTick();
            }
        }

        // Units, movement and distances
        public List<Unit> units;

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
            if (best == -1) return STEP_DIST_NONE;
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
            if (best == -1) return STEP_DIST_NONE;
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
            return findPathPreferring(location, target, null, unit, preferOwnGround);
        }

        /// <summary>
        /// The shortest path to the nearest location the target group holds.
        /// </summary>
        public Location[] getPathTo(Location location, SocialGroup target, Unit unit, bool preferOwnGround)
        {
            return findPathPreferring(location, null, target, unit, preferOwnGround);
        }

        private Location[] findPathPreferring(Location location, Location target, SocialGroup targetSoc, Unit unit, bool preferOwnGround)
        {
            Location[] path = null;
            if (preferOwnGround)
            {
                path = findPath(location, target, targetSoc, unit, unit.society);
            }
            if (path == null)
            {
                path = findPath(location, target, targetSoc, unit, null);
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
        public List<War> wars = new List<War>();
        /// <summary>
        /// Starts a war unless the two are already at war, in which case that war is returned.
        /// With callAllies, the defender's allies join the defence.
        /// </summary>
        public War declareWar(SocialGroup society, SocialGroup soc, bool callAllies)
        {
            DipRel rel = society.getRel(soc);
            if (rel.state == DipRel.dipState.war)
            {
                return rel.war;
            }
            War war = new War(this, society, soc);
            rel.state = DipRel.dipState.war;
            rel.war = war;
            wars.Add(war);
            World.log(society.getName() + " declares war on " + soc.getName());
            addUnifiedMessage(society, soc, "War", society.getName() + " declares war on " + soc.getName() + ". The war will last until turn " + war.turnOfEnd(), UnifiedMessage.messageType.WAR);
            if (callAllies)
            {
                foreach (DipRel allyRel in soc.getAllRelations())
                {
                    SocialGroup ally = allyRel.other(soc);
                    if (allyRel.state == DipRel.dipState.alliance && ally != society)
                    {
                        declareWar(ally, society, false);
                    }
                }
            }
            return war;
        }
        public void declarePeace(SocialGroup orcs, SocialGroup def)
        {
            DipRel rel = orcs.getRel(def);
            if (rel.war != null)
            {
                wars.Remove(rel.war);
            }
            rel.war = null;
            rel.state = rel.peaceState();
            addMessage("Peace between " + orcs.getName() + " and " + def.getName(), 0.5, true, orcs.getCapitalHex());
        }
    }
}
