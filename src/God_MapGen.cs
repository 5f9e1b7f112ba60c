/*
 * Runs a map editor in which the current mode turns each left click on a hex into one
 * semicolon-separated text command. leftClick builds the command from the mode, the clicked hex
 * and, in some modes, the top-right input field text. It then appends the command to buffer and
 * runs it through the static executeCommand. loadMap replays a list of such lines against the map
 * with graphics updates deferred, then makes that list the new buffer. onStart adds a map_size
 * line. At the end of each call that completes, executeCommand recomputes food and population for
 * every human settlement and refreshes the UI.
 */
using Assets.Code;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Assets.Code.SettlementHuman;

namespace Assets.Code
{
    public class God_MapGen : God
    {
        /// <summary>
        /// First location chosen while linking: set by a MODE_LINK_A click on a location and read
        /// by the following MODE_LINK_B click to build the link command. executeCommand is static
        /// and uses its own local of the same name, not this field.
        /// </summary>
        public Location locA;
        /// <summary>
        /// Mode ids are also positions in getModeName's first name table, so a new mode needs a
        /// name at the matching index there. MODE_NONE (0) is the only value for which
        /// interceptLeftClick returns false.
        /// </summary>
        public static int MODE_NONE = 0;
        public static int MODE_TOGGLE_LAND = 1;
        public static int MODE_ADD_LOCATION = 2;
        /// <summary>
        /// MODE_LINK_B is the negative of this value; getModeName sends negative modes to its
        /// second table, where index 3 reads "Select second target".
        /// </summary>
        public static int MODE_LINK_A = 3;
        //Location A is stored locally in this class
        public static int MODE_LINK_B = -3;
        //Location A is stored locally in this class
        public static int MODE_RENAME_LOC = 4;
        public static int MODE_TOGGLE_MOUNTAINS = 5;
        public static int MODE_TOGGLE_FOREST = 6;
        public static int MODE_TOGGLE_HILLS = 7;
        public static int MODE_ADD_HUMAN_MINOR_SETTTLEMENT = 8;
        public static int MODE_ADD_POI_FARMS = 9;
        public static int MODE_ADD_POI_FORT = 10;
        public static int MODE_ADD_POI_HOLY = 11;
        public static int MODE_ADD_HUMAN_CITY = 12;
        public static int MODE_SET_SOCIETY = 13;
        public static int MODE_SET_SETTLEMENT_NAME = 14;
        public static int MODE_SET_SHADOW = 15;
        public static int MODE_ADD_HUMAN_RULER = 16;
        public static int MODE_SET_RULER_SHADOW = 17;
        public static int MODE_ADD_POI_SEWER = 18;
        public static int MODE_INFILTRATE_LOWEST_POI = 19;
        public static int MODE_PLACE_HUMAN_ARMY = 20;
        public static int MODE_WARM_LARGE = 21;
        public static int MODE_DAMP_LARGE = 22;
        /// <summary>
        /// Current editing mode, read by leftClick, getModeText and interceptLeftClick; leftClick
        /// itself switches it between MODE_LINK_A and MODE_LINK_B during the two-click link.
        /// </summary>
        public int mode = MODE_NONE;
        /// <summary>
        /// Ordered command script. onStart adds the map_size line, leftClick appends each nonempty
        /// command it builds, and loadMap replaces the whole contents with the loaded lines. Order
        /// matters on replay because later commands address locations by their position in
        /// map.locations, which depends on how many add_location lines came first.
        /// </summary>
        public List<String> buffer = new List<String>();
        public God_MapGen()
        {

        }

