/*
 * Exercises the debug console: F12 plus a frame toggles the field, and enter() feeds a line the
 * way the host ends an edit. The command line is checked on the turn counter, on the selected city
 * and its ruler, on the overmind's points, and on the awakening popup.
 */
using System;
using Assets.Code;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The debug console: its key, its line, and commands checked on the map.</summary>
    public class ConsoleTests : GameTest
    {
        public ConsoleTests()
        {
            start();
        }

        /// <summary>A new game, its hint dismissed and the console opened with its key.</summary>
        private Map newGame()
        {
            newGame(godEntry("She Who Will Feast"), "7");
            world.ui.removeBlocker(world.ui.blocker);
            // The key is pressed and then read in a frame, where behaviours' Update sees it.
            Input.pressKey(KeyCode.F12);
            Runtime.frame();
            return world.map;
        }

        /// <summary>As the host ends the edit: the line goes to the field's end-edit, then a frame with Return down.</summary>
        private void enter(InputField console, string line)
        {
            console.text = line;
            Input.pressKey(KeyCode.Return);
            // End-edit runs before the frame with Return down, so the command runs first, and the
            // test then checks that Return does not also end the turn.
            console.onEndEdit.Invoke(console.text);
            Runtime.frame();
        }

        [Fact]
        public void theConsoleKey_opensTheField_whoseLineRunsTheCommand_withoutReturnEndingTheTurn()
        {
            Map map = newGame();
            InputField console = world.ui.uiTopRight.cheatField;
            Assert.True(console.gameObject.activeSelf);
            enter(console, "skip 3");

            Assert.Equal(3, map.turn);
            // After it runs, the line is cleared and the field stays open.
            Assert.Equal("", console.text);
            Assert.True(console.gameObject.activeSelf);
            Assert.Equal("Turn: 3 (Endless)", world.ui.uiTopRight.turnText.text);

            // A number command without its number throws, as its parse does; the turn stays.
            Assert.Throws<IndexOutOfRangeException>(() => console.onEndEdit.Invoke("takeDmg"));
            Assert.Equal(3, map.turn);

            // Popups from the skipped turns are dismissed before the key closes the field.
            dismissAll(world.ui);
            Input.pressKey(KeyCode.F12);
            Runtime.frame();
            Assert.False(console.gameObject.activeSelf);
        }

        [Fact]
        public void commandsOnTheSelectedCity_shadowItSpreadPlagueAndRaiseAGhastThere()
        {
            Map map = newGame();
            InputField console = world.ui.uiTopRight.cheatField;
            // A city with a ruler is chosen, since the shadow command is checked on the ruler as
            // well.
            SettlementHuman city = (SettlementHuman)map.locations.Find(l => l.settlement is SettlementHuman && ((SettlementHuman)l.settlement).ruler != null).settlement;
            // A hex is selected and no unit, so the commands act on the city there.
            GraphicalMap.selectedHex = city.location.hex;
            GraphicalMap.selectedUnit = null;

            enter(console, "power");
            enter(console, "shadow");
            enter(console, "plague");
            enter(console, "ghast");

            Assert.Equal(1024, map.overmind.power);
            Assert.Equal(128, map.overmind.availableEnthrallments);
            Assert.Equal(1, city.shadow);
            Assert.Equal(1, city.ruler.shadow);
            Pr_Plague plague = (Pr_Plague)city.location.properties.Find(p => p is Pr_Plague);
            // The plague carries an influence tagged "cheat" whose value equals the map's
            // start-plague charge parameter.
            Assert.Contains(plague.influences, r => r.msg == "cheat" && r.value == map.param.ch_startPlagueCharge);
            UAEN_Ghast ghast = (UAEN_Ghast)city.location.units.Find(u => u is UAEN_Ghast);
            Assert.Contains(ghast, map.units);
            Assert.Same(map.soc_dark, ghast.society);
        }

        [Fact]
        public void awakenBeforeAnySealBreaks_showsTheAwakening_andPutsTheGodOnTheMap()
        {
            Map map = newGame();
            enter(world.ui.uiTopRight.cheatField, "awaken");

            Assert.True(map.overmind.god.awake);
            PopupMsgSeal popup = world.ui.blocker.GetComponent<PopupMsgSeal>();
            Assert.Equal("The God Awakens", popup.title.text);
            // No seal broke before the awakening, so the popup offers no agent unlock.
            Assert.False(popup.agentUnlock.activeSelf);
            Assert.Contains(map.units, u => u is UM_SheWhoWillFeast);
        }
    }
}
