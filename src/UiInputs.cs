using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Code
{
    /// <summary>
    /// The game's key input. Popups that read keys themselves (key binding) set disable while open.
    /// Keys are read through UIKeybinds.mappings; mouse clicks on the map go to GraphicalMap. Both
    /// wait while a popup is open, as the popup covers the game, and there is no game input at the
    /// menus.
    /// </summary>
    public class UiInputs : MonoBehaviour
    {
        public bool disable;
        public World world;

        private static Dictionary<UIKeybinds.Action, MapMaskManager.maskType> masks = new Dictionary<UIKeybinds.Action, MapMaskManager.maskType>
        {
            { UIKeybinds.Action.MASK_NATION, MapMaskManager.maskType.NATION },
            { UIKeybinds.Action.MASK_PROVINCE, MapMaskManager.maskType.PROFILE },
            { UIKeybinds.Action.MASK_INTERNATIONAL_DIPLOMACY, MapMaskManager.maskType.INTERNATIONAL },
            { UIKeybinds.Action.MASK_INFILTRATION, MapMaskManager.maskType.INFILTRATION },
            { UIKeybinds.Action.MASK_AWARENESS, MapMaskManager.maskType.AWARENESS },
            { UIKeybinds.Action.MASK_MODIFIER_VIEWER, MapMaskManager.maskType.MODIFIER_VIEWER },
            { UIKeybinds.Action.MASK_POI_FINDER, MapMaskManager.maskType.POI_VIEWER },
            { UIKeybinds.Action.MASK_HERO_FINDER, MapMaskManager.maskType.HERO_VIEWER },
            { UIKeybinds.Action.MASK_TRADE_ROUTES, MapMaskManager.maskType.TRADE_ROUTE },
            { UIKeybinds.Action.MASK_TRAITS, MapMaskManager.maskType.TRAIT },
            { UIKeybinds.Action.MASK_PREFERENCE, MapMaskManager.maskType.PREFERENCE },
            { UIKeybinds.Action.MASK_HOUSE, MapMaskManager.maskType.HOUSE },
            { UIKeybinds.Action.MASK_SHADOW, MapMaskManager.maskType.SHADOW },
            { UIKeybinds.Action.MASK_RULER_SHADOW, MapMaskManager.maskType.RULER_SHADOW },
            { UIKeybinds.Action.MASK_CLEAR_MASKS, MapMaskManager.maskType.NONE },
        };

        public void Start()
        {
            world.ui.uiTopRight.cheatField.gameObject.SetActive(false);
            world.ui.uiTopRight.cheatField.onEndEdit.AddListener(takeCommand);
        }

        public void Update()
        {
            if (disable || world.map == null || !world.ui.uiTopRight.gameObject.activeSelf || world.ui.blocker != null)
            {
                return;
            }
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
            {
                PointerEventData cursor = new PointerEventData(EventSystem.current);
                cursor.pointerId = -1;
                cursor.position = Input.mousePosition;
                List<RaycastResult> results = new List<RaycastResult>();
                EventSystem.current.RaycastAll(cursor, results);
                Hex hex = GraphicalMap.hexUnderPointer(results);
                if (hex != null && Input.GetMouseButtonDown(0))
                {
                    GraphicalMap.leftClick(hex);
                }
                else if (hex != null)
                {
                    GraphicalMap.rightClick(hex);
                }
            }

            InputField console = world.ui.uiTopRight.cheatField;
            // The debug console opens and closes on F12; no key binding names it.
            if (Input.GetKeyDown(KeyCode.F12))
            {
                console.text = "";
                console.gameObject.SetActive(!console.gameObject.activeSelf);
            }
            // While the console is open the keys are typed into it, not taken as shortcuts.
            if (console.gameObject.activeSelf)
            {
                return;
            }

            if (pressed(UIKeybinds.Action.PAN_UP)) GraphicalMap.pan(0, 1);
            if (pressed(UIKeybinds.Action.PAN_DOWN)) GraphicalMap.pan(0, -1);
            if (pressed(UIKeybinds.Action.PAN_LEFT)) GraphicalMap.pan(-1, 0);
            if (pressed(UIKeybinds.Action.PAN_RIGHT)) GraphicalMap.pan(1, 0);
            if (pressed(UIKeybinds.Action.ZOOM_IN)) GraphicalMap.zoom(1.25f);
            if (pressed(UIKeybinds.Action.ZOOM_OUT)) GraphicalMap.zoom(0.8f);
            if (pressed(UIKeybinds.Action.NEXT_AGENT)) stepAgent(1);
            if (pressed(UIKeybinds.Action.PREV_AGENT)) stepAgent(-1);
            if (pressed(UIKeybinds.Action.PASS_TURN)) passTurn();
            if (pressed(UIKeybinds.Action.CHANGE_TAB)) world.ui.uiScrollables.tabPressed();
            foreach (KeyValuePair<UIKeybinds.Action, MapMaskManager.maskType> view in masks)
            {
                if (pressed(view.Key))
                {
                    world.map.masker.mask = view.Value;
                    world.ui.checkData();
                    GraphicalMap.checkData();
                }
            }
            if (pressed(UIKeybinds.Action.NEXT_TURN)) endTurn();
        }

        /// <summary>
        /// The console's line, when its edit ends: the field empties and stays open for the next one, and the
        /// map shows what the command changed.
        /// </summary>
        public void takeCommand(string command)
        {
            world.ui.uiTopRight.cheatField.text = "";
            if (command == "")
            {
                return;
            }
            Cheat.takeCommand(world.map, command);
            if (GraphicalMap.selectedUnit != null && GraphicalMap.selectedUnit.isDead)
            {
                GraphicalMap.selectedUnit = null;
            }
            world.ui.checkData();
            GraphicalMap.checkData();
        }

        private static bool pressed(UIKeybinds.Action action)
        {
            return Input.GetKeyDown(UIKeybinds.mappings[action]);
        }

        /// <summary>
        /// Selects the next (or previous) of the player's agents after the selected one, and turns the
        /// view to it, as a click on its roster portrait does.
        /// </summary>
        public void stepAgent(int step)
        {
            world.map.overmind.calculateAgentsUsed();
            List<Unit> agents = world.map.overmind.agents;
            if (agents.Count == 0)
            {
                return;
            }
            int i = agents.IndexOf(GraphicalMap.selectedUnit);
            if (i == -1)
            {
                i = step > 0 ? -1 : 0;
            }
            Unit agent = agents[(i + step + agents.Count) % agents.Count];
            GraphicalMap.selectedUnit = agent;
            GraphicalMap.panTo(agent);
            world.ui.checkData();
        }

        /// <summary>
        /// The selected agent does nothing this turn.
        /// </summary>
        public void passTurn()
        {
            Unit unit = GraphicalMap.selectedUnit;
            if (unit != null && unit.isCommandable() && !unit.isDead)
            {
                unit.task = new Task_PassTurn();
                world.ui.checkData();
            }
        }

        /// <summary>
        /// The selector box's Confirm: the selector gets the target the box shows (the selected unit, else the
        /// selected hex) and ends.
        /// </summary>
        public void confirmSelector()
        {
            world.selector.onClick(GraphicalMap.selectedHex, GraphicalMap.selectedUnit);
            world.ui.checkData();
            GraphicalMap.checkData();
        }

        public void cancelSelector()
        {
            world.selector.cancel();
            world.ui.checkData();
        }

        /// <summary>
        /// Ends the player's turn: the world takes its turn, then the panels and the map show the new
        /// one. A popup still open has to be dealt with first.
        /// </summary>
        public void endTurn()
        {
            if (world.ui.blocker != null)
            {
                return;
            }
            world.audioStore.playClick();
            world.map.turnTick();
            if (GraphicalMap.selectedUnit != null && GraphicalMap.selectedUnit.isDead)
            {
                GraphicalMap.selectedUnit = null;
            }
            world.ui.checkData();
            GraphicalMap.checkData();
        }
    }
}
