/*
 * Fills a ranked action entry with its name, integer score and icons. When given a settlement, it
 * also shows a disabled mask if that settlement has no ruler or the action is not valid for the
 * ruler there.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_ActionPerception : MonoBehaviour
    {
        public Text title;
        public Text value;
        public Image iconBack;
        public Image icon;
        public Image disabled;

        public Action action;
        public UIScroll_Locs.SortableAction srt;



        public void setTo(World world, UIScroll_Locs.SortableAction srt, SettlementHuman set)
        {
            this.action = srt.action;

            title.text = srt.action.getName();
            value.text = "" + (int)srt.d;

            iconBack.sprite = srt.action.getIconBack();
            icon.sprite = srt.action.getIconFore();

            // The mask is only ever switched on here. A reused element keeps a mask that was
            // already active.
            if (set.ruler == null)
            {
                disabled.gameObject.SetActive(true);
            }
            else
            {
                // validity is checked against the ruler as actor at this settlement.
                if (srt.action.valid(set.ruler, set) == false)
                {
                    disabled.gameObject.SetActive(true);
                }
            }

            this.srt = srt;
        }

        /// <summary>
        /// This overload has no settlement, so it never touches the disabled mask.
        /// </summary>
        public void setTo(World world, UIScroll_Locs.SortableAction srt)
        {
            this.action = srt.action;

            title.text = srt.action.getName();
            value.text = "" + (int)srt.d;

            iconBack.sprite = srt.action.getIconBack();
            icon.sprite = srt.action.getIconFore();

            this.srt = srt;
        }
    }
}
