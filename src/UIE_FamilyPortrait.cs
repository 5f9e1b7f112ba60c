/*
 * A person's portrait in the family view, with an optional spouse portrait beside it. setTo fills
 * the main portrait and must run before onClick, which recentres the view on that person.
 * addSpouse reveals the spouse part, and onClickS recentres the view on the spouse.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_FamilyPortrait : MonoBehaviour
    {
        public Button bAgent;
        public Image portraitBack;
        public Text name;
        public Person p;
        public Person spouse;
        public UIMaster ui;

        public GameObject spouseObj;
        public Button bSpouse;
        public Image spouseBack;
        public PopupFamilyView famView;

        public void setTo(World world, Person person, PopupFamilyView popupFamilyView)
        {
            bAgent.image.sprite = person.getIconFore();
            portraitBack.sprite = person.getIconBack();
            name.text = person.getName();
            famView = popupFamilyView;
            p = person;
        }

        public void addSpouse(Person p2)
        {
            // A null spouse leaves the spouse object and the spouse field in whatever state they
            // had.
            if (p2 == null)
                return;

            spouse = p2;
            spouseObj.SetActive(true);
            bSpouse.image.sprite = p2.getIconFore();
            spouseBack.sprite = p2.getIconBack();
        }

        public void onClick()
        {
            famView.recentreOn(p);
        }

        public void onClickS()
        {
            famView.recentreOn(spouse);
        }
    }
}
