/*
 * A row for one family member in the family popup. setTo shows the full name and portrait and
 * greys out dead people. bCast pans to the person, selects their unit or the location they rule,
 * and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_PersonFromFamily : MonoBehaviour
    {
        public Text title;
        public Image icon;
        public Image iconBack;
        public Image disabledMask;
        public Button button;
        public Person target;
        public PopupFamilyView ui;
        public bool castable;
        public World world;

        public void setTo(World world, PopupFamilyView ui, Person person)
        {
            title.text = person.getFullName();
            target= person;
            this.ui = ui;
            this.world = world;
            icon.sprite = person.getIconFore();
            iconBack.sprite = person.getIconBack();
            disabledMask.gameObject.SetActive(person.isDead);
        }

        public void bCast()
        {
            // When castable is true, the click does nothing; setTo does not set this flag.
            if(castable)
            {
                return;
            }
            GraphicalMap.panTo(target.getLocation());

            if (target.unit != null)
            {
                GraphicalMap.selectedUnit = target.unit;
            }
            else if(target.rulerOf != -1)
            {
                // rulerOf is used as an index into the map's locations. The selected unit is
                // cleared so that the location is the selection shown.
                GraphicalMap.selectedHex = target.map.locations[target.rulerOf].hex;
                GraphicalMap.selectedUnit = null;
            }

            world.ui.removeBlocker(ui.gameObject);
        }
    }
}
