/*
 * Drives the selected agent's panel and popups in a fresh game, checking the agent, map and UI
 * state after each click. The constructor starts a game, removes its opening blocker and selects
 * the first supplicant agent, so every test begins with that agent in the left panel. perform
 * moves the agent beside a location, presses one of its challenge rows and ends turns, removing
 * every blocker that is not of the wanted popup type, until that popup shows or six turns pass.
 * The tests treat world.ui.blocker as the popup currently in front.
 */
using System;
using Assets.Code;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The agent's own popups: minions, item trading, level-up, renaming, and the watch toggles.</summary>
    public class MinionTests : GameTest
    {
        /// <summary>
        /// Made by the constructor; xUnit builds a new test-class instance for each test, so no
        /// test sees another's map.
        /// </summary>
        private readonly Map map;
        private readonly UA agent;

        public MinionTests()
        {
            start();
            map = newGame(godEntry("She Who Will Feast"), "7");
            // Removes the popup the new game opens so the selection and clicks that follow reach
            // the panels.
            world.ui.removeBlocker(world.ui.blocker);
            // The first supplicant found is the agent every test acts with.
            agent = (UA)map.units.Find(u => u is UAE_Supplicant);
            select(agent);
        }

        /// <summary>The agent at loc takes up the challenge from its list; turns pass until a popup of type T is up.</summary>
        private T perform<T>(Location loc, Func<Challenge, bool> which) where T : Component
        {
            map.adjacentMoveTo(agent, loc);
            // Selected again after the move so the panel's challenge rows belong to the new
            // position before challengeRow searches them.
            select(agent);
            challengeRow(which).button.onClick.Invoke();
            // Checks that the click started the challenge before any turn ends, so a failed start
            // fails here and not after six idle turns.
            Assert.IsType<Task_PerformChallenge>(agent.task);
            for (int turn = 0; turn < 6; turn++)
            {
                world.ui.uiInputs.endTurn();
                // One end of turn can stack several popups; each one of another type is removed in
                // turn, and the first T found is returned still on screen so the test can click
                // inside it.
                while (world.ui.blocker != null)
                {
                    T popup = world.ui.blocker.GetComponent<T>();
                    if (popup != null) return popup;
                    world.ui.removeBlocker(world.ui.blocker);
                }
            }
            throw new Exception("no " + typeof(T).Name);
        }

        [Fact]
        public void recruitingPastThreeMinions_asksWhichToDismiss_andAcceptsOnlyWithinTheLimits()
        {
            Location city = map.locations.Find(l => l.settlement is Set_City);
            // Exactly one sellsword's cost, so hiring leaves 0 gold.
            agent.person.gold = map.param.minion_sellswordCost;
            Minion[] old = { new M_Sellsword(map), new M_Sellsword(map), new M_Sellsword(map) };
            // Fills slots 0 to 2, so the recruit would be the fourth of three allowed.
            Array.Copy(old, agent.minions, 3);

            PopupMinionDismissal popup = perform<PopupMinionDismissal>(city, c => c is Ch_RecruitMinion r && r.exemplar is M_Sellsword);

            Assert.Equal(0, agent.person.gold);
            Assert.Equal("Minion Number 4/3", popup.req_countLimit.text);
            // Nothing is marked for dismissal yet, so the popup stays up and its button reads
            // invalid.
            click(popup, "bTryDismiss");
            Assert.Same(popup.gameObject, world.ui.blocker);
            Assert.Equal("[Invalid]", popup.buttonName.text);

            // Marks one old minion to go, which brings the count back to three.
            click(popup, "bReject2");
            Assert.Equal("Accept", popup.buttonName.text);
            click(popup, "bTryDismiss");

            Assert.NotSame(popup.gameObject, world.ui.blocker);
            // popup.minions lists the three old minions and then the recruit at index 3; with
            // old[1] gone, old[0] and old[2] move up and the recruit takes the last slot.
            Assert.Equal(new[] { old[0], old[2], popup.minions[3] }, agent.minions);
            Assert.IsType<M_Sellsword>(agent.minions[2]);
        }

        [Fact]
        public void stealingFromAnInfiltratedRuler_tradesItemsAndGold_butNoMoreGoldThanTheLimit()
        {
            // A minor human settlement with a ruler and at least one subsettlement that can be
            // infiltrated.
            Location fort = map.locations.Find(l => l.settlement is Set_MinorHuman && l.person() != null && l.settlement.subs.Exists(s => s.canBeInfiltrated()));
            foreach (Subsettlement sub in fort.settlement.subs)
            {
                sub.infiltrated = sub.canBeInfiltrated();
            }
            fort.settlement.infiltration = 1;
            Person ruler = fort.person();
            ruler.gold = 100;
            Item ring = Item.getItemFromPool1(map);
            agent.person.items[0] = ring;

            PopupItemTrading popup = perform<PopupItemTrading>(fort, c => c is Ch_AccessVaultLimited);
            Assert.Equal("Max Takable: " + map.param.ch_accessVaultMinorLimit, popup.maxTradeText.text);
            // Read after the popup is up, since the turns ended inside perform may have changed
            // the ruler's gold.
            double rulerGold = ruler.gold;

            // Swaps the first item slots: the ring goes to the ruler and the agent's slot ends
            // empty.
            click(popup, "swapTop");
            // The two gold requests together end with the agent holding exactly the limit, so the
            // cap keeps back anything asked beyond it.
            click(popup, "bSwapGoldA1");
            click(popup, "bSwapGoldA3");
            click(popup, "dismiss");

            Assert.Same(ring, ruler.items[0]);
            Assert.Null(agent.person.items[0]);
            Assert.Equal(map.param.ch_accessVaultMinorLimit, agent.person.gold);
            Assert.Equal(rulerGold - map.param.ch_accessVaultMinorLimit, ruler.gold);
            Assert.NotSame(popup.gameObject, world.ui.blocker);
        }

        [Fact]
        public void hoveringAMinionSlot_describesTheMinionInThatSlot()
        {
            agent.minions[0] = new M_Sellsword(map);
            select(agent);
            UILeftUnit panel = world.ui.uiLeftPrimary.uiUnit;
            // Puts only the first minion icon under the pointer, which stands for hovering it.
            EventSystem.underPointer.Clear();
            EventSystem.underPointer.Add(panel.minionsFore[0].gameObject);
            // Several frames run so the hover is seen before the description panel is checked.
            for (int i = 0; i < 15; i++)
            {
                Runtime.frame();
            }

            Assert.True(panel.smallDesc.activeSelf);
            Assert.Equal(agent.minions[0].getName(), panel.smallDescTitle.text);
        }

        [Fact]
        public void levellingUp_takesThePickedTrait_forTheSkillPoint()
        {
            int points = agent.person.skillPoints;
            world.ui.uiLeftPrimary.uiUnit.buttonLevelUp.onClick.Invoke();
            PopupAgentLevelup popup = world.ui.blocker.GetComponent<PopupAgentLevelup>();
            // The first trait row offered; its trait must be the one added.
            UIE_Trait row = popup.content.GetComponentInChildren<UIE_Trait>();

            row.GetComponent<Button>().onClick.Invoke();

            Assert.Equal(points - 1, agent.person.skillPoints);
            Assert.Contains(row.trait, agent.person.traits);
            Assert.Null(world.ui.blocker);
            Assert.False(world.ui.uiLeftPrimary.uiUnit.buttonLevelUp.gameObject.activeSelf);
        }

        [Fact]
        public void renaming_takesTheTypedName_whenTheEditEnds_andResetGivesTheOldOneBack()
        {
            string name = agent.getName();
            click(world.ui.uiLeftPrimary.uiUnit, "bRename");
            PopupMsgRenameAgent popup = world.ui.blocker.GetComponent<PopupMsgRenameAgent>();

            // The text is set and onEndEdit invoked by hand, as the field does when editing ends;
            // the name changes only then.
            popup.field.text = "Morvain";
            popup.field.onEndEdit.Invoke(popup.field.text);
            Assert.Equal("Morvain", agent.getName());
            // Reset brings back the name saved before the popup opened.
            click(popup, "resetName");
            Assert.Equal(name, agent.getName());
            popup.field.text = "Morvain";
            popup.field.onEndEdit.Invoke(popup.field.text);
            click(popup, "bDismiss");
            // A frame lets the panel redraw its title after the popup closes.
            Runtime.frame();

            Assert.Null(world.ui.blocker);
            Assert.Equal("Morvain", world.ui.uiLeftPrimary.uiUnit.title.text);
        }

        [Fact]
        public void theWatchButtons_toggleAlertsForTheAgentAndForTheLocation()
        {
            Transform unitPanel = world.ui.uiLeftPrimary.uiUnit.transform;
            click(unitPanel, "bWatch");
            Assert.True(agent.person.isWatched());
            Assert.StartsWith("You will receive alerts when", world.ui.blocker.GetComponent<PopupMsg>().text.text);
            world.ui.removeBlocker(world.ui.blocker);
            // Pressing again turns watching off; this press also opens a popup, removed before the
            // location is clicked.
            click(unitPanel, "bWatch");
            Assert.False(agent.person.watched);
            world.ui.removeBlocker(world.ui.blocker);

            Location city = map.locations.Find(l => l.settlement is Set_City);
            // Selecting the city shows its location panel, whose watch button is pressed next.
            click(city.hex, 0);
            click(world.ui.uiLeftPrimary.uiLocation, "bWatch");
            Assert.True(city.isWatched);
        }
    }
}
