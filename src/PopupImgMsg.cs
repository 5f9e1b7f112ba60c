/*
 * Holds the widgets of an image-and-text message popup; dismiss closes it by removing it as a UI
 * blocker.
 */
using UnityEngine;
using UI = UnityEngine.UI;

namespace Assets.Code
{
    public class PopupImgMsg : MonoBehaviour
    {
        public UI.Text textBody;
        public UI.Text textFlavour;
        public UI.Button bDismiss;
        public UI.Image img;

        public UIMaster ui;

        public void dismiss()
        {
            ui.removeBlocker(gameObject);
        }
    }
}
