/*
 * Checks saving and loading. A save loaded from the main menu after a restart must write back the
 * same text and then play on exactly as the saved game did. A damaged save must leave the current
 * game in place and show a message. A dictionary keyed by objects must still find its entries
 * after loading. Each test calls start() itself and builds a seed 7 game through the main menu.
 */
using System.IO;
using Assets.Code;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Saving and loading, with the saves in the test's own data folder.</summary>
    public class SaveTests : GameTest
    {
        private Map newGame(World world)
        {
            world.ui.uiMainMenu.newGame(new God_Snake(), MapGenTests.options(7));
            return world.map;
        }

        [Fact]
        public void testsave_thenLoadFromTheMainMenuAfterARestart_givesBackTheGame_whichPlaysOnAsTheSavedOneDid()
        {
            World world = start();
            Map map = newGame(world);
            // Five ticks bring the game to turn 5, which the loaded game's top bar is expected to
            // show.
            for (int i = 0; i < 5; i++)
            {
                map.turnTick();
            }
            // The testsave cheat writes testSave.sv; its text is kept to compare with a re-save of
            // the loaded game.
            Cheat.takeCommand(map, "testsave");
            string saved = File.ReadAllText(World.saveFolder + "testSave.sv");
            // Minions draw a debugging id from the unseeded source: both turns get the same draws.
            Eleven.unseededRandom = new System.Random(1);
            // One more turn, played with the fixed seed, is saved as the reference for the replay
            // at the end.
            map.turnTick();
            world.save("played.sv", false);

            quit();
            // The static map and the shared random source are replaced, so the loaded game cannot
            // reuse anything from the first run.
            World.staticMap = null;
            Eleven.random = new System.Random();
            world = start();
            world.ui.uiMainMenu.bLoad.onClick.Invoke();
            PopupLoadGame popup = world.ui.blocker.GetComponent<PopupLoadGame>();
            // Two saves exist at this point, testSave.sv and played.sv, and the list is expected
            // to show both.
            Assert.Equal(2, popup.list.childCount);
            popup.list.Find("testSave.sv").GetComponent<Button>().onClick.Invoke();
            Runtime.frame();

            Map loaded = world.map;
            Assert.Same(loaded, World.staticMap);
            Assert.Same(loaded, GraphicalMap.map);
            Assert.Same(world, loaded.world);
            Assert.False(world.ui.uiMainMenu.gameObject.activeSelf);
            Assert.Equal("Turn: 5 (Endless)", world.ui.uiTopRight.turnText.text);
            Assert.Equal(map.locations[3].getName(), loaded.locations[3].getName());
            // The location's hex must be the very object held in the grid at its coordinates, so
            // loading restores shared references rather than separate copies.
            Assert.Same(loaded.locations[3].hex, loaded.grid[loaded.locations[3].hex.x][loaded.locations[3].hex.y]);
            world.save("again.sv", false);
            // Re-saving the loaded game must give the same text as the save it came from.
            Assert.Equal(saved, File.ReadAllText(World.saveFolder + "again.sv"));

            // The same seed as before the reference turn, so this tick must produce the same save
            // as played.sv.
            Eleven.unseededRandom = new System.Random(1);
            loaded.turnTick();
            world.save("replayed.sv", false);
            Assert.Equal(File.ReadAllText(World.saveFolder + "played.sv"), File.ReadAllText(World.saveFolder + "replayed.sv"));
        }

        [Fact]
        public void load_aDamagedFile_saysSoAndKeepsTheCurrentGame()
        {
            World world = start();
            Map map = newGame(world);
            world.save("broken.sv", false);
            string text = File.ReadAllText(World.saveFolder + "broken.sv");
            // Cuts the file to its first half so it cannot be read in full.
            File.WriteAllText(World.saveFolder + "broken.sv", text.Substring(0, text.Length / 2));

            world.load("broken.sv");

            // The failed load is expected to keep both the world's map and the static map.
            Assert.Same(map, world.map);
            Assert.Same(map, World.staticMap);
            // Reads the newest queued popup, as the failure message is expected to wait behind the
            // popups already open.
            GameObject told = world.ui.blockerQueue[world.ui.blockerQueue.Count - 1];
            Assert.Contains("damaged", told.GetComponent<PopupMsg>().text.text);
        }

        /// <summary>
        /// A dictionary keyed by objects (a settlement's actions per outpost) keeps its keys: the loaded
        /// settlement finds its action for the loaded outpost instead of making a second one.
        /// </summary>
        [Fact]
        public void load_keepsDictionariesKeyedByObjects()
        {
            World world = start();
            Map map = newGame(world);
            SettlementHuman settlement = null;
            // Keeps the last human settlement that has a ruler and whose location belongs to a
            // society.
            foreach (Location loc in map.locations)
            {
                SettlementHuman s = loc.settlement as SettlementHuman;
                if (s != null && s.ruler != null && loc.soc is Society)
                {
                    settlement = s;
                }
            }
            Society soc = (Society)settlement.location.soc;
            soc.outposts.Add(new Pr_HumanOutpost(settlement.location, soc));
            // Calling getLocalActions after adding the outpost, and before saving, is expected to
            // create that outpost's entry in fundOutpostActions.
            settlement.getLocalActions();
            world.save("outpost.sv", false);

            world.load("outpost.sv");

            Assert.NotSame(map, world.map);
            // The settlement is found by index because the loaded map holds new objects.
            SettlementHuman again = (SettlementHuman)world.map.locations[settlement.location.index].settlement;
            Pr_HumanOutpost outpost = ((Society)again.location.soc).outposts[0];
            Act_FundOutpost action = again.fundOutpostActions[outpost];
            Assert.Contains(action, again.getLocalActions());
            // A single entry shows that getLocalActions found the loaded key and did not add a
            // second.
            Assert.Single(again.fundOutpostActions);
        }
    }
}
