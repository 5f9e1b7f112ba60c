using System;
using System.Collections.Generic;
using System.IO;
using Assets.Code;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// What the test classes share: a fresh folder for the player's data while the test runs, the
    /// program's start as the host runs it, and every object destroyed after.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string dataPath;
        protected World world;

        protected GameTest()
        {
            dataPath = Path.Combine(Path.GetTempPath(), GetType().Name + "-" + Guid.NewGuid());
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        }

        public virtual void Dispose()
        {
            quit();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            if (Directory.Exists(dataPath))
            {
                Directory.Delete(dataPath, true);
            }
        }

        /// <summary>Every object of the scene destroyed.</summary>
        protected static void quit()
        {
            foreach (GameObject root in new List<GameObject>(Runtime.roots))
            {
                UnityEngine.Object.DestroyImmediate(root);
            }
        }

        /// <summary>The program's start as the host runs it: a World object put in the scene, then a frame.</summary>
        protected World start()
        {
            world = new GameObject("World").AddComponent<World>();
            Runtime.frame();
            return world;
        }

        /// <summary>The main menu's entry for a god, found by its label.</summary>
        protected Button godEntry(string label)
        {
            foreach (Transform t in world.ui.uiMainMenu.godList)
            {
                if (t.GetComponentInChildren<Text>().text == label) return t.GetComponent<Button>();
            }
            return null;
        }

        /// <summary>The clicks a player makes from the main menu: the god's entry, Start, the seed, Start Game.</summary>
        protected Map newGame(Button god, string seed)
        {
            god.onClick.Invoke();
            world.ui.uiMainMenu.bStart.onClick.Invoke();
            UIGameOptions options = world.ui.GetComponentInChildren<UIGameOptions>();
            options.seed.text = seed;
            options.bStartGame.onClick.Invoke();
            Runtime.frame();
            return world.map;
        }

        /// <summary>Removes the open popup and each one waiting behind it.</summary>
        protected static void dismissAll(UIMaster ui)
        {
            while (ui.blocker != null)
            {
                ui.removeBlocker(ui.blocker);
            }
        }

        /// <summary>As the host clicks a hex: the pointer on it and the mouse button down for a frame.</summary>
        protected static void click(Hex hex, int button)
        {
            EventSystem.underPointer.Clear();
            EventSystem.underPointer.Add(GraphicalMap.hexes[hex.x][hex.y].gameObject);
            Input.pressMouseButton(button);
            Runtime.frame();
        }

        /// <summary>Presses the button of that name among the children.</summary>
        protected static void click(Component parent, string name)
        {
            parent.transform.Find(name).GetComponent<Button>().onClick.Invoke();
        }

        /// <summary>Selects the agent by its row in the roster.</summary>
        protected void select(UA ua)
        {
            world.ui.uiLeftPrimary.uiAgentRoster.rosterElements.Find(r => r.agent == ua).bAgent.onClick.Invoke();
            Runtime.frame();
        }

        /// <summary>The first row of the selected unit's list that holds a challenge of the kind.</summary>
        protected UIE_Challenge challengeRow(Func<Challenge, bool> which)
        {
            return Array.Find(world.ui.uiScrollables.scrollable_unit.listContent.gameObject.GetComponentsInChildren<UIE_Challenge>(), r => r.challenge != null && which(r.challenge));
        }
    }
}
