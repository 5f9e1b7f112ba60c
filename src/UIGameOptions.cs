/*
 * Sets up a new game's options for one chosen god before the game starts. setTo must run first: it
 * stores the god, makes a fresh GameOptions, fills the three text fields from its defaults and
 * hooks every button. Each option button changes one field of options, then calls show to redraw
 * all the labels. startGame copies the typed width, height and seed into options and passes god
 * and options on to the main menu's newGame, while back returns to the main menu with nothing
 * applied.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    /// <summary>
    /// The options of a new game as the god's player sets them: map size and seed, difficulty, and the
    /// switches of GameOptions. A size of 0 leaves the map at its default size.
    /// </summary>
    public class UIGameOptions : MonoBehaviour
    {
        public UIMaster ui;
        public Text title;
        public Text desc;
        public InputField width;
        public InputField height;
        public InputField seed;
        public Button bDifficulty;
        public Button bTurnLimit;
        public Button bOrcs;
        public Button bDeepOnes;
        public Button bAlliance;
        public Button bEvents;
        public Button bMidChallengeEvents;
        public Button bPangea;
        public Button bConclaves;
        public Button bShuffleSeed;
        public Button bStartGame;
        public Button bBack;

        public God god;
        public GameOptions options;

        /// <summary>
        /// The options are new on each call, so any choices from a screen shown earlier are not
        /// kept.
        /// </summary>
        public void setTo(God god)
        {
            this.god = god;
            options = new GameOptions();
            title.text = "Game Options: " + god.getName();
            desc.text = "Map width and height (0 for the default size), and seed";
            width.text = options.sizeX.ToString();
            height.text = options.sizeY.ToString();
            seed.text = options.seed.ToString();
            // Difficulty cycles 0 → 1 → 2 → -1 → 0; any value of 2 or more wraps round to -1.
            bDifficulty.onClick.AddListener(delegate { options.difficulty = options.difficulty >= 2 ? -1 : options.difficulty + 1; show(); });
            bTurnLimit.onClick.AddListener(delegate { options.turnLimit = !options.turnLimit; show(); });
            bOrcs.onClick.AddListener(delegate { options.noOrcs = !options.noOrcs; show(); });
            bDeepOnes.onClick.AddListener(delegate { options.noDeepOnes = !options.noDeepOnes; show(); });
            // Any nonzero alliance becomes 0 and 0 becomes 1, matching show, where 0 reads Weak
            // and anything else Strong.
            bAlliance.onClick.AddListener(delegate { options.alliance = options.alliance == 0 ? 1 : 0; show(); });
            bEvents.onClick.AddListener(delegate { options.eventsMain = !options.eventsMain; show(); });
            bMidChallengeEvents.onClick.AddListener(delegate { options.eventsMidChallenge = !options.eventsMidChallenge; show(); });
            bPangea.onClick.AddListener(delegate { options.pangea = !options.pangea; show(); });
            bConclaves.onClick.AddListener(delegate { options.conclaves = !options.conclaves; show(); });
            bShuffleSeed.onClick.AddListener(delegate { options.opt_shuffleInitialSeed = !options.opt_shuffleInitialSeed; show(); });
            bStartGame.onClick.AddListener(startGame);
            bBack.onClick.AddListener(back);
            // Labels the buttons from the default options before any click.
            show();
        }

        public void show()
        {
            label(bDifficulty, "Difficulty: " + options.difficulty);
            label(bTurnLimit, "Turn Limit: " + onOff(options.turnLimit));
            // The stored flags are negative, so the label is inverted: noOrcs false reads "Orcs:
            // On".
            label(bOrcs, "Orcs: " + onOff(!options.noOrcs));
            label(bDeepOnes, "Deep Ones: " + onOff(!options.noDeepOnes));
            label(bAlliance, "Alliance: " + (options.alliance == 0 ? "Weak" : "Strong"));
            label(bEvents, "Events: " + onOff(options.eventsMain));
            label(bMidChallengeEvents, "Mid-Challenge Events: " + onOff(options.eventsMidChallenge));
            label(bPangea, "Pangea: " + onOff(options.pangea));
            label(bConclaves, "Conclaves: " + onOff(options.conclaves));
            label(bShuffleSeed, "Random Seed: " + onOff(options.opt_shuffleInitialSeed));
        }

        private static void label(Button button, string text)
        {
            // Writes to the first Text found on the button or its children, which is its caption.
            button.GetComponentInChildren<Text>().text = text;
        }

        private static string onOff(bool on)
        {
            return on ? "On" : "Off";
        }

        /// <summary>
        /// Numbers that do not read as numbers keep the value shown before; a size not above 0 is the default size.
        /// </summary>
        public void startGame()
        {
            ui.world.audioStore.playClick();
            int n;
            // Text that does not parse, such as "abc", leaves the default in place, and "-5"
            // becomes 0, the default size.
            if (int.TryParse(width.text, out n)) options.sizeX = Math.Max(0, n);
            if (int.TryParse(height.text, out n)) options.sizeY = Math.Max(0, n);
            // Any parsed int is taken as the seed, negative ones included.
            if (int.TryParse(seed.text, out n)) options.seed = n;
            // Unity destroys the object only at the end of the frame, so the call below still runs
            // with this component's fields.
            Destroy(gameObject);
            ui.uiMainMenu.newGame(god, options);
        }

        public void back()
        {
            ui.world.audioStore.playClick();
            Destroy(gameObject);
            ui.setToMainMenu();
        }
    }
}
