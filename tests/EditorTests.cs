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
    /// <summary>The map editor (Map Gen) and the Dark Empire scenario its commands build.</summary>
    public class EditorTests : IDisposable
    {
        private readonly string dataPath = Path.Combine(Path.GetTempPath(), "editor-" + Guid.NewGuid());
        private readonly World world;

        public EditorTests()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
            world = new GameObject("World").AddComponent<World>();
            Runtime.frame();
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
        /// The clicks a player makes from the main menu: the god, Start, Start Game.
        /// </summary>
        private Map newGame(string god)
        {
            world.ui.setToMainMenu();
            foreach (Transform t in world.ui.uiMainMenu.godList)
            {
                if (t.GetComponentInChildren<Text>().text == god) t.GetComponent<Button>().onClick.Invoke();
            }
            world.ui.uiMainMenu.bStart.onClick.Invoke();
            world.ui.GetComponentInChildren<UIGameOptions>().bStartGame.onClick.Invoke();
            Runtime.frame();
            return world.map;
        }

        [Fact]
        public void darkEmpireScenario_startsWithItsTwoKingdoms_itsAgentsAndHint_andPlaysTurns()
        {
            Map map = newGame("Scenario: Dark Empire");

            Assert.Equal("Scenario: Dark Empire", world.ui.blocker.GetComponent<PopupMsgHint>().title.text);
            Society dark = (Society)map.socialGroups.Find(sg => sg.name == "Kingdom of Vethmoor");
            Society light = (Society)map.socialGroups.Find(sg => sg.name == "Kingdom of Aurelmark");
            List<Location> darkLocs = map.locations.FindAll(l => l.soc == dark);
            List<Location> lightLocs = map.locations.FindAll(l => l.soc == light);
            Assert.True(lightLocs.Count > darkLocs.Count);
            Assert.All(darkLocs, l => Assert.Equal(1.0, l.settlement.shadow));
            Assert.Equal(1.0, dark.getSovreign().shadow);
            Assert.IsType<Set_City>(dark.getCapital().settlement);
            Assert.Contains(lightLocs, l => l.settlement.subs.Exists(s => s is Sub_Sewers && s.infiltrated));
            Assert.Contains(map.units, u => u is UM_HumanArmy && u.society == light);
            Assert.Contains(map.locations, l => l.settlement is Set_TombOfGods);
            UAE_Abstraction monarch = map.overmind.agentsUnique.Find(a => a.code == UAE_Abstraction.CODE_MONARCH);
            Assert.Contains(map.overmind.agentsGeneric, a => a.code == UAE_Abstraction.CODE_HEIROPHANT);

            world.selector = new Sel_CreateAgent(world, monarch);
            world.selector.onClick(dark.getCapital().hex, null);
            UA queen = (UA)map.units[map.units.Count - 1];
            Rt_DarkEmpire ritual = (Rt_DarkEmpire)queen.rituals.Find(r => r is Rt_DarkEmpire);
            Assert.True(ritual.validFor(queen));
            ritual.complete(queen);
            Assert.True(dark.isDarkEmpire);

            for (int i = 0; i < 5; i++)
            {
                while (world.ui.blocker != null)
                {
                    world.ui.removeBlocker(world.ui.blocker);
                }
                world.ui.uiInputs.endTurn();
            }
            Assert.Equal(5, map.turn);
            Assert.Equal(1.0, dark.getCapital().settlement.shadow);
            Assert.Equal(1.1, map.param.victory_pointsNeededPerStartingHumanSettlement);
        }
    }
}