        /// <summary>
        /// Registers the save and load powers, then one P_M_SetMode_0 for each listed mode id, then
        /// 21 more for ids 0 to 20. A zero level requirement is added only for each power made in
        /// the loop.
        /// </summary>
        public override void setup(Map map)
        {
            base.setup(map);
            powers.Add(new P_M_SaveMap(map, this, 0));
            powers.Add(new P_M_LoadMap(map, this, 0));
            powers.Add(new P_M_SetMode_0(map, this, MODE_TOGGLE_LAND));
            powers.Add(new P_M_SetMode_0(map, this, MODE_TOGGLE_MOUNTAINS));
            powers.Add(new P_M_SetMode_0(map, this, MODE_TOGGLE_FOREST));
            powers.Add(new P_M_SetMode_0(map, this, MODE_TOGGLE_HILLS));
            powers.Add(new P_M_SetMode_0(map, this, MODE_ADD_LOCATION));
            powers.Add(new P_M_SetMode_0(map, this, MODE_LINK_A));
            powers.Add(new P_M_SetMode_0(map, this, MODE_RENAME_LOC));
            powers.Add(new P_M_SetMode_0(map, this, MODE_ADD_HUMAN_CITY));
            powers.Add(new P_M_SetMode_0(map, this, MODE_ADD_HUMAN_MINOR_SETTTLEMENT));
            powers.Add(new P_M_SetMode_0(map, this, MODE_ADD_POI_FARMS));
            powers.Add(new P_M_SetMode_0(map, this, MODE_ADD_POI_FORT));
            powers.Add(new P_M_SetMode_0(map, this, MODE_ADD_POI_HOLY));
            powers.Add(new P_M_SetMode_0(map, this, MODE_ADD_POI_SEWER));
            powers.Add(new P_M_SetMode_0(map, this, MODE_SET_SOCIETY));
            powers.Add(new P_M_SetMode_0(map, this, MODE_SET_SETTLEMENT_NAME));
            powers.Add(new P_M_SetMode_0(map, this, MODE_SET_RULER_SHADOW));
            powers.Add(new P_M_SetMode_0(map, this, MODE_SET_SHADOW));
            powers.Add(new P_M_SetMode_0(map, this, MODE_INFILTRATE_LOWEST_POI));
            powers.Add(new P_M_SetMode_0(map, this, MODE_PLACE_HUMAN_ARMY));
            powers.Add(new P_M_SetMode_0(map, this, MODE_PLACE_HUMAN_ARMY));
            powers.Add(new P_M_SetMode_0(map, this, MODE_WARM_LARGE));
            powers.Add(new P_M_SetMode_0(map, this, MODE_DAMP_LARGE));

            // Ids 0 to 20 run from MODE_NONE through MODE_PLACE_HUMAN_ARMY and leave out the two
            // climate modes, 21 and 22.
            for (int i = 0; i < 21; i++)
            {
                powers.Add(new P_M_SetMode_0(map, this, i));
                powerLevelReqs.Add(0);
            }

        }

        public override string getDescFlavour()
        {
            return "She who will feast is a god-wyrm,  a terrible creature from the black of the void between stars, who has lain dormant for millions of years, until the starts are ripe for her hatching. \n\nA time will come when she will devour the world, and journey forth to lay her brood, dooming other worlds to be consumed by her offspring.";
        }

        /// <summary>
        /// Replays each line in order with updateGraphics false, so link commands skip their
        /// per-link purge; the graphical map is purged, reloaded and rechecked once at the end
        /// instead. The buffer is cleared and refilled only after the replay, so it ends up equal
        /// to the loaded lines rather than holding both. A map_size line matches no branch in
        /// executeCommand, so replaying it only triggers the settlement food pass.
        /// </summary>
        internal void loadMap(List<string> lines)
        {
            foreach (string s in lines)
            {
                executeCommand(map, s, false);
            }
            this.buffer.Clear();
            this.buffer.AddRange(lines);
            GraphicalMap.purge();
            GraphicalMap.checkLoaded();
            GraphicalMap.checkData();
        }

        public override string getDescMechanics()
        {
            return "This Elder God provides by a broad range of powers which will support many different gameplay styles. She is a good starting point, as her powers allow exploration of all types of strategy, by disabling heroes and providing additional temporary agents to support your plans.\n\nWhen her last seal breaks, and She Who Will Feast emerges into the world she will exist on the world map as a controllable military unit. If she dies you will lose, but she will rapidly grow into a powerful military asset by herself. Her birth will destroy nearby settlements and devastate the local terrain.";
        }

