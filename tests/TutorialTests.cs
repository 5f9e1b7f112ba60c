using System;
using System.Collections.Generic;
using System.IO;
using Assets.Code;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The tutorial ("Tutorial: Basics"): its map, and its steps as the player follows them.</summary>
    public class TutorialTests : IDisposable
    {
        private readonly string dataPath = Path.Combine(Path.GetTempPath(), "tutorial-" + Guid.NewGuid());
        private readonly World world;
        private readonly Map map;
        private readonly ManagerTutorial tut;
        private readonly UA agent;
        private readonly List<string> messages = new List<string>();

        /// <summary>
        /// The clicks a player makes at the program's start (no map yet): the tutorial, Start, a seed,
        /// Start Game.
        /// </summary>
        public TutorialTests()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
            World.staticMap = null;
            world = new GameObject("World").AddComponent<World>();
            Runtime.frame();
            foreach (Transform t in world.ui.uiMainMenu.godList)
            {
                if (t.GetComponentInChildren<Text>().text == "Tutorial: Basics") t.GetComponent<Button>().onClick.Invoke();
            }
            world.ui.uiMainMenu.bStart.onClick.Invoke();
            UIGameOptions options = world.ui.GetComponentInChildren<UIGameOptions>();
            options.seed.text = "7";
            options.bStartGame.onClick.Invoke();
            Runtime.frame();
            map = world.map;
            tut = map.tutorialManager;
            agent = tut.firstAgent;
        }

        public void Dispose()
        {
            foreach (GameObject root in new List<GameObject>(Runtime.roots))
            {
                UnityEngine.Object.DestroyImmediate(root);
            }
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            if (Directory.Exists(dataPath))
            {
                Directory.Delete(dataPath, true);
            }
        }

        /// <summary>
        /// Dismisses the open popups, keeping the tutorial's texts.
        /// </summary>
        private void dismiss()
        {
            while (world.ui.blocker != null)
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
            Runtime.frame();
        }

        private void endTurnsUntil(Func<bool> done)
        {
            for (int i = 0; i < 30 && !done(); i++)
            {
                world.ui.uiInputs.endTurn();
                dismiss();
            }
            Assert.True(done());
        }

        private void select(UA ua)
        {
            world.ui.uiLeftPrimary.uiAgentRoster.rosterElements.Find(r => r.agent == ua).bAgent.onClick.Invoke();
            Runtime.frame();
        }

        private static void rightClick(Location loc)
        {
            EventSystem.underPointer.Clear();
            EventSystem.underPointer.Add(GraphicalMap.hexes[loc.hex.x][loc.hex.y].gameObject);
            Input.pressMouseButton(1);
            Runtime.frame();
        }

        private void goTo(UA ua, Location loc)
        {
            select(ua);
            rightClick(loc);
            dismiss();
            endTurnsUntil(() => ua.location == loc);
        }

        /// <summary>
        /// Picks the challenge from the selected agent's list, and ends turns until it is done.
        /// </summary>
        private void perform(UA ua, Func<Challenge, bool> which)
        {
            select(ua);
            UIE_Challenge row = Array.Find(world.ui.uiScrollables.scrollable_unit.listContent.gameObject.GetComponentsInChildren<UIE_Challenge>(), r => r.challenge != null && which(r.challenge));
            row.button.onClick.Invoke();
            Assert.IsType<Task_PerformChallenge>(ua.task);
            endTurnsUntil(() => ua.task == null);
        }

        /// <summary>
        /// The city selected, Create Agent, The Cursed's row, Confirm.
        /// </summary>
        private UA recruitCursed()
        {
            Location city = tut.city.location;
            EventSystem.underPointer.Clear();
            EventSystem.underPointer.Add(GraphicalMap.hexes[city.hex.x][city.hex.y].gameObject);
            Input.pressMouseButton(0);
            Runtime.frame();
            world.ui.uiLeftPrimary.transform.Find("popAgentCreation").GetComponent<Button>().onClick.Invoke();
            UIE_AgentSelect row = Array.Find(world.ui.blocker.GetComponentsInChildren<UIE_AgentSelect>(), r => r.abstraction.code == UAE_Abstraction.CODE_CURSED);
            row.button.onClick.Invoke();
            Runtime.frame();
            world.ui.uiTopRight.selectConfirm.GetComponentInChildren<Button>().onClick.Invoke();
            dismiss();
            return (UA)city.units.Find(u => u is UAE_Cursed);
        }

        [Fact]
        public void theTutorial_startsOnItsMap_andEachInstructionFollowed_advancesIt()
        {
            Assert.Equal("Hint: Basics", world.ui.blocker.GetComponent<PopupMsgHint>().title.text);
            Assert.Equal("Objective: Move to " + tut.city.getName(), world.ui.uiTopRight.tutorialObjective.text);
            Assert.Same(map.locations[0], agent.location);
            Assert.Equal(map.param.mapGen_simpleSizeX, map.sizeX);
            Assert.Equal(4, map.overmind.nStartingHumanSettlements);
            dismiss();

            goTo(agent, tut.city.location);
            Assert.Equal(ManagerTutorial.STATE_INFILTRATE_PERIPHERY, map.tutorialState);
            Assert.StartsWith("Security too high", messages[0]);

            goTo(agent, tut.minorFarm.location);
            perform(agent, c => c is Ch_InfiltrateSimplified);
            goTo(agent, tut.minorFort.location);
            perform(agent, c => c is Ch_InfiltrateSimplified);
            endTurnsUntil(() => map.tutorialState == ManagerTutorial.STATE_RAID_PERIPHERY);

            goTo(agent, tut.minorFarm.location);
            perform(agent, c => c is Ch_RaidPeriphery);
            Assert.Equal(ManagerTutorial.STATE_RAID_PERIPHERY, map.tutorialState);
            perform(agent, c => c is Ch_RaidPeriphery);
            endTurnsUntil(() => map.tutorialState == ManagerTutorial.STATE_INFILTRATE_CITY);

            goTo(agent, tut.city.location);
            perform(agent, c => c is Ch_InfiltrateSimplified && ((Ch_InfiltrateSimplified)c).sub is Sub_TutorialLibrary);
            perform(agent, c => c is Ch_InfiltrateSimplified && ((Ch_InfiltrateSimplified)c).sub is Sub_TutorialMarket);
            perform(agent, c => c is Ch_InfiltrateSimplified && ((Ch_InfiltrateSimplified)c).sub is Sub_TutorialCity);
            endTurnsUntil(() => map.tutorialState == ManagerTutorial.STATE_ENSHADOW_CITY);

            perform(agent, c => c is Ch_Enshadow);
            endTurnsUntil(() => map.tutorialState == ManagerTutorial.STATE_SEE_HERO);
            Assert.Same(map.locations[6], tut.demoHero.location);
            Assert.Equal("Objective: Observe and combat hero", world.ui.uiTopRight.tutorialObjective.text);
        }

        [Fact]
        public void aMoveBeyondTheTutorialsFirstLands_isRefused_untilTheHeroStage()
        {
            dismiss();
            select(agent);

            rightClick(map.locations[6]);

            Assert.Same(map.locations[0], agent.location);
            Assert.Null(agent.task);
            Assert.Equal(0, agent.movesTaken);
            map.tutorialState = ManagerTutorial.STATE_SEE_HERO;
            Assert.NotNull(map.getPathTo(agent.location, map.locations[6], agent));
        }

        /// <summary>
        /// The agent falls in the player's phase, as in a duel it loses; the next turn asks for a
        /// new agent, and the steps after follow the one recruited, not the dead one still counted.
        /// </summary>
        [Fact]
        public void theFirstAgentsDeath_asksForARecruit_andTheRecruitIsTheOneTheStepsFollow()
        {
            dismiss();
            map.tutorialState = ManagerTutorial.STATE_ENSHADOW_CITY;
            tut.city.shadow = 1;
            endTurnsUntil(() => map.tutorialState == ManagerTutorial.STATE_SEE_HERO);

            agent.die(map, "Killed in battle with " + tut.demoHero.getName());
            dismiss();
            world.ui.uiInputs.endTurn();
            dismiss();

            Assert.Equal(ManagerTutorial.STATE_RECRUIT_NEW_HERO, map.tutorialState);
            Assert.StartsWith("With your agent dead", messages[messages.Count - 1]);
            UA cursed = recruitCursed();
            endTurnsUntil(() => map.tutorialState == ManagerTutorial.STATE_LOOT_VAULT);
            Assert.Same(cursed, tut.secondAgent);
        }
    }
}
