using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_Subsettlement : MonoBehaviour
    {
        //Main parts of the UI that we'll be changing
        public Text title;
        public Text infiltratedText;
        public Image icon;

        // The subsettlement that this UI element will symbolize
        public Subsettlement property;

        //This should be called any time that this UI element needs updated
        public void setTo(World world, Subsettlement pr)
        {
            // The text and icon are copied once, so call this again after the subsettlement
            // changes.
            property = pr;
            title.text = pr.getName();
            icon.sprite = pr.getIcon();
            infiltratedText.text = pr.getIconText();
        }
    }
}
