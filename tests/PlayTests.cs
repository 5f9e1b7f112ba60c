/*
 * Drives a started world through the main menu into a seeded game. It checks the first turn's
 * panel text, ending turns by button and by key, stepping through units with repeated left clicks
 * on one hex, right-click movement, and a map view key. Each test runs on the world started in the
 * constructor. Most remove the opening hint blocker and run a frame before acting, since an open
 * popup holds back ending the turn.
 */
using Assets.Code;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Playing on the map: a new game from the main menu, ending turns, selecting and moving.</summary>
    public class PlayTests : GameTest
    {
        public PlayTests()
        {
            start();
        }

        /// <summary>A seeded new game with She Who Will Feast; the hint of its start is left open.</summary>
        private Map newGame()
        {
            // The god entry and the seed string go to the shared helper; the first test checks
            // that the resulting map carries seed 7.
            return newGame(godEntry("She Who Will Feast"), "7");
        }

        private static UA supplicant(Map map)
        {
            // Returns the first commandable unit in map order, cast to UA, or null when none is
            // commandable.
            return (UA)map.units.Find(u => u.isCommandable());
        }

        [Fact]
        public void newGame_fromTheStartButton_reachesItsFirstTurn()
        {
            Map map = newGame();

            Assert.Equal(7, map.seed);
            Assert.False(world.ui.uiMainMenu.gameObject.activeSelf);
            Assert.Equal("Turn: 0 (Endless)", world.ui.uiTopRight.turnText.text);
            Assert.Equal("Agents: 1/2", world.ui.uiTopLeft.agents.text);
            Assert.Equal("Recruitment Points: 2", world.ui.uiTopLeft.enthrallments.text);
            Assert.Equal("Hint: Basics", world.ui.blocker.GetComponent<PopupMsgHint>().title.text);
            // Each location is expected to have its own name tag on the map.
            Assert.Equal(map.locations.Count, GraphicalMap.nameTags.Count);
        }

        [Fact]
        public void endTurn_waitsForTheOpenPopup_thenTheButtonAndTheKeyEachPlayATurn()
        {
            Map map = newGame();
            Button endTurn = world.ui.uiTopRight.transform.Find("endTurn").GetComponent<Button>();

            // Ending the turn while the hint popup is open is expected to do nothing, so the turn
            // stays at 0.
            endTurn.onClick.Invoke();
            Assert.Equal(0, map.turn);

            world.ui.blocker.GetComponent<PopupMsgHint>().bDismiss.onClick.Invoke();
            Runtime.frame();
            endTurn.onClick.Invoke();
            // The button above and this key press each play one turn, which gives turn 2.
            Input.pressKey(UIKeybinds.mappings[UIKeybinds.Action.NEXT_TURN]);
            Runtime.frame();

            Assert.Equal(2, map.turn);
            Assert.Equal("Turn: 2 (Endless)", world.ui.uiTopRight.turnText.text);
            // After two turns, the idle agent's message is expected to be the open popup.
            Assert.Equal(UnifiedMessage.messageType.AGENT_IDLE, world.ui.blocker.GetComponent<PopupMsgUnified>().msgType);
        }

        [Fact]
        public void clickingAHexAgain_stepsThroughItsUnits_andBackToTheLocation()
        {
            Map map = newGame();
            world.ui.removeBlocker(world.ui.blocker);
            Runtime.frame();
            Location loc = supplicant(map).location;
            UAE_Warlock second = new UAE_Warlock(loc, map.soc_dark);
            // The warlock is added to both the location's and the map's unit lists, so the hex has
            // more than one unit to step through.
            loc.units.Add(second);
            map.units.Add(second);

            // The first click selects the hex with no unit. Each later click selects the next unit
            // in loc.units order, and one more click after the last goes back to the location.
            click(loc.hex, 0);
            Assert.Same(loc.hex, GraphicalMap.selectedHex);
            Assert.Null(GraphicalMap.selectedUnit);
            Assert.True(world.ui.uiLeftPrimary.uiLocation.gameObject.activeSelf);
            foreach (Unit u in loc.units)
            {
                click(loc.hex, 0);
                Assert.Same(u, GraphicalMap.selectedUnit);
                Assert.Equal(u.getName(), world.ui.uiLeftPrimary.uiUnit.title.text);
            }
            click(loc.hex, 0);
            Assert.Null(GraphicalMap.selectedUnit);
            Assert.True(world.ui.uiLeftPrimary.uiLocation.gameObject.activeSelf);
        }

        [Fact]
        public void rightClick_sendsTheSelectedAgent_spendingItsMoveNow_andItArrivesOverTheTurns()
        {
            Map map = newGame();
            world.ui.removeBlocker(world.ui.blocker);
            Runtime.frame();
            UA agent = supplicant(map);
            Location start = agent.location;
            // Looks for a reachable land location two steps away, so the single move spent this
            // turn leaves the agent one step short.
            Location target = map.locations.Find(l => !l.isOcean && map.getStepDist(start, l) == 2 && map.getPathTo(start, l, agent) != null);
            // The first click selects the hex and the second selects a unit on it, which the right
            // click below expects to be the agent.
            click(start.hex, 0);
            click(start.hex, 0);

            // Button 1 is the right click. It is expected to give the agent a go-to task and spend
            // its move at once.
            click(target.hex, 1);

            Assert.Equal(1, map.getStepDist(agent.location, target));
            Assert.Equal(1, agent.movesTaken);
            Assert.IsType<Task_GoToLocation>(agent.task);
            // Allows at most three turns for the rest of the way, and stops as soon as the agent
            // arrives.
            for (int i = 0; i < 3 && agent.location != target; i++)
            {
                world.ui.uiInputs.endTurn();
                dismissAll(world.ui);
            }
            Assert.Same(target, agent.location);
            Assert.Contains(agent, target.units);
            Assert.DoesNotContain(agent, start.units);
            // The task is expected to be cleared on arrival.
            Assert.Null(agent.task);
        }

        [Fact]
        public void aViewKey_setsTheMapView_andItsNameShows()
        {
            Map map = newGame();
            world.ui.removeBlocker(world.ui.blocker);
            Runtime.frame();

            Input.pressKey(UIKeybinds.mappings[UIKeybinds.Action.MASK_NATION]);
            Runtime.frame();

            Assert.Equal(MapMaskManager.maskType.NATION, map.masker.mask);
            Assert.Equal("View: Nation", world.ui.uiLeftPrimary.mapMaskName.text);
            // Takes the first society whose capital is not -1.
            Hex capital = ((Society)map.socialGroups.Find(sg => sg is Society && ((Society)sg).capital != -1)).getCapitalHex();
            // Under the nation view, the capital's hex sprite takes its owner's colour.
            Assert.Equal(capital.owner.color, GraphicalMap.hexes[capital.x][capital.y].sprite.color);
        }
    }
}
