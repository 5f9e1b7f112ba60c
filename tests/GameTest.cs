using System;
using System.Collections.Generic;
using System.IO;
using Assets.Code;
using UnityEngine;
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
    }
}