        public override string getName()
        {
            return "Map Gen";
        }

        public override string getDetailedMechanics()
        {
            string str = "She Who Will Feast is designed to be simpler than others, ideal for either new players or for games focusing on the agents themselves, as opposed to a God's unique mechanics";
            str += "\n\n" + "<b>" + "Powers" + "</b>";
            str += "\nThe powers of She Who Will Feast focus on the spread of shadow, which could be considered the baseline strategy for the game. She allows infiltration of locations, to allow your agents faster access to cities and witches' covens, to allow faster and easier spread of shadow, and then unlocks powers which operate in these shadow regions, to harm the heroes who venture within";
            str += "\n\n" + "<b>" + "Awakening" + "</b>";
            str += "\nWhen She Who Will Feast awakenes she emerges from her birth-tomb as a vast god-worm, a serpent the size of a village, and continues to grow as the turns pass. While in this state she will fight as an army, and is able to devour entire cities. If humanity's armies can kill her they will win, so she must be careful to avoid their strongest bastions, but minor kingdoms, or those already weakened by plague, war or famine will easily fall to her assault.";
            str += "\n\n" + "<b>" + "Basic Strategy" + "</b>";
            str += "\nA core strategy of this god is to take control of certain centrally-placed cities by infiltrating them, then enshadowing them. After this, spreading shadow via Wells of Shadow lets you spread across entire continents. The most powerful of these nations can be turned into a Dark Empire by The Monarch agent, who can then command her forces to invade the other shadowed nations, to form a powerful fighting force.";
            return str;
        }
        public override int[] getSealLevels()
        {
            return new int[] { 12, 24, 44, 72, 108, 152, 204, 264, 332 };
        }

        public override int[] getAgentCaps()
        {
            // Has ten entries, one more than getSealLevels has thresholds.
            return new int[] { 2, 2, 3, 3, 4, 4, 4, 5, 5, 6 };
        }

        public override Sprite getSupplicant()
        {
            return map.world.textureStore.agent_supplicantSnake;
        }

        public override bool selectable()
        {
            return true;
        }

        public override int getMaxTurns()
        {
            return 500;
        }

        public override Sprite getGodPortrait(World world)
        {
            return world.textureStore.god_snake_portrait;
        }

        public override Sprite getGodBackground(World world)
        {
            return world.textureStore.god_snake;
        }

        /// <summary>
        /// Returns every registered power with no seal filter.
        /// </summary>
        public override List<Power> getPowers()
        {
            return powers;
        }

        public override double getWorldPanicOnAwake()
        {
            return 0.75;
        }

        /// <summary>
        /// Empty override that does not call base.awaken.
        /// </summary>
        public override void awaken()
        {
        }

        public override bool usesConventionalSeals()
        {
            return false;
        }

        /// <summary>
        /// Adds the map's width and height as a map_size line to the script.
        /// </summary>
        public override void onStart(Map map)
        {
            buffer.Add("map_size;" + map.sx + ";" + map.sy);
        }

