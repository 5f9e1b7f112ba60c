/*
 * Fills a popup announcing that a unit finished a challenge and offers two ways to close it:
 * plainly, or by panning the map to the unit and selecting it. Both ways remove the popup through
 * the shared ui reference, which must be set before populate is called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class PopupChallengeComplete : MonoBehaviour, UI_Dismissable
    {
        public Text textBody;
        public Text textFlavour;
        public Image unitFore;
        public Image unitBack;
        public Button bDismiss;
        public Image img;

        public UIMaster ui;
        public Unit unit;

        public void populate(Unit u, Challenge c, int imgCode = 0, string msg = "", string flavour = "")
        {
            unitFore.sprite = u.getPortraitForeground();
            unitBack.sprite = u.getPortraitBackground();
            unit = u;

            // Only code 1 changes the image; any other code leaves img's current sprite in place.
            if (imgCode == 1) //volcano
            {
                img.sprite = ui.world.textureStore.boxImg_volcano;
            }

            textBody.text = u.getName() + " completes: " + c.getName() + "\n" + msg;
            textFlavour.text = flavour;
        }

        public void dismiss()
        {
            ui.removeBlocker(gameObject);
        }

        public void dismissGoto()
        {
            // If the unit's person has a unit, that unit is panned to and selected instead.
            if (unit.person != null && unit.person.unit != null)
            {
                unit = unit.person.unit;
            }

            if (unit.isDead)
            {

            }
            else
            {
                GraphicalMap.panTo(unit);
                GraphicalMap.selectedUnit = unit;
                GraphicalMap.selectedHex = unit.location.hex;
                ui.removeBlocker(gameObject);
            }
            
        }

        /// <summary>
        /// A key press closes the popup without panning the map.
        /// </summary>
        public void dismissKeyHit()
        {
            dismiss();
        }
    }
}
