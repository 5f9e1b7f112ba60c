/*
 * A hint popup that can close either once or with the map's hints switched off; the dismiss key
 * only closes it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class PopupMsgHint : MonoBehaviour, UI_Dismissable
    {
        public Text text;
        public Text title;
        public Button bDismiss;
        public Button bDismissAll;
        public UIMaster ui;

        public void dismiss()
        {
            ui.removeBlocker(gameObject);
        }

        /// <summary>
        /// Sets the hint system's disabled flag before closing; nothing here sets it back.
        /// </summary>
        public void dismissDisableHints()
        {
            ui.world.map.hintSystem.disabled = true;
            ui.removeBlocker(gameObject);
        }
        public void dismissKeyHit()
        {
            dismiss();
        }
    }
}
