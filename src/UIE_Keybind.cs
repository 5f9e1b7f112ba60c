/*
 * One row in the keybinding popup: it shows an action's name and its currently mapped key, and a
 * click asks the popup to start rebinding that action.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_Keybind : MonoBehaviour
    {
        public Text title;
        public Text currentValue;
        public Image icon;
        public Image disabledMask;
        public Button button;
        public PopupKeybindsANW ui;
        public UIKeybinds.Action relevantAction;
        public World world;

        public void setTo(World world, string name, UIKeybinds.Action act, PopupKeybindsANW master)
        {
            title.text = name;
            this.world = world;
            relevantAction = act;

            // The label is read once here, so it shows the mapping as it was at setup time.
            currentValue.text = UIKeybinds.mappings[act].ToString();
            ui = master;
        }

        public void bClick()
        {
            ui.beginBinding(this);
        }
    }
}
