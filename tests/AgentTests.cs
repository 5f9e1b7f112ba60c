/*
 * Drives agent recruitment and challenge orders through the interface, the way a player would: it
 * invokes button events directly, runs Runtime.frame() so Start and Update reach the objects those
 * clicks created, and then checks both the map and the views. xUnit builds a new instance for each
 * test, so each test gets a fresh game from the constructor. recruitCursed builds on pickAgent and
 * adds the confirm press.
 */
using System;
using Assets.Code;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Agents: recruiting one from the Create Agent popup, and ordering a challenge from its list.</summary>
    public class AgentTests : GameTest
    {
        private readonly Map map;
        private readonly Location city;

        public AgentTests()
        {
            start();
            map = newGame(godEntry("She Who Will Feast"), "7");
            // The blocker in front when the game starts is removed, so later clicks are not
            // stopped by a popup.
            world.ui.removeBlocker(world.ui.blocker);
            // One frame runs Start on the behaviours the new game created before any test touches
            // them.
            Runtime.frame();
            // List.Find gives null if no location holds a human settlement, and the tests would
            // then fail on first use of city.
            city = map.locations.Find(l => l.settlement is SettlementHuman);
        }

        /// <summary>The location selected, Create Agent, the agent's row: the selector box is then up.</summary>
        private UIE_AgentSelect pickAgent(Location loc, int code)
        {
            click(loc.hex, 0);
            click(world.ui.uiLeftPrimary, "popAgentCreation");
            // The row is matched by its abstraction code; if no row has that code, Array.Find
            // gives null and the next line throws.
            UIE_AgentSelect row = Array.Find(world.ui.blocker.GetComponentsInChildren<UIE_AgentSelect>(), r => r.abstraction.code == code);
            row.button.onClick.Invoke();
            // The frame lets Update run over the selector views, so the caller reads their state
            // after the pick.
            Runtime.frame();
            return row;
        }

        private UA recruitCursed()
        {
            pickAgent(city, UAE_Abstraction.CODE_CURSED);
            world.ui.uiTopRight.selectConfirm.GetComponentInChildren<Button>().onClick.Invoke();
            Runtime.frame();
            // A failed recruit leaves no UAE_Cursed at the city, so Find gives null; the cast
            // keeps null and the test's NotNull catches it.
            return (UA)city.units.Find(u => u is UAE_Cursed);
        }

        [Fact]
        public void recruiting_atASelectedLocation_spendsAPoint_andTheAgentJoinsTheRoster()
        {
            // The count is read before recruiting, so the check below is one less than this,
            // whatever the start gave.
            int points = map.overmind.availableEnthrallments;

            UA cursed = recruitCursed();

            Assert.NotNull(cursed);
            Assert.True(cursed.isCommandable());
            Assert.Null(world.selector);
            Assert.Equal(points - 1, map.overmind.availableEnthrallments);
            Assert.Equal("Agents: 2/2", world.ui.uiTopLeft.agents.text);
            Assert.Contains(world.ui.uiLeftPrimary.uiAgentRoster.rosterElements, r => r.agent == cursed);
            Assert.DoesNotContain(map.overmind.agentsUnique, a => a.code == UAE_Abstraction.CODE_CURSED);
        }

        [Fact]
        public void withoutARecruitmentPoint_theRowsAreMasked_andTheTargetIsInvalid()
        {
            // With no point to spend, the pick below is expected to show a masked row and an
            // invalid target.
            map.overmind.availableEnthrallments = 0;

            UIE_AgentSelect row = pickAgent(city, UAE_Abstraction.CODE_WARLOCK);

            Assert.True(row.disabledMask.gameObject.activeSelf);
            Assert.True(world.ui.uiTopRight.selectorBox.activeSelf);
            Assert.StartsWith("INVALID: ", world.ui.uiTopRight.selectorDesc.text);
            Assert.False(world.ui.uiTopRight.selectConfirm.activeSelf);
            // The selector is cancelled through the box's named action, and the later checks prove
            // nothing was recruited.
            click(world.ui.uiTopRight.selectorBox.transform, "cancelSelector");
            Assert.Null(world.selector);
            Assert.DoesNotContain(city.units, u => u is UAE_Warlock);
        }

        [Fact]
        public void aChallengeFromTheAgentsList_isRefusedWithItsReason_orCompletesOverItsTurns()
        {
            UA cursed = recruitCursed();
            world.ui.removeBlocker(world.ui.blocker);
            select(cursed);

            challengeRow(c => c is Ch_BribeGuards).button.onClick.Invoke();
            Assert.Equal(cursed.getName() + " does not meet the requirements to start challenge Bribe Guards", world.ui.blocker.GetComponent<PopupMsg>().text.text);
            // A refused challenge sets no task.
            Assert.Null(cursed.task);
            world.ui.removeBlocker(world.ui.blocker);
            Runtime.frame();

            challengeRow(c => c is Ch_Rest).button.onClick.Invoke();
            Assert.IsType<Task_PerformChallenge>(cursed.task);
            PopupChallengeComplete done = null;
            // Across three end turns, every popup is dismissed until the completion popup appears;
            // from then on the loop stops dismissing, so that popup stays up for bGoTo.
            for (int turn = 0; turn < 3; turn++)
            {
                world.ui.uiInputs.endTurn();
                while (world.ui.blocker != null && done == null)
                {
                    done = world.ui.blocker.GetComponent<PopupChallengeComplete>();
                    if (done == null) world.ui.removeBlocker(world.ui.blocker);
                }
            }
            // Three endTurn calls from turn 0 give turn 3.
            Assert.Equal(3, map.turn);
            Assert.StartsWith(cursed.getName() + " completes: Rest and Resupply", done.textBody.text);
            Assert.Null(cursed.task);

            // Selection is cleared first, so the Same check below can only pass if bGoTo set it.
            GraphicalMap.selectedUnit = null;
            click(done, "bGoTo");
            Assert.Same(cursed, GraphicalMap.selectedUnit);
            Assert.Equal(cursed.getName(), world.ui.uiLeftPrimary.uiUnit.title.text);
        }
    }
}
