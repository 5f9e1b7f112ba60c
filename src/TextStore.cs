using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Names drawn from data/names.txt beside the game's code (format in that file). One naming
    /// culture serves every landmass, so the landmass id callers pass may be any int.
    /// </summary>
    public static class TextStore
    {
        public static List<string> male;
        public static List<string> female;
        public static List<string> placeStart;
        public static List<string> placeEnd;

        public static void load()
        {
            male = new List<string>();
            female = new List<string>();
            placeStart = new List<string>();
            placeEnd = new List<string>();
            List<string> section = null;
            foreach (string raw in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "data", "names.txt")))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                if (line == "[male]") { section = male; }
                else if (line == "[female]") { section = female; }
                else if (line == "[place start]") { section = placeStart; }
                else if (line == "[place end]") { section = placeEnd; }
                else if (section != null) { section.Add(line); }
            }
        }

        /// <summary>
        /// A place name not yet held by a location of this map, if one turns up in 20 draws.
        /// </summary>
        public static string getLocName(Map map, int landmassID)
        {
            if (placeStart == null)
            {
                load();
            }
            string name = null;
            for (int attempt = 0; attempt < 20; attempt++)
            {
                name = placeStart[Eleven.random.Next(placeStart.Count)] + placeEnd[Eleven.random.Next(placeEnd.Count)];
                bool used = false;
                foreach (Location loc in map.locations)
                {
                    if (loc.name == name)
                    {
                        used = true;
                        break;
                    }
                }
                if (!used)
                {
                    break;
                }
            }
            return name;
        }

        public static string getName(bool isMale, Map map, int landmassID)
        {
            if (male == null)
            {
                load();
            }
            List<string> names = isMale ? male : female;
            return names[Eleven.random.Next(names.Count)];
        }
    }
}