        /// <summary>
        /// tokens[0] picks the action; the remaining tokens are hex coordinates, an index into
        /// map.locations, or a text or decimal argument. Each branch is tested separately, but the
        /// names differ, so at most one matches and an unknown name matches none. A text argument
        /// is cut at its first semicolon by the split. A non-numeric token makes int.Parse throw,
        /// and an out-of-range coordinate or index throws on the array or list access before the
        /// food pass runs.
        /// </summary>
        public static void executeCommand(Map map, string command, bool updateGraphics = true)
        {
            string[] tokens = command.Split(';');
            if (tokens[0] == "make_land")
            {
                // assignTerrain runs after the landmass flag changes, so the hex's terrain is
                // derived from its new land or sea state.
                int x = int.Parse(tokens[1]);
                int y = int.Parse(tokens[2]);
                map.landmass[x][y] = true;
                map.assignTerrain(x, y);
            }
            if (tokens[0] == "make_sea")
            {
                int x = int.Parse(tokens[1]);
                int y = int.Parse(tokens[2]);
                map.landmass[x][y] = false;
                map.assignTerrain(x, y);
            }
            // Creates a location on hex (x, y), named from the landmass id of that hex, and
            // appends it to map.locations; later commands reach it by that list position. The hex
            // is pointed at the new location and territory is reassigned to take it into account.
            // On a hex that already has a location, the hex reference is overwritten and the
            // earlier location stays in the list.
            if (tokens[0] == "add_location")
            {
                int x = int.Parse(tokens[1]);
                int y = int.Parse(tokens[2]);
                Location loc1 = new Location(map, map.grid[x][y], false);
                loc1.name = TextStore.getLocName(map, map.landmassID[x][y]);
                loc1.shortName = loc1.name;
                map.locations.Add(loc1);
                map.grid[x][y].location = loc1;

                map.assignTerritory();
            }
            // Adds a Link in each direction so each location lists the other. Graphics are rebuilt
            // only when updateGraphics is true; loadMap passes false and rebuilds once at the end.
            // recomputeStepDistMap runs on every call. No duplicate check happens here: leftClick
            // emits this command only when the target's getNeighbours does not already contain
            // locA.
            if (tokens[0] == "link_locations")
            {
                int a = int.Parse(tokens[1]);
                int b = int.Parse(tokens[2]);
                Location locA = map.locations[a];
                Location locB = map.locations[b];
                Link link1 = new Link(map, locA, locB);
                locA.links.Add(link1);
                Link link2 = new Link(map, locB, locA);
                locB.links.Add(link2);
                if (updateGraphics)
                {
                    GraphicalMap.purge();
                    GraphicalMap.checkLoaded();
                }

                map.recomputeStepDistMap();
            }
            // Sets both name and shortName to the same text; an empty input field gives empty
            // names.
            if (tokens[0] == "name_location")
            {
                int a = int.Parse(tokens[1]);
                Location locA = map.locations[a];
                locA.name = tokens[2];
                locA.shortName = tokens[2];
            }
            // These three commands flip a flag, so the same toggle replayed twice restores the
            // hex. Unlike make_land and make_sea, they do not call assignTerrain.
            if (tokens[0] == "toggle_mountain")
            {
                int x = int.Parse(tokens[1]);
                int y = int.Parse(tokens[2]);
                map.grid[x][y].isMountain = !map.grid[x][y].isMountain;
            }
            if (tokens[0] == "toggle_forest")
            {
                int x = int.Parse(tokens[1]);
                int y = int.Parse(tokens[2]);
                map.grid[x][y].isForest = !map.grid[x][y].isForest;
            }
            if (tokens[0] == "toggle_hills")
            {
                int x = int.Parse(tokens[1]);
                int y = int.Parse(tokens[2]);
                map.grid[x][y].isHills = !map.grid[x][y].isHills;
            }
            // Marks the location minor and installs a Set_MinorHuman with its subs emptied. Any
            // earlier settlement and its points of interest are replaced, and points of interest
            // must come from later add_poi commands.
            if (tokens[0] == "add_minor_human_location")
            {
                int x = int.Parse(tokens[1]);
                Location l = map.locations[x];
                l.isMajor = false;
                Set_MinorHuman ls = new Set_MinorHuman(l);
                ls.subs.Clear();
                l.settlement = ls;//Replaces the default settlement with an empty one
            }
            // The add_poi commands act only when the location holds a SettlementHuman and
            // otherwise do nothing. Each call appends another sub, so repeating a command stacks
            // duplicates.
            if (tokens[0] == "add_poi_farming")
            {
                int x = int.Parse(tokens[1]);
                Location l = map.locations[x];
                SettlementHuman sh = l.settlement as SettlementHuman;
                if (sh != null)
                {
                    sh.subs.Add(new Sub_Farms(sh));
                }
            }
            if (tokens[0] == "add_poi_fort")
            {
                int x = int.Parse(tokens[1]);
                Location l = map.locations[x];
                SettlementHuman sh = l.settlement as SettlementHuman;
                if (sh != null)
                {
                    sh.subs.Add(new Sub_Fort(sh));
                }
            }
            if (tokens[0] == "add_poi_holy")
            {
                int x = int.Parse(tokens[1]);
                Location l = map.locations[x];
                SettlementHuman sh = l.settlement as SettlementHuman;
                if (sh != null)
                {
                    sh.subs.Add(new Sub_Cathedral(sh));
                }
            }
            if (tokens[0] == "add_poi_sewer")
            {
                int x = int.Parse(tokens[1]);
                Location l = map.locations[x];
                SettlementHuman sh = l.settlement as SettlementHuman;
                if (sh != null)
                {
                    sh.subs.Add(new Sub_Sewers(sh));
                }
            }
            // Mirrors add_minor_human_location but marks the location major and leaves a Set_City
            // whose only sub is a new Sub_City.
            if (tokens[0] == "add_human_city")
            {
                int x = int.Parse(tokens[1]);
                Location l = map.locations[x];
                l.isMajor = true;
                Set_City ls = new Set_City(l);
                ls.subs.Clear();
                l.settlement = ls;//Replaces the default settlement with an empty one
                ls.subs.Add(new Sub_City(ls));//Added city infra
            }
            // An empty name clears the location's society. Otherwise every social group with that
            // name is assigned in turn, so with duplicate names the last one wins. A person at the
            // location is also given the group, cast to Society, which throws if the group is some
            // other SocialGroup. With no match, a new Society built from this location takes the
            // name; in that branch the person's society is not changed.
            if (tokens[0] == "set_society")
            {
                int x = int.Parse(tokens[1]);
                Location l = map.locations[x];
                if (tokens[2] == "")
                {
                    l.soc = null;
                }
                else
                {
                    bool exists = false;
                    foreach (SocialGroup soc in map.socialGroups)
                    {
                        if (soc.name == tokens[2])
                        {
                            l.soc = soc;
                            if (l.person() != null)
                            {
                                l.person().society = (Society)soc;
                            }
                            exists = true;
                        }
                    }
                    if (!exists)
                    {
                        Society soc = new Society(map, l);
                        soc.name = tokens[2];
                        l.soc = soc;
                    }
                }
            }
            // Ignored when the location has no settlement.
            if (tokens[0] == "set_settlement_name")
            {
                int x = int.Parse(tokens[1]);
                Location l = map.locations[x];
                if (l.settlement != null)
                {
                    l.settlement.name = tokens[2];
                }
            }
            // The value is parsed with the invariant culture, matching how leftClick writes it, so
            // "0.5" reads the same under any system locale.
            if (tokens[0] == "set_settlement_shadow")
            {
                int x = int.Parse(tokens[1]);
                Location l = map.locations[x];
                if (l.settlement != null)
                {
                    l.settlement.shadow = double.Parse(tokens[2], System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            // Needs both a SettlementHuman and a Society at the location, or nothing happens. Any
            // ruler already on the settlement is replaced. The new person is tied to the location
            // through rulerOf and listed by index in the society's people.
            if (tokens[0] == "add_ruler")
            {
                int x = int.Parse(tokens[1]);
                Location l = map.locations[x];
                SettlementHuman sh = l.settlement as SettlementHuman;
                if (sh != null)
                {
                    Society soc = l.soc as Society;
                    if (soc != null)
                    {
                        sh.ruler = new Person(soc);
                        sh.ruler.rulerOf = l.index;
                        soc.people.Add(sh.ruler.index);
                    }
                }
            }
            // Applies to whatever l.person() returns and does nothing when that is null.
            if (tokens[0] == "set_ruler_shadow")
            {
                int x = int.Parse(tokens[1]);
                Location l = map.locations[x];
                if (l.person() != null)
                {
                    l.person().shadow = double.Parse(tokens[2], System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            // Marks the last entry in subs, the most recently added one, as infiltrated; with no
            // settlement or no subs nothing happens.
            if (tokens[0] == "infiltrate_lowest_poi")
            {
                int x = int.Parse(tokens[1]);
                Location l = map.locations[x];
                if (l.settlement != null)
                {
                    if (l.settlement.subs.Count > 0)
                    {
                        l.settlement.subs[l.settlement.subs.Count - 1].infiltrated = true;
                    }
                }
            }
            // hp is set to recomputeMaxHP's result so the army starts at full health; it is then
            // registered in both the map's unit list and its location's.
            if (tokens[0] == "place_human_army")
            {
                int x = int.Parse(tokens[1]);
                Location l = map.locations[x];
                SettlementHuman sh = l.settlement as SettlementHuman;
                if (sh != null)
                {
                    Society soc = l.soc as Society;
                    if (soc != null)
                    {
                        UM_HumanArmy army = new UM_HumanArmy(l, soc);
                        army.hp = army.recomputeMaxHP();
                        map.units.Add(army);
                        army.location.units.Add(army);
                    }
                }
            }
            // Raises temperature on hexes closer than 4 to (mx, my) by 0.08 / (1 + d), where d is
            // the straight-line distance. The centre gains 0.08, distance 1 gains 0.04, distance 3
            // gains 0.02, and (mx+2, my+3) at d ≈ 3.61 gains about 0.017. Results are capped at 1.
            // Every grid hex is visited, and assignTerrainFromClimate then re-derives terrain from
            // the climate maps.
            if (tokens[0] == "warm_large")
            {
                int mx = int.Parse(tokens[1]);
                int my = int.Parse(tokens[2]);
                // The width comes from grid.Length and every column's height from grid[0].Length.
                for (int x = 0; x < map.grid.Length; x++)
                {
                    for (int y = 0; y < map.grid[0].Length; y++)
                    {
                        int dx = x - mx;
                        dx *= dx;
                        int dy = y - my;
                        dy *= dy;
                        float d = (float)System.Math.Sqrt(dx + dy);
                        if (d < 4)
                        {
                            d = 1 / (1 + d);
                            d *= 0.08f;

                            map.tempMap[x][y] += d;
                            if (map.tempMap[x][y] > 1)
                            {
                                map.tempMap[x][y] = 1;
                            }
                        }
                    }
                }
                map.assignTerrainFromClimate();
            }
            // Same disc, falloff and cap of 1 as warm_large, applied to humidityMap instead of
            // tempMap.
            if (tokens[0] == "damp_large")
            {
                int mx = int.Parse(tokens[1]);
                int my = int.Parse(tokens[2]);
                for (int x = 0; x < map.grid.Length; x++)
                {
                    for (int y = 0; y < map.grid[0].Length; y++)
                    {
                        int dx = x - mx;
                        dx *= dx;
                        int dy = y - my;
                        dy *= dy;
                        float d = (float)System.Math.Sqrt(dx + dy);
                        if (d < 4)
                        {
                            d = 1 / (1 + d);
                            d *= 0.08f;

                            map.humidityMap[x][y] += d;
                            if (map.humidityMap[x][y] > 1)
                            {
                                map.humidityMap[x][y] = 1;
                            }
                        }
                    }
                }
                map.assignTerrainFromClimate();
            }
            // The first pass sets every human settlement's foodLastTurn to its own generated food
            // before any settlement runs recomputeFoodImported in the second pass. The second pass
            // adds the imports and caps population at the smaller of max population and food. For
            // example, a max of 40 with 25 food gives a population of 25.
            foreach (Location l in map.locations)
            {
                SettlementHuman sh = l.settlement as SettlementHuman;
                if (sh != null)
                {
                    sh.foodLastTurn = sh.getFoodGenerated();
                }
            }
            foreach (Location l in map.locations)
            {
                SettlementHuman sh = l.settlement as SettlementHuman;
                if (sh != null)
                {
                    sh.recomputeFoodImported();
                    sh.foodLastTurn = sh.getFoodGenerated() + sh.foodImported;
                    sh.population = System.Math.Min(((SettlementHuman)l.settlement).getMaxPopulation(), sh.foodLastTurn);
                }

            }
            // Runs after every command, so edits show up in the UI right away.
            map.world.ui.checkData();
        }

        public override string getAwakenMessage()
        {
            return "";
        }

        /// <summary>
        /// Builds at most one command for the current mode; an empty string means nothing is
        /// buffered or run. Location-based modes do nothing on a hex without a location. Text modes
        /// read the top-right input field at the moment of the click. Linking takes two clicks: the
        /// first stores locA and switches to MODE_LINK_B, and the second builds the link and
        /// switches back.
        /// </summary>
        public void leftClick(Hex hex)
        {
            int x = hex.x;
            int y = hex.y;
            string command = "";
            // Records the resulting state as an explicit make_sea or make_land rather than a
            // toggle, so replaying the line always sets the same value.
            if (mode == MODE_TOGGLE_LAND)
            {
                if (map.landmass[x][y])
                {
                    command = "make_sea;" + hex.x + ";" + hex.y;
                }
                else
                {
                    command = "make_land;" + hex.x + ";" + hex.y;
                }
            }
            else if (mode == MODE_ADD_LOCATION)
            {
                command = "add_location;" + hex.x + ";" + hex.y;
            }
            else if (mode == MODE_LINK_A)
            {
                if (hex.location != null)
                {
                    locA = hex.location;
                    mode = MODE_LINK_B;
                    World.log("Location A set to " + locA.getName(true) + " index " + locA.index);
                }
            }
            else if (mode == MODE_LINK_B)
            {
                // Clicking locA itself or one of its existing neighbours leaves the mode at
                // MODE_LINK_B, so another second location can still be picked.
                if (hex.location != null)
                {
                    if (hex.location != locA)
                    {
                        if (!hex.location.getNeighbours().Contains(locA))
                        {
                            command = "link_locations;" + locA.index + ";" + hex.location.index;
                            mode = MODE_LINK_A;
                        }
                    }
                }
            }
            else if (mode == MODE_RENAME_LOC)
            {
                if (hex.location != null)
                {
                    command = "name_location;" + hex.location.index + ";" + map.world.ui.uiTopRight.mapGenInputField.text;
                }
            }
            else if (mode == MODE_TOGGLE_MOUNTAINS)
            {
                command = "toggle_mountain;" + x + ";" + y;
            }
            else if (mode == MODE_TOGGLE_FOREST)
            {
                command = "toggle_forest;" + x + ";" + y;
            }
            else if (mode == MODE_TOGGLE_HILLS)
            {
                command = "toggle_hills;" + x + ";" + y;
            }
            else if (mode == MODE_ADD_HUMAN_MINOR_SETTTLEMENT)
            {
                if (hex.location != null)
                {
                    command = "add_minor_human_location;" + hex.location.index;
                }
            }
            else if (mode == MODE_ADD_POI_FARMS)
            {
                if (hex.location != null)
                {
                    command = "add_poi_farming;" + hex.location.index;
                }
            }
            else if (mode == MODE_ADD_POI_FORT)
            {
                if (hex.location != null)
                {
                    command = "add_poi_fort;" + hex.location.index;
                }
            }
            else if (mode == MODE_ADD_POI_HOLY)
            {
                if (hex.location != null)
                {
                    command = "add_poi_holy;" + hex.location.index;
                }
            }
            else if (mode == MODE_ADD_HUMAN_CITY)
            {
                if (hex.location != null)
                {
                    command = "add_human_city;" + hex.location.index;
                }
            }
            else if (mode == MODE_SET_SOCIETY)
            {
                if (hex.location != null)
                {
                    command = "set_society;" + hex.location.index + ";" + map.world.ui.uiTopRight.mapGenInputField.text;
                }
            }
            else if (mode == MODE_SET_SETTLEMENT_NAME)
            {
                if (hex.location != null)
                {
                    command = "set_settlement_name;" + hex.location.index + ";" + map.world.ui.uiTopRight.mapGenInputField.text;
                }
            }
            else if (mode == MODE_SET_SHADOW)
            {
                // The input is a whole percentage: 50 becomes 0.5 and is written with the
                // invariant culture so executeCommand parses it back the same way. Text that is
                // not an integer, such as "0.5", fails int.Parse, shows a message and produces no
                // command.
                if (hex.location != null)
                {
                    try
                    {
                        int val = int.Parse(map.world.ui.uiTopRight.mapGenInputField.text);
                        double shad = val / 100.0;
                        command = "set_settlement_shadow;" + hex.location.index + ";" + shad.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch (Exception ex)
                    {
                        map.world.prefabStore.popMsg("Put numeric value in the top input field", false);
                    }
                }
            }
            else if (mode == MODE_ADD_HUMAN_RULER)
            {
                if (hex.location != null)
                {
                    // Repeats the check in executeCommand so the user sees a message instead of a
                    // silent no-op, and no command is buffered.
                    if (hex.location.settlement as SettlementHuman != null && hex.location.soc as Society != null)
                    {
                        command = "add_ruler;" + hex.location.index;
                    }
                    else
                    {
                        map.world.prefabStore.popMsg("Must target human settlement in a society", false);
                    }
                }
            }
            else if (mode == MODE_SET_RULER_SHADOW)
            {
                if (hex.location != null)
                {
                    try
                    {
                        int val = int.Parse(map.world.ui.uiTopRight.mapGenInputField.text);
                        double shad = val / 100.0;
                        command = "set_ruler_shadow;" + hex.location.index + ";" + shad.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch (Exception ex)
                    {
                        map.world.prefabStore.popMsg("Put numeric value in the top input field", false);
                    }
                }
            }
            else if (mode == MODE_ADD_POI_SEWER)
            {
                if (hex.location != null)
                {
                    command = "add_poi_sewer;" + hex.location.index;
                }
            }
            else if (mode == MODE_INFILTRATE_LOWEST_POI)
            {
                if (hex.location != null)
                {
                    command = "infiltrate_lowest_poi;" + hex.location.index;
                }
            }
            else if (mode == MODE_PLACE_HUMAN_ARMY)
            {
                if (hex.location != null)
                {
                    command = "place_human_army;" + hex.location.index;
                }
            }
            else if (mode == MODE_WARM_LARGE)
            {
                command = "warm_large;" + x + ";" + y;
            }
            else if (mode == MODE_DAMP_LARGE)
            {
                command = "damp_large;" + x + ";" + y;
            }

            // The command is added to the buffer before it runs, so it is recorded even if
            // executeCommand throws.
            if (command != "")
            {
                buffer.Add(command);
                executeCommand(map, command);
            }
        }

        public string getModeText()
        {
            return "Mode: " + getModeName(mode);
        }

        /// <summary>
        /// Non-negative modes index the first table; negative ones index the second by magnitude,
        /// and MODE_LINK_B (-3) is the only negative constant. A value with no entry in the chosen
        /// table, such as 23, throws.
        /// </summary>
        public string getModeName(int mode)
        {
            string[] mode1 = new string[] { "None", "Toggle Land", "Add Location", "Link location", "Name location", "Toggle Mountain", "Toggle Forest", "Toggle Hills", "Add Human Minor Settlement", "Add POI farms", "Add POI fort", "Add POI holy", "Add Human City", "Set Society", "Set City Name", "Set Shadow", "Add ruler", "Set ruler shadow", "Add POI sewer", "Infiltrate lowest PoI", "Place Human Army", "Terrain Warm Large", "Terrain Damp Large" };
            string[] mode2 = new string[] { "", "", "", "Select second target", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
            if (mode > -1)
            {
                return mode1[mode];
            }

            return mode2[-mode];
        }

        /// <summary>
        /// Returns false only in MODE_NONE; every editing mode, including MODE_LINK_B, gives true.
        /// </summary>
        public bool interceptLeftClick()
        {
            return mode != MODE_NONE;
        }
    }
}
