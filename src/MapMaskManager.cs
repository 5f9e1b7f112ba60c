using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// The map views. The mask picks what the hexes' colours tell: who holds them, how far the agents'
    /// profile reaches, the diplomacy of the selected location's nation, awareness, infiltration and
    /// shadow; the finders light up the places of what is hovered or pinned in the right-hand list.
    /// </summary>
    public class MapMaskManager
    {
        public enum maskType { MODIFIER_VIEWER, POI_VIEWER, HERO_VIEWER, TRAIT, PREFERENCE, TRADE_ROUTE, HOUSE, NATION, PROFILE, INTERNATIONAL, AWARENESS, INFILTRATION, NONE, SPECIFIC_NATION, SHADOW, RULER_SHADOW }
        public Map map;
        public MapMaskManager.maskType mask = maskType.NONE;
        public static SocialGroup group;

        public static Color unlit = new Color(0.3f, 0.3f, 0.3f);
        public static Color lit = new Color(1f, 0.8f, 0f);

        public MapMaskManager(Map map)
        {
            this.map = map;
        }

        public string getTitleText()
        {
            switch (mask)
            {
                case maskType.NATION: return "View: Nation";
                case maskType.SPECIFIC_NATION: return "View: " + group.getName();
                case maskType.PROFILE: return "View: Profile";
                case maskType.INTERNATIONAL: return "View: Diplomacy";
                case maskType.INFILTRATION: return "View: Infiltration";
                case maskType.AWARENESS: return "View: Awareness";
                case maskType.MODIFIER_VIEWER: return "View: Modifiers";
                case maskType.POI_VIEWER: return "View: Points of Interest";
                case maskType.HERO_VIEWER: return "View: Heroes";
                case maskType.TRADE_ROUTE: return "View: Trade Routes";
                case maskType.TRAIT: return "View: Traits";
                case maskType.PREFERENCE: return "View: Preferences";
                case maskType.HOUSE: return "View: House";
                case maskType.SHADOW: return "View: Shadow";
                case maskType.RULER_SHADOW: return "View: Ruler Shadow";
            }
            return "";
        }

        /// <summary>
        /// The colour the hex is drawn with in the current view. A hex takes the view of the location
        /// whose territory it is; sea and land outside every territory stay unlit.
        /// </summary>
        public Color getColour(Hex hex)
        {
            if (mask == maskType.NONE)
            {
                return Color.white;
            }
            if (hex.locationIndex == -1)
            {
                return unlit;
            }
            Location loc = map.locations[hex.locationIndex];
            UIScrollThreats finder = map.world.ui.uiScrollables.scrollable_threats;
            Person ruler = loc.person();
            switch (mask)
            {
                case maskType.NATION:
                    return loc.soc == null ? unlit : loc.soc.color;
                case maskType.SPECIFIC_NATION:
                    return loc.soc != null && loc.soc == group ? group.color : unlit;
                case maskType.PROFILE:
                    return seenFrom(loc) ? lit : unlit;
                case maskType.INTERNATIONAL:
                    return diplomacy(loc.soc);
                case maskType.INFILTRATION:
                    return loc.settlement == null ? unlit : scale(loc.settlement.infiltration);
                case maskType.AWARENESS:
                    return ruler == null ? unlit : scale(ruler.awareness);
                case maskType.SHADOW:
                    return scale(loc.getShadow());
                case maskType.RULER_SHADOW:
                    return ruler == null ? unlit : scale(ruler.shadow);
                case maskType.MODIFIER_VIEWER:
                    foreach (Property p in loc.properties)
                    {
                        if (finder.targetProperty != null && (p == finder.targetProperty || (!(p is Pr_EventCustom) && p.GetType() == finder.targetProperty.GetType())))
                        {
                            return lit;
                        }
                    }
                    return unlit;
                case maskType.POI_VIEWER:
                    if (loc.settlement != null && finder.targetSub != null)
                    {
                        foreach (Subsettlement sub in loc.settlement.subs)
                        {
                            if (sub.GetType() == finder.targetSub.GetType())
                            {
                                return lit;
                            }
                        }
                    }
                    return unlit;
                case maskType.HERO_VIEWER:
                    return finder.targetHero != null && finder.targetHero.location == loc ? lit : unlit;
                case maskType.TRADE_ROUTE:
                    return finder.targetRoute != null && finder.targetRoute.path.Contains(loc) ? lit : unlit;
                case maskType.HOUSE:
                case maskType.TRAIT:
                case maskType.PREFERENCE:
                    if (ruler != null && matches(ruler))
                    {
                        return lit;
                    }
                    foreach (Unit u in loc.units)
                    {
                        if (u.person != null && matches(u.person))
                        {
                            return lit;
                        }
                    }
                    return unlit;
            }
            return Color.white;
        }

        /// <summary>
        /// Red grows with a value from 0 to 1.
        /// </summary>
        private Color scale(double v)
        {
            float f = (float)Math.Max(0, Math.Min(1, v));
            return new Color(0.3f + 0.7f * f, 0.3f * (1 - f), 0.3f * (1 - f));
        }

        /// <summary>
        /// Whether heroes at the location would see one of the player's agents: an agent is seen as
        /// far as a tenth of its profile reaches in steps (UA.getVisibleUnits). With an agent selected,
        /// only that agent counts.
        /// </summary>
        private bool seenFrom(Location loc)
        {
            foreach (Unit u in map.units)
            {
                if (u.isDead || !u.isCommandable() || (GraphicalMap.selectedUnit != null && u != GraphicalMap.selectedUnit))
                {
                    continue;
                }
                if (u.profile / 10 >= map.getStepDist(loc, u.location))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Relations with the nation of the selected location: its own land white, allies green,
        /// hostile orange, war red, the rest grey.
        /// </summary>
        private Color diplomacy(SocialGroup soc)
        {
            Hex sel = GraphicalMap.selectedHex;
            SocialGroup us = sel == null || sel.location == null ? null : sel.location.soc;
            if (us == null || soc == null)
            {
                return unlit;
            }
            if (soc == us)
            {
                return Color.white;
            }
            DipRel rel = us.getRel(soc);
            if (rel.state == DipRel.dipState.war)
            {
                return Color.red;
            }
            if (rel.state == DipRel.dipState.hostile)
            {
                return new Color(1f, 0.5f, 0f);
            }
            if (rel.state == DipRel.dipState.alliance)
            {
                return Color.green;
            }
            return Color.gray;
        }

        /// <summary>
        /// Whether the person is of the house, or has the trait or the preference, that the finder holds.
        /// The preference rows read "tag [strength]", as the finder writes them.
        /// </summary>
        private bool matches(Person p)
        {
            UIScrollThreats finder = map.world.ui.uiScrollables.scrollable_threats;
            if (mask == maskType.HOUSE)
            {
                return finder.targetHouse != null && p.house == finder.targetHouse;
            }
            if (finder.targetTrait == null)
            {
                return false;
            }
            if (mask == maskType.TRAIT)
            {
                foreach (Trait t in p.traits)
                {
                    if (Eleven.removeParenthesis(t.getName()) == finder.targetTrait)
                    {
                        return true;
                    }
                }
                return false;
            }
            List<int>[] lists = { p.extremeHates, p.hates, p.likes, p.extremeLikes };
            string[] strengths = { " [HATE]", " [dislike]", " [like]", " [LOVE]" };
            for (int i = 0; i < lists.Length; i++)
            {
                foreach (int tag in lists[i])
                {
                    if (Tags.getName(tag) + strengths[i] == finder.targetTrait)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
