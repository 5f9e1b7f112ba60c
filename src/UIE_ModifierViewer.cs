/*
 * A row that shows a property, a subsettlement or an agent by its icon and name. Each setTo
 * overload fills only its own exemplar field. click pins a shown property or subsettlement in the
 * threats list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_ModifierViewer : MonoBehaviour
    {
        public Text title;
        public Image icon;
        public Property exemplar;
        public Subsettlement subExemplar;
        public UA heroExamplar;

        public void setTo(World world, Property example)
        {
            exemplar = example;
            icon.sprite = exemplar.getSprite(world);
            title.text = exemplar.getName();
        }
        public void setTo(World world, Subsettlement example)
        {
            subExemplar = example;
            icon.sprite = subExemplar.getIcon();
            title.text = subExemplar.getName();
        }

        public void setTo(World world, UA example)
        {
            heroExamplar = example;
            icon.sprite = example.getPortraitForeground();
            title.text = example.getName();
        }

        /// <summary>
        /// The two checks are independent, so a row holding both exemplars pins both, and an agent
        /// row does nothing on click.
        /// </summary>
        public void click()
        {
            if (exemplar != null)
            {
                World.self.ui.uiScrollables.scrollable_threats.pinnedProperty = exemplar;
            }

            if( subExemplar != null)
            {
                World.self.ui.uiScrollables.scrollable_threats.pinnedSub = subExemplar;
            }
        }
    }
}
