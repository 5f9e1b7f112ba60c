using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_Trait : MonoBehaviour
    {
        //Main parts of the UI that we'll be changing
        public Text title;

        public Trait trait;

        public PopupAgentLevelup levelup;

        //This should be called any time that this UI element needs updated
        public void setTo(World world, Trait trait)
        {
            title.text = trait.getName();
            this.trait = trait;
        }

        public void setTo(World world, Trait trait, PopupAgentLevelup levelup)
        {
            title.text = trait.getName();
            this.levelup = levelup;
            this.trait = trait;
        }

        public void bOnClick()
        {
            levelup.choose(trait);
        }

    }
}
