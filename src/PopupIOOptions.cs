using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// The player's state kept between runs: the victory unlocks, the key bindings and the display options.
    /// It lives in options.txt in the save folder, one "name: value" line each, as params.txt is written:
    ///   victory_snake: True          (likewise victory_iastur, victory_vinerva, victory_ophanim, victory_mammon)
    ///   option_miniChallenges: False (the smaller challenge boxes in the agent panel)
    ///   PAN_UP: W                    (one line per UIKeybinds.Action, valued by a KeyCode name)
    /// Lines with an unknown name or an unreadable value are skipped, and what the file lacks keeps its default.
    /// </summary>
    public static class PopupIOOptions
    {
        public static string fileName = "options.txt";

        public static void saveState()
        {
            if (!World.checkSaveFolder())
            {
                return;
            }
            List<string> lines = new List<string>();
            lines.Add("victory_snake: " + World.victory_snake);
            lines.Add("victory_iastur: " + World.victory_iastur);
            lines.Add("victory_vinerva: " + World.victory_vinerva);
            lines.Add("victory_ophanim: " + World.victory_ophanim);
            lines.Add("victory_mammon: " + World.victory_mammon);
            lines.Add("option_miniChallenges: " + World.self.option_miniChallenges);
            foreach (KeyValuePair<UIKeybinds.Action, KeyCode> binding in UIKeybinds.mappings)
            {
                lines.Add(binding.Key + ": " + binding.Value);
            }
            try
            {
                File.WriteAllLines(World.saveFolder + fileName, lines);
            }
            catch (Exception e)
            {
                World.log("Options not saved to " + World.saveFolder + fileName + ": " + e.Message);
            }
        }

        /// <summary>
        /// Called by the start, before the main menu asks which gods are unlocked. No file means a first run.
        /// </summary>
        public static void loadState()
        {
            string path = World.saveFolder + fileName;
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] p = line.Split(':');
                if (p.Length != 2)
                {
                    continue;
                }
                string name = p[0].Trim();
                string value = p[1].Trim();
                bool on;
                UIKeybinds.Action action;
                KeyCode key;
                if (Enum.TryParse(name, out action) && Enum.TryParse(value, out key))
                {
                    UIKeybinds.mappings[action] = key;
                }
                else if (bool.TryParse(value, out on))
                {
                    if (name == "victory_snake") World.victory_snake = on;
                    if (name == "victory_iastur") World.victory_iastur = on;
                    if (name == "victory_vinerva") World.victory_vinerva = on;
                    if (name == "victory_ophanim") World.victory_ophanim = on;
                    if (name == "victory_mammon") World.victory_mammon = on;
                    if (name == "option_miniChallenges") World.self.option_miniChallenges = on;
                }
            }
        }
    }
}
