/*
 * Holds a house's name, culture, colour and curses, and turns the curse list into a text
 * description. index is map.houses.Count at construction, so it matches the house's list position
 * only if added before another House is made.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class House
    {
        public string name;
        public int background;
        public Culture culture;
        public int index;
        public List<Curse> curses = new List<Curse>();
        public Color colour;

        public House(Map map)
        {
            index = map.houses.Count;
            colour = SocialGroup.getViableColor();
        }

        public string getCurseDesc()
        {
            if (curses.Count == 0)
            {
                return "House " + name + " is not cursed";
            }
            else if (curses.Count == 1)
            {
                return "House " + name + " is cursed with " + curses[0].getName() + ": " + curses[0].getDesc();
            }
            else
            {
                // Lists names only, each followed by "; ", e.g. "...: A; B; ".
                string s = "House " + name + " is cursed many fold: ";
                foreach (Curse c in curses)
                {
                    s = s + c.getName() + "; ";
                }
                return s;
            }
        }
    }
}
