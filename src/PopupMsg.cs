/*
 * A plain message popup; dismiss and the dismiss key both remove its blocker from UIMaster.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class PopupMsg : MonoBehaviour, UI_Dismissable
    {
        public Text text;
        public Button bDismiss;
        public UIMaster ui;

        public void dismiss()
        {
            ui.removeBlocker(gameObject);
        }
        public void dismissKeyHit()
        {
            dismiss();
        }
    }
}
