using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    /// <summary>
    /// A list to choose one entry from. A click on an entry hands it its click and closes the list;
    /// dismissing it chooses none, which the receiver hears as cancelled.
    /// </summary>
    public class PopupScrollSet : MonoBehaviour, UI_Dismissable
    {
        public Text title;
        public Text body;
        public RectTransform content;
        public Button bDismiss;
        public UIMaster ui;
        public SelectClickReceiver receiver;
        public float listHeight;

        /// <summary>
        /// Entries stack down the list in the order they are added, each as tall as it says.
        /// </summary>
        public void add(PopupScrollable entry)
        {
            entry.setTargetY(-listHeight);
            listHeight += entry.ySize();
        }

        public void choose(PopupScrollable entry)
        {
            entry.clicked(ui.world.map);
            ui.removeBlocker(gameObject);
        }

        public void dismiss()
        {
            // A list with no receiver (the saved maps) just closes.
            if (receiver != null)
            {
                receiver.cancelled();
            }
            ui.removeBlocker(gameObject);
        }

        public void dismissKeyHit()
        {
            dismiss();
        }
    }
}
