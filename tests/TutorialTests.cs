/*
 * Plays the "Tutorial: Basics" game through the UI as a player would, and checks that each
 * tutorial state is reached in turn, ending in victory. The constructor starts the program with no
 * map, begins a game with seed "7", and keeps the map, its tutorial manager and the first agent.
 * The helpers build on each other. dismiss clears popups and records the tutorial texts in
 * messages. endTurnsUntil ends turns, calling dismiss after each one. goTo, perform, fight and
 * recruitCursed combine selecting, clicking and ending turns. Popups are cleared after each action
 * so the next click can reach the map.
 */
using System;
using System.Collections.Generic;
using Assets.Code;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The tutorial ("Tutorial: Basics"): its map, and its steps as the player follows them.</summary>
    public class TutorialTests : GameTest
    {
        private readonly Map map;
        private readonly ManagerTutorial tut;
        private readonly UA agent;
        /// <summary>
        /// Holds the text of each tutorial message popup, in the order they were dismissed. The
        /// tests check the opening words, either at index 0 or at the last index.
        /// </summary>
        private readonly List<string> messages = new List<string>();

        /// <summary>
        /// The clicks a player makes at the program's start (no map yet): the tutorial, Start, a seed,
        /// Start Game.
        /// </summary>
        public TutorialTests()
        {
            // Cleared before start so the program starts the way it does at launch, with no map
            // loaded.
            World.staticMap = null;
            start();
            map = newGame(godEntry("Tutorial: Basics"), "7");
            tut = map.tutorialManager;
            agent = tut.firstAgent;
        }

        /// <summary>
        /// Dismisses the open popups, keeping the tutorial's texts, up to a trade or the victory, which the
        /// player acts in.
        /// </summary>
        private void dismiss()
        {
            // Each pass removes one blocker, so the loop ends when no blocker is left or when a
            // trade or victory popup is on top. Tutorial messages are closed with their own
            // dismiss button so the tutorial sees the click as it would from a player. Other
            // popups are taken off directly.
            while (world.ui.blocker != null && world.ui.blocker.GetComponent<PopupItemTrading>() == null && world.ui.blocker.GetComponent<PopupVictory>() == null)
            {
                PopupTutorialMsg msg = world.ui.blocker.GetComponent<PopupTutorialMsg>();
                if (msg != null)
                {
                    messages.Add(msg.text.text);
                    msg.bDismiss.onClick.Invoke();
                }
                else
                {
                    world.ui.removeBlocker(world.ui.blocker);
                }
            }
            // One frame after the loop lets the UI update before the next step reads it.
            Runtime.frame();
        }

        /// <summary>
        /// Checks done before each of at most 30 turn ends. The assert then fails the test, instead
        /// of looping forever, if the condition never holds.
        /// </summary>
        private void endTurnsUntil(Func<bool> done)
        {
            for (int i = 0; i < 30 && !done(); i++)
            {
                world.ui.uiInputs.endTurn();
                dismiss();
            }
            Assert.True(done());
        }

        private void goTo(UA ua, Location loc)
        {
            select(ua);
            // Button index 1 on the destination hex sets the agent going. Turns are then ended
            // until the agent stands at the location.
            click(loc.hex, 1);
            dismiss();
            endTurnsUntil(() => ua.location == loc);
        }

        /// <summary>
        /// The rows of the selected agent's list on the right.
        /// </summary>
        private UIE_Challenge[] rows(UA ua)
        {
            select(ua);
            // Selecting the agent first fills the unit scrollable with its challenge rows. Those
            // rows are what this method returns.
            return world.ui.uiScrollables.scrollable_unit.listContent.gameObject.GetComponentsInChildren<UIE_Challenge>();
        }

        private void begin(UA ua, Func<Challenge, bool> which)
        {
            select(ua);
            challengeRow(which).button.onClick.Invoke();
            // The assert confirms that the row click really gave the agent a perform-challenge
            // task, which shows the chosen challenge was available.
            Assert.IsType<Task_PerformChallenge>(ua.task);
        }

        /// <summary>
        /// Picks the challenge from the selected agent's list, and ends turns until it is done.
        /// </summary>
        private void perform(UA ua, Func<Challenge, bool> which)
        {
            begin(ua, which);
            // The task is cleared once the challenge ends, so ending turns until it is null waits
            // for completion.
            endTurnsUntil(() => ua.task == null);
        }

        /// <summary>
        /// The open duel's Step pressed until it reads End, then End.
        /// </summary>
        private BattleAgents fight()
        {
            PopupBattleAgent popup = world.ui.blocker.GetComponent<PopupBattleAgent>();
            // At most 20 Step presses are made while the button label does not yet read End. The
            // press after the loop is End itself, which closes the duel.
            for (int i = 0; i < 20 && popup.buttonName.text != "End"; i++)
            {
                click(popup, "bStep");
            }
            click(popup, "bStep");
            dismiss();
            // The popup is kept after it closes so the caller can read its battle's outcome.
            return popup.battle;
        }

        /// <summary>
        /// The city selected, Create Agent, The Cursed's row, Confirm.
        /// </summary>
        private UA recruitCursed()
        {
            Location city = tut.city.location;
            click(city.hex, 0);
            click(world.ui.uiLeftPrimary, "popAgentCreation");
            // The creation popup holds one row per agent abstraction. The Cursed row is chosen by
            // its code, not by its position.
            UIE_AgentSelect row = Array.Find(world.ui.blocker.GetComponentsInChildren<UIE_AgentSelect>(), r => r.abstraction.code == UAE_Abstraction.CODE_CURSED);
            row.button.onClick.Invoke();
            // A frame between selecting the row and pressing Confirm lets the selection register.
            Runtime.frame();
            world.ui.uiTopRight.selectConfirm.GetComponentInChildren<Button>().onClick.Invoke();
            dismiss();
            // The new agent is found among the city's units by its type.
            return (UA)city.units.Find(u => u is UAE_Cursed);
        }

        [Fact]
        public void theTutorial_startsOnItsMap_andEachInstructionFollowed_advancesIt_toVictory()
        {
            Assert.Equal("Hint: Basics", world.ui.blocker.GetComponent<PopupMsgHint>().title.text);
            Assert.Equal("Objective: Move to " + tut.city.getName(), world.ui.uiTopRight.tutorialObjective.text);
            Assert.Same(map.locations[0], agent.location);
            // The hand-made world starts as built, with no history run on it.
            Assert.Equal(0, agent.turnsIdle);
            // The map is the simple-generation size, with four starting human settlements.
            Assert.Equal(map.param.mapGen_simpleSizeX, map.sizeX);
            Assert.Equal(4, map.overmind.nStartingHumanSettlements);
            dismiss();

            goTo(agent, tut.city.location);
            Assert.Equal(ManagerTutorial.STATE_INFILTRATE_PERIPHERY, map.tutorialState);
            // Arriving at the city records a message starting "Security too high" as the first
            // text, and moves the tutorial to peripheral infiltration.
            Assert.StartsWith("Security too high", messages[0]);

            goTo(agent, tut.minorFarm.location);
            perform(agent, c => c is Ch_InfiltrateSimplified);
            goTo(agent, tut.minorFort.location);
            perform(agent, c => c is Ch_InfiltrateSimplified);
            // The state changes on a later turn, not at the moment the infiltration completes, so
            // turns are ended until it does.
            endTurnsUntil(() => map.tutorialState == ManagerTutorial.STATE_RAID_PERIPHERY);

            goTo(agent, tut.minorFarm.location);
            perform(agent, c => c is Ch_RaidPeriphery);
            // After one raid the tutorial is still in the raid stage, so a second raid is
            // performed.
            Assert.Equal(ManagerTutorial.STATE_RAID_PERIPHERY, map.tutorialState);
            perform(agent, c => c is Ch_RaidPeriphery);
            endTurnsUntil(() => map.tutorialState == ManagerTutorial.STATE_INFILTRATE_CITY);

            goTo(agent, tut.city.location);
            // The city's three infiltrations (library, market, city) are each picked by the type
            // of their subsettlement.
            perform(agent, c => c is Ch_InfiltrateSimplified && ((Ch_InfiltrateSimplified)c).sub is Sub_TutorialLibrary);
            perform(agent, c => c is Ch_InfiltrateSimplified && ((Ch_InfiltrateSimplified)c).sub is Sub_TutorialMarket);
            perform(agent, c => c is Ch_InfiltrateSimplified && ((Ch_InfiltrateSimplified)c).sub is Sub_TutorialCity);
            endTurnsUntil(() => map.tutorialState == ManagerTutorial.STATE_ENSHADOW_CITY);

            perform(agent, c => c is Ch_Enshadow);
            endTurnsUntil(() => map.tutorialState == ManagerTutorial.STATE_SEE_HERO);
            // The hero appears at locations[6], the place the second test shows is out of reach
            // before this stage.
            Assert.Same(map.locations[6], tut.demoHero.location);
            Assert.Equal("Objective: Observe and combat hero", world.ui.uiTopRight.tutorialObjective.text);

            UIE_AgentRoster row = world.ui.uiLeftPrimary.uiAgentRoster.rosterElements.Find(r => r.agent == agent);
            // The Fight button on the agent's roster row is hidden until the hero can be fought,
            // so turns are ended until it shows.
            endTurnsUntil(() => row.bFight.gameObject.activeSelf);
            row.bFight.onClick.Invoke();
            // The first duel is lost: the outcome is the defender's death, and it is the tutorial
            // agent that dies.
            Assert.Equal(BattleAgents.OUTCOME_DEATH_DEF, fight().outcome);
            Assert.True(agent.isDead);
            endTurnsUntil(() => map.tutorialState == ManagerTutorial.STATE_RECRUIT_NEW_HERO);
            Assert.StartsWith("With your agent dead", messages[messages.Count - 1]);

            UA cursed = recruitCursed();
            endTurnsUntil(() => map.tutorialState == ManagerTutorial.STATE_LOOT_VAULT);
            Assert.Same(cursed, tut.secondAgent);

            perform(cursed, c => c is Ch_AccessVault);
            PopupItemTrading vault = world.ui.blocker.GetComponent<PopupItemTrading>();
            // dismiss stops at trade popups, so the vault is handled by hand: swap the gold, close
            // the popup, then clear what follows.
            click(vault, "bSwapGoldA1");
            click(vault, "dismiss");
            dismiss();
            endTurnsUntil(() => map.tutorialState == ManagerTutorial.STATE_RECRUIT_MINIONS);

            perform(cursed, c => c is Ch_RecruitMinion);
            endTurnsUntil(() => map.tutorialState == ManagerTutorial.STATE_ATTACK_HERO);

            // An outmatched hero retreats to a neighbour; the agent follows and attacks again.
            for (int i = 0; i < 20 && !tut.demoHero.isDead; i++)
            {
                // The loop is capped at 20 passes. On a pass where the agent has to follow the
                // hero, it only moves, and the attack waits for the next pass.
                if (cursed.location != tut.demoHero.location)
                {
                    goTo(cursed, tut.demoHero.location);
                    continue;
                }
                // The attack row is found by its title text, which includes the hero's name.
                Array.Find(rows(cursed), r => r.title.text == "Attack " + tut.demoHero.getName()).button.onClick.Invoke();
                fight();
            }
            Assert.True(tut.demoHero.isDead);
            // The hero's death opens a trade popup, which dismiss would leave open.
            click(world.ui.blocker.GetComponent<PopupItemTrading>(), "dismiss");
            dismiss();
            endTurnsUntil(() => map.tutorialState == ManagerTutorial.STATE_VICTORY);
            Assert.Equal(0, tut.minorFarm.shadow);

            // The agent may have followed the hero away from the city.
            if (cursed.location != tut.city.location)
            {
                goTo(cursed, tut.city.location);
            }
            // The Well of Shadows is completed once, then started again. Victory arrives during
            // the second run, by which time the farm's shadow has risen above 0.5.
            perform(cursed, c => c is Ch_WellOfShadows);
            begin(cursed, c => c is Ch_WellOfShadows);
            endTurnsUntil(() => world.ui.blocker != null && world.ui.blocker.GetComponent<PopupVictory>() != null);
            Assert.True(tut.minorFarm.shadow > 0.5);
        }

        [Fact]
        public void aMoveBeyondTheTutorialsFirstLands_isRefused_untilTheHeroStage()
        {
            dismiss();
            select(agent);

            // This is the same button-1 move as in goTo, aimed at the hero's later location before
            // the hero stage.
            click(map.locations[6].hex, 1);

            Assert.Same(map.locations[0], agent.location);
            Assert.Null(agent.task);
            Assert.Equal(0, agent.movesTaken);
            // The same path is found once the state is set to the hero stage, so the earlier
            // refusal comes from the tutorial state.
            map.tutorialState = ManagerTutorial.STATE_SEE_HERO;
            Assert.NotNull(map.getPathTo(agent.location, map.locations[6], agent));
        }
    }
}
