/*
 * Holds the single key table that both UIMaster and UiInputs read. UIMaster reads it for the
 * dismiss key, and UiInputs looks up each action every frame. Because mappings is public, static
 * and mutable, a change to it applies everywhere straight away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Keeps no state apart from mappings.
    /// </summary>
    public static class UIKeybinds
    {
        /// <summary>
        /// The mask actions come in the same order as their keys in mappings, from Alpha1 to Alpha0
        /// and then F1 to F4. A lookup for an action with no entry in mappings throws
        /// KeyNotFoundException.
        /// </summary>
        public enum Action { PAN_UP, PAN_DOWN, PAN_LEFT, PAN_RIGHT, ZOOM_IN, ZOOM_OUT, NEXT_AGENT, PREV_AGENT, NEXT_TURN, DISMISS_POPUP, PASS_TURN, CHANGE_TAB, MASK_NATION, MASK_PROVINCE, MASK_INTERNATIONAL_DIPLOMACY, MASK_INFILTRATION, MASK_AWARENESS, MASK_MODIFIER_VIEWER, MASK_POI_FINDER, MASK_HERO_FINDER, MASK_TRADE_ROUTES, MASK_TRAITS, MASK_PREFERENCE, MASK_HOUSE, MASK_SHADOW, MASK_RULER_SHADOW, MASK_CLEAR_MASKS }

        /// <summary>
        /// Every action has a key (the key-binding rows throw otherwise). The map views sit on the number
        /// keys, as the views hint tells the player, and the views past ten on F1 to F4.
        /// </summary>
        public static Dictionary<UIKeybinds.Action, KeyCode> mappings = new Dictionary<UIKeybinds.Action, KeyCode>
        {
            { Action.PAN_UP, KeyCode.W },
            { Action.PAN_DOWN, KeyCode.S },
            { Action.PAN_LEFT, KeyCode.A },
            { Action.PAN_RIGHT, KeyCode.D },
            { Action.ZOOM_IN, KeyCode.E },
            { Action.ZOOM_OUT, KeyCode.Q },
            { Action.NEXT_AGENT, KeyCode.X },
            { Action.PREV_AGENT, KeyCode.Z },
            { Action.NEXT_TURN, KeyCode.Return },
            { Action.DISMISS_POPUP, KeyCode.Escape },
            { Action.PASS_TURN, KeyCode.Space },
            { Action.CHANGE_TAB, KeyCode.Tab },
            { Action.MASK_NATION, KeyCode.Alpha1 },
            { Action.MASK_PROVINCE, KeyCode.Alpha2 },
            { Action.MASK_INTERNATIONAL_DIPLOMACY, KeyCode.Alpha3 },
            { Action.MASK_INFILTRATION, KeyCode.Alpha4 },
            { Action.MASK_AWARENESS, KeyCode.Alpha5 },
            { Action.MASK_MODIFIER_VIEWER, KeyCode.Alpha6 },
            { Action.MASK_POI_FINDER, KeyCode.Alpha7 },
            { Action.MASK_HERO_FINDER, KeyCode.Alpha8 },
            { Action.MASK_TRADE_ROUTES, KeyCode.Alpha9 },
            { Action.MASK_TRAITS, KeyCode.Alpha0 },
            { Action.MASK_PREFERENCE, KeyCode.F1 },
            { Action.MASK_HOUSE, KeyCode.F2 },
            { Action.MASK_SHADOW, KeyCode.F3 },
            { Action.MASK_RULER_SHADOW, KeyCode.F4 },
            { Action.MASK_CLEAR_MASKS, KeyCode.BackQuote },
        };
    }
}
