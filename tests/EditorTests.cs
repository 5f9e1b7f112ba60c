/*
 * Drives the map editor and the Dark Empire scenario through the UI paths a player uses: main-menu
 * buttons, the Powers list, hex clicks and popups, with Runtime.frame after each step so the world
 * processes the input. The constructor starts a World before each test, and newGame picks a god
 * from the main menu and starts play. The editor test builds a small map mode by mode, snapshots
 * it with describe, saves it, reloads it in a fresh session and compares snapshots. The scenario
 * test checks the starting setup, recruits the monarch, completes the Dark Empire ritual and ends
 * five turns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.Code;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The map editor (Map Gen) and the Dark Empire scenario its commands build.</summary>
    public class EditorTests : GameTest
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts its own World through
        /// GameTest.start and keeps it in the inherited world field.
        /// </summary>
        public EditorTests()
        {
            start();
        }

        /// <summary>
        /// The clicks a player makes from the main menu: the god, Start, Start Game.
        /// </summary>
        private Map newGame(string god)
        {
            // The menu is reset first so godEntry can find the god's row in the main menu's list;
            // a label with no row gives null, and the next call then throws.
            world.ui.setToMainMenu();
            godEntry(god).onClick.Invoke();
            world.ui.uiMainMenu.bStart.onClick.Invoke();
            // Unlike GameTest.newGame, no seed is typed, so the options screen keeps whatever seed
            // it already holds.
            world.ui.GetComponentInChildren<UIGameOptions>().bStartGame.onClick.Invoke();
            // One frame after Start Game is needed before world.map holds the new map.
            Runtime.frame();
            return world.map;
        }

        /// <summary>
        /// The Powers button, then the row of the named power (of two alike, the last); the editor's
        /// powers are cast at once.
        /// </summary>
        private void cast(string power)
        {
            world.ui.uiLeftPrimary.powerButton.onClick.Invoke();
            // Rows are read from the blocker, the popup the Powers button opened.
            UIE_GodPower[] rows = world.ui.blocker.GetComponentsInChildren<UIE_GodPower>();
            Array.FindLast(rows, r => r.title.text == power).button.onClick.Invoke();
            Runtime.frame();
        }

        /// <summary>A left click on the map's hex at x, y.</summary>
        private void click(int x, int y)
        {
            click(world.map.grid[x][y], 0);
        }

        /// <summary>
        /// What the editor's commands set: the land, its terrain, the locations with their links,
        /// settlements, nations and rulers, and the units.
        /// </summary>
        private static string describe(Map map)
        {
            string s = "";
            // A land hex prints its terrain, then f, h and m for forest, hills and mountain, then
            // a comma; water prints a dot, so a forested hill reads as its terrain followed by fh
            // and a comma.
            foreach (Hex[] row in map.grid)
            {
                foreach (Hex h in row)
                {
                    s += map.landmass[h.x][h.y] ? h.terrain + (h.isForest ? "f" : "") + (h.isHills ? "h" : "") + (h.isMountain ? "m" : "") + "," : ".";
                }
            }
            foreach (Location l in map.locations)
            {
                // One line per location: coordinates, name, link count, and society name or blank;
                // settlements add their type name, shadow, sub count, and ruler name and shadow.
                s += "\n" + l.hex.x + " " + l.hex.y + " " + l.getName() + " " + l.links.Count + " " + (l.soc == null ? "" : l.soc.name);
                if (l.settlement != null)
                {
                    s += " " + l.settlement.GetType().Name + " " + l.settlement.shadow + " " + l.settlement.subs.Count + " " + (l.person() == null ? "" : l.person().getName() + " " + l.person().shadow);
                }
            }
            // Units add name, location index and hit points, so string equality after a reload
            // catches a change in any of these.
            foreach (Unit u in map.units)
            {
                s += "\n" + u.getName() + " " + u.location.index + " " + u.hp;
            }
            return s;
        }

        [Fact]
        public void editor_startsBlank_itsClicksEditTheMap_andASavedMapReplaysInANewSession()
        {
            Map map = newGame("Map Gen");
            // A blank start has no locations and no land hex at all.
            Assert.Empty(map.locations);
            Assert.DoesNotContain(map.landmass, column => column.Contains(true));

            cast("Mode: Toggle Land");
            // Land is toggled on along five hexes at y 10, x 10 to 14, the strip the rest of the
            // build uses.
            for (int x = 10; x < 15; x++)
            {
                click(x, 10);
            }
            cast("Mode: Terrain Warm Large");
            // The same hex is clicked six times; describe records whatever terrain the repeated
            // clicks leave, and the reload must reproduce it.
            for (int i = 0; i < 6; i++)
            {
                click(12, 10);
            }
            cast("Mode: Toggle Forest");
            click(13, 10);
            cast("Mode: Add Location");
            // The two ends of the strip become locations[0] and locations[1] in click order, which
            // the asserts below rely on.
            click(10, 10);
            click(14, 10);
            cast("Mode: Link location");
            click(10, 10);
            click(14, 10);
            cast("Mode: Add Human City");
            click(10, 10);
            cast("Mode: Add Human Minor Settlement");
            click(14, 10);
            cast("Mode: Set Society");
            // The mode takes its value from the top-right input field, so the text is set before
            // the clicks.
            world.ui.uiTopRight.mapGenInputField.text = "Kingdom of Tests";
            click(10, 10);
            click(14, 10);
            cast("Mode: Add ruler");
            click(10, 10);
            cast("Mode: Set ruler shadow");
            // A value of 40 in the field becomes a ruler shadow of 0.4, as asserted below.
            world.ui.uiTopRight.mapGenInputField.text = "40";
            click(10, 10);
            cast("Mode: Place Human Army");
            click(10, 10);

            Location city = map.locations[0];
            // The link shows up as the city being the minor settlement's first neighbour.
            Assert.Same(city, map.locations[1].getNeighbours()[0]);
            Assert.IsType<Set_City>(city.settlement);
            Assert.Equal("Kingdom of Tests", map.locations[1].soc.name);
            Assert.Equal(0.4, city.person().shadow);
            Assert.Contains(map.units, u => u is UM_HumanArmy && u.location == city);
            Assert.Contains(GraphicalMap.nameTags, t => t.words.text == city.getName());
            string built = describe(map);

            cast("Save map");
            PopupSaveMap popup = world.ui.blocker.GetComponent<PopupSaveMap>();
            // The first name makes the warning appear after a frame, and saving under it leaves
            // the popup open as the blocker.
            popup.saveName.text = "my_map";
            Runtime.frame();
            Assert.True(popup.warningMsg.gameObject.activeSelf);
            popup.bSave.onClick.Invoke();
            Assert.Same(popup.gameObject, world.ui.blocker);
            popup.saveName.text = "Test Map";
            popup.bSave.onClick.Invoke();
            // The accepted save writes the god's buffer, line for line, to the .mapsv file in
            // World.saveFolder.
            Assert.Equal(((God_MapGen)map.overmind.god).buffer, File.ReadAllLines(World.saveFolder + "Test Map.mapsv"));

            // A second session starts blank again, so a match after loading comes from the file
            // and not from leftover state.
            map = newGame("Map Gen");
            Assert.Empty(map.locations);
            cast("Load map");
            UIE_MapSaveFile row = world.ui.blocker.GetComponentInChildren<UIE_MapSaveFile>();
            Assert.Equal("Test Map.mapsv", row.title.text);
            row.GetComponent<Button>().onClick.Invoke();
            Assert.Equal(built, describe(map));
        }

        [Fact]
        public void darkEmpireScenario_startsWithItsTwoKingdoms_itsAgentsAndHint_andPlaysTurns()
        {
            Map map = newGame("Scenario: Dark Empire");

            // Starting the scenario leaves its hint popup as the blocker.
            Assert.Equal("Scenario: Dark Empire", world.ui.blocker.GetComponent<PopupMsgHint>().title.text);
            Society dark = (Society)map.socialGroups.Find(sg => sg.name == "Kingdom of Vethmoor");
            Society light = (Society)map.socialGroups.Find(sg => sg.name == "Kingdom of Aurelmark");
            List<Location> darkLocs = map.locations.FindAll(l => l.soc == dark);
            List<Location> lightLocs = map.locations.FindAll(l => l.soc == light);
            // Aurelmark must hold more locations than Vethmoor, and every Vethmoor settlement
            // starts at full shadow.
            Assert.True(lightLocs.Count > darkLocs.Count);
            Assert.All(darkLocs, l => Assert.Equal(1.0, l.settlement.shadow));
            Assert.Equal(1.0, dark.getSovreign().shadow);
            // Vethmoor's sovereign is fully shadowed and rules its capital, which is a city.
            Assert.Equal(dark.capital, dark.getSovreign().rulerOf);
            Assert.IsType<Set_City>(dark.getCapital().settlement);
            // At least one Aurelmark settlement has infiltrated sewers, and Aurelmark fields a
            // human army.
            Assert.Contains(lightLocs, l => l.settlement.subs.Exists(s => s is Sub_Sewers && s.infiltrated));
            Assert.Contains(map.units, u => u is UM_HumanArmy && u.society == light);
            Assert.Contains(map.locations, l => l.settlement is Set_TombOfGods);
            UAE_Abstraction monarch = map.overmind.agentsUnique.Find(a => a.code == UAE_Abstraction.CODE_MONARCH);
            Assert.Contains(map.overmind.agentsGeneric, a => a.code == UAE_Abstraction.CODE_HEIROPHANT);

            // The monarch is recruited at the dark capital through the agent-creation selector;
            // the new agent is taken to be the last unit on the map.
            world.selector = new Sel_CreateAgent(world, monarch);
            world.selector.onClick(dark.getCapital().hex, null);
            UA queen = (UA)map.units[map.units.Count - 1];
            Rt_DarkEmpire ritual = (Rt_DarkEmpire)queen.rituals.Find(r => r is Rt_DarkEmpire);
            Assert.True(ritual.validFor(queen));
            // Completing the Dark Empire ritual must turn the dark society into a dark empire.
            ritual.complete(queen);
            Assert.True(dark.isDarkEmpire);

            for (int i = 0; i < 5; i++)
            {
                // Popups are dismissed before each end of turn so none is left blocking; five ends
                // of turn must bring the counter to 5.
                dismissAll(world.ui);
                world.ui.uiInputs.endTurn();
            }
            Assert.Equal(5, map.turn);
            // The capital keeps full shadow, and the victory parameter is expected to read 1.1
            // after these turns.
            Assert.Equal(1.0, dark.getCapital().settlement.shadow);
            Assert.Equal(1.1, map.param.victory_pointsNeededPerStartingHumanSettlement);
        }
    }
}
