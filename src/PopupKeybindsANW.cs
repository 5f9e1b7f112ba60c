/*
 * Shows a popup of rebindable controls and captures a new key for one control at a time. populate
 * adds one keybind row per game action to content and gives each row this popup. beginBinding
 * marks a row as pending and shows "..." in it. While a row is pending, OnGUI takes the next key
 * event, stores it in UIKeybinds.mappings under the row's action and shows the key's name. dismiss
 * sets ui.uiInputs.disable to false, saves through PopupIOOptions.saveState and removes the
 * popup's blocker.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class PopupKeybindsANW : MonoBehaviour
    {
        public Text title;
        public Text flavour;
        public Text desc;
        public Text restriction;
        public Button bDismiss;
        public UIMaster ui;
        public RectTransform content;

        /// <summary>
        /// The row waiting for a key, or null when no capture is running; beginBinding overwrites
        /// it, so only one row is ever pending.
        /// </summary>
        public UIE_Keybind currentlyBinding = null;


        public void dismiss()
        {
            ui.uiInputs.disable = false;
            PopupIOOptions.saveState();
            ui.removeBlocker(gameObject);
        }

        /// <summary>
        /// Unity can call OnGUI several times per frame, once per event, so each call must filter
        /// for a keyboard event while a row is pending. e.isKey is true for both key down and key
        /// up, and whichever key event comes first ends the capture.
        /// </summary>
        public void OnGUI()
        {
            if (currentlyBinding == null)
                return;
            var e = Event.current;
            if (!e.isKey)
                return;
            // These keys are swallowed: the capture stays pending and the row keeps showing "...".
            // Only the left-hand Shift, Control and Alt are listed, so the right-hand ones fall
            // through and get bound like any other key.
            switch(e.keyCode)
            {
                case KeyCode.Backspace: //thou shalt not pass
                case KeyCode.PageDown:
                case KeyCode.LeftShift:
                case KeyCode.LeftControl:
                case KeyCode.LeftAlt:
                    return;
                // Escape cancels the capture. The row text is rewritten from the unchanged mapping
                // and the pending row is cleared.
                case KeyCode.Escape: //reset
                    {
                        currentlyBinding.currentValue.text = UIKeybinds.mappings[currentlyBinding.relevantAction] + "";
                        currentlyBinding = null;
                        return;
                    }
            }
            // Any other key replaces the mapping. Concatenating with "" turns the KeyCode into its
            // enum name, so pressing W stores KeyCode.W and the row shows "W".
            UIKeybinds.mappings[currentlyBinding.relevantAction] = e.keyCode;
            currentlyBinding.currentValue.text = UIKeybinds.mappings[currentlyBinding.relevantAction] + "";
            // Clearing the pending row makes OnGUI ignore later key events until beginBinding is
            // called again.
            currentlyBinding = null;
        }

        /// <summary>
        /// Starts a capture for binder. The "..." placeholder stays until OnGUI binds a key or
        /// Escape restores the old name.
        /// </summary>
        public void beginBinding(UIE_Keybind binder)
        {
            this.currentlyBinding = binder;
            binder.currentValue.text = "...";
        }

        /// <summary>
        /// Each row is instantiated from the uieKeybinds prefab as a child of content, in the order
        /// of these calls. setTo receives the label, the action and this popup. Calling populate
        /// again would add a second full set of rows.
        /// </summary>
        public void populate()
        {
            var entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "Camera Up", UIKeybinds.Action.PAN_UP, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "Camera Down", UIKeybinds.Action.PAN_DOWN, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "Camera Left", UIKeybinds.Action.PAN_LEFT, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "Camera Right", UIKeybinds.Action.PAN_RIGHT, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "Zoom In", UIKeybinds.Action.ZOOM_IN, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "Zoom Out", UIKeybinds.Action.ZOOM_OUT, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "Next Agent", UIKeybinds.Action.NEXT_AGENT, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "Previous Agent", UIKeybinds.Action.PREV_AGENT, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "End Turn", UIKeybinds.Action.NEXT_TURN, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "Dismiss Message", UIKeybinds.Action.DISMISS_POPUP, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "Agent Pass Turn", UIKeybinds.Action.PASS_TURN, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "Switch Tabs", UIKeybinds.Action.CHANGE_TAB, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);

            // The rest are map view rows. Labels do not always match action names: "View: Profile"
            // drives MASK_PROVINCE and "Close View" drives MASK_CLEAR_MASKS.
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "View: Nation", UIKeybinds.Action.MASK_NATION, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "View: Profile", UIKeybinds.Action.MASK_PROVINCE, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "View: Diplomacy", UIKeybinds.Action.MASK_INTERNATIONAL_DIPLOMACY, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "View: Infiltration", UIKeybinds.Action.MASK_INFILTRATION, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "View: Awareness", UIKeybinds.Action.MASK_AWARENESS, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "View: Modifiers", UIKeybinds.Action.MASK_MODIFIER_VIEWER, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "View: Points of Interest", UIKeybinds.Action.MASK_POI_FINDER, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "View: Heroes", UIKeybinds.Action.MASK_HERO_FINDER, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "View: Trade Routes", UIKeybinds.Action.MASK_TRADE_ROUTES, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "View: Traits", UIKeybinds.Action.MASK_TRAITS, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "View: Preferences", UIKeybinds.Action.MASK_PREFERENCE, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "View: House", UIKeybinds.Action.MASK_HOUSE, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "View: Shadow", UIKeybinds.Action.MASK_SHADOW, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "View: Ruler Shadow", UIKeybinds.Action.MASK_RULER_SHADOW, this);
            entry = Instantiate(ui.world.prefabStore.uieKeybinds, content);
            entry.GetComponent<UIE_Keybind>().setTo(ui.world, "Close View", UIKeybinds.Action.MASK_CLEAR_MASKS, this);

        }
    }

}
