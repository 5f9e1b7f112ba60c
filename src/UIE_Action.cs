/*
 * Fills a UI element's title, short description and icons from an Action and keeps that Action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_Action : MonoBehaviour
    {
        public Text title;
        public Text shortDesc;
        public Image iconBack;
        public Image icon;

        public Action action;

        /// <summary>
        /// The world parameter is not read.
        /// </summary>
        public void setTo(World world, Action pr)
        {
            this.action = pr;

            title.text = pr.getName();
            shortDesc.text = pr.getShortDesc();

            iconBack.sprite = pr.getIconBack();
            icon.sprite = pr.getIconFore();
        }
    }
}
