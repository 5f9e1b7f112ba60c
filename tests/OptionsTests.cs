/*
 * Checks that key bindings and the snake victory flag survive a quit and restart, and that the
 * victory and defeat popups behave as a game ends. Each test runs on the world started in the
 * constructor. Both the mappings and the flag are static, so Dispose restores every binding from a
 * copy taken before the test ran and clears the flag; otherwise they would carry into later tests.
 * The restart test binds a key through the keybinds popup, then overwrites the in-memory values,
 * so its asserts after start() can only pass if the values were read back from the options file.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Code;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The options state kept between runs, in a fresh folder for the player's data.</summary>
    public class OptionsTests : GameTest
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this copy holds the bindings as
        /// they were before start() and before any test changed them.
        /// </summary>
        private readonly Dictionary<UIKeybinds.Action, KeyCode> defaults = new Dictionary<UIKeybinds.Action, KeyCode>(UIKeybinds.mappings);

        public OptionsTests()
        {
            start();
        }

        public override void Dispose()
        {
            base.Dispose();
            // Only keys present in the copy are written back; a key added during a test and absent
            // from the copy would stay as it is.
            foreach (KeyValuePair<UIKeybinds.Action, KeyCode> binding in defaults)
            {
                UIKeybinds.mappings[binding.Key] = binding.Value;
            }
            World.victory_snake = false;
        }

        [Fact]
        public void aKeyBoundInThePopup_andAnUnlock_areThereAfterARestart()
        {
            world.ui.uiMainMenu.bKeyBindings.onClick.Invoke();
            PopupKeybindsANW popup = world.ui.blocker.GetComponent<PopupKeybindsANW>();
            // Clicking row 9 makes the next key event rebind that row's action, which the asserts
            // below expect to be DISMISS_POPUP.
            popup.content.GetChild(9).GetComponent<Button>().onClick.Invoke();
            // The key press goes through Event.current and only takes effect once a frame runs.
            Event.current = new Event { type = EventType.KeyDown, keyCode = KeyCode.K };
            Runtime.frame();
            // The flag must be true when the popup is dismissed: it is set back to false before
            // quit, yet must read true after the restart.
            World.victory_snake = true;
            popup.bDismiss.onClick.Invoke();
            Assert.Null(world.ui.blocker);
            Assert.False(world.ui.uiInputs.disable);

            // A hand-edited line that cannot be read is skipped; the rest of the file still loads.
            File.AppendAllText(World.saveFolder + PopupIOOptions.fileName, "PAN_UP: NoSuchKey\n");
            // Both in-memory values are changed before quitting, so the asserts after start() can
            // only pass through what the file holds.
            UIKeybinds.mappings[UIKeybinds.Action.DISMISS_POPUP] = KeyCode.Escape;
            World.victory_snake = false;
            quit();
            start();

            Assert.Equal(KeyCode.K, UIKeybinds.mappings[UIKeybinds.Action.DISMISS_POPUP]);
            // The appended PAN_UP line names no valid key, so PAN_UP is expected to keep W instead
            // of changing.
            Assert.Equal(KeyCode.W, UIKeybinds.mappings[UIKeybinds.Action.PAN_UP]);
            Assert.True(World.victory_snake);
        }

        /// <summary>A new game with a turn limit started from the main menu, its start's popups dismissed.</summary>
        private Map newGame()
        {
            // Uses seed 7 options with the turn limit switched on, so the defeat test has a
            // maximum turn to pass.
            GameOptions options = MapGenTests.options(7);
            options.turnLimit = true;
            world.ui.uiMainMenu.newGame(new God_Snake(), options);
            dismissAll(world.ui);
            return world.map;
        }

        [Fact]
        public void victory_isRecordedAndSaved_andItsPopupGoesBackToTheMainMenu()
        {
            newGame().overmind.victory("The world is eaten");

            PopupVictory popup = world.ui.blocker.GetComponent<PopupVictory>();
            Assert.Equal("Victory\n\nThe world is eaten", popup.text.text);
            Assert.True(World.victory_snake);
            Assert.Contains("victory_snake: True", File.ReadAllLines(World.saveFolder + PopupIOOptions.fileName));
            // Once the flag is set, this god is expected to report itself as not selectable.
            Assert.False(new God_Vinerva().selectable());
            // A message the same turn brings after the victory waits behind it, and ends with the game.
            world.prefabStore.popMsg("Later that turn");

            // Dismissing is expected to clear the queued message too, remove the map's hexes and
            // return to the main menu.
            popup.bDismiss.onClick.Invoke();
            Assert.Null(world.ui.blocker);
            Assert.Null(GraphicalMap.hexes);
            Assert.True(world.ui.uiMainMenu.gameObject.activeSelf);
            Assert.False(world.ui.uiTopLeft.gameObject.activeSelf);
        }

        [Fact]
        public void passingTheTurnLimit_showsTheDefeatPopup_withNoPlayingOn()
        {
            Map map = newGame();
            // Sets the turn one past the god's maximum, so computing progress must report defeat.
            map.turn = map.overmind.god.getMaxTurns() + 1;
            map.overmind.computeVictoryProgress();

            PopupVictory popup = world.ui.blocker.GetComponent<PopupVictory>();
            Assert.StartsWith("Defeat", popup.text.text);
            // A defeat offers no play-on button.
            Assert.Null(popup.transform.Find("bPlayOn"));
        }
    }
}
