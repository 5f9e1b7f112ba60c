/*
 * Fills a UI element's title, short description and two icon sprites from either an AN or a
 * MonsterAction. Only the field for the given kind is stored; the other keeps its prior value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_AN : MonoBehaviour
    {
        public Text title;
        public Text shortDesc;
        public Image iconBack;
        public Image icon;

        public MonsterAction monsterAction;
        public AN action;

        public void setTo(World world, AN pr)
        {
            this.action = pr;

            title.text = pr.getName();
            shortDesc.text = pr.getShortDesc();

            iconBack.sprite = pr.getIconBack();
            icon.sprite = pr.getIconFore();
        }

        /// <summary>
        /// The world argument is unused in both overloads.
        /// </summary>
        public void setTo(World world, MonsterAction pr)
        {
            this.monsterAction = pr;

            title.text = pr.getName();
            shortDesc.text = pr.getShortDesc();

            iconBack.sprite = pr.getIconBack();
            icon.sprite = pr.getIconFore();
        }
    }
}
