/*
 * Fills a ranked-entry UI element from a sortable entry holding either an AN or a monster action.
 * It shows the name, the integer score and the icons, and keeps the entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_ANPerception : MonoBehaviour
    {
        public Text title;
        public Text value;
        public Image iconBack;
        public Image icon;
        public MonsterAction monsterAction;
        public AN action;
        public UIScroll_Locs.SortableAN srt;

        public void setTo(World world, UIScroll_Locs.SortableAN srt)
        {
            // A null action means the entry holds a monster action instead.
            if (srt.action != null)
            {
                this.action = srt.action;

                title.text = srt.action.getName();
                // The int cast truncates toward zero, so 3.9 shows as 3 and -0.5 shows as 0.
                value.text = "" + (int)srt.d;

                iconBack.sprite = srt.action.getIconBack();
                icon.sprite = srt.action.getIconFore();
            }
            else
            {
                this.monsterAction = srt.monsterActions;

                title.text = srt.monsterActions.getName();
                value.text = "" + (int)srt.d;

                iconBack.sprite = srt.monsterActions.getIconBack();
                icon.sprite = srt.monsterActions.getIconFore();
            }

            this.srt = srt;
        }
    }
}
