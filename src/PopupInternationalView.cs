/*
 * Lists how a society relates to other groups. populate gathers every other group on the map that
 * has normal diplomacy and is not gone, then sorts them with this object as comparer and creates
 * one relation row per group. us must be set before sorting, because Compare orders groups by
 * their step distance from it, nearest first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UI = UnityEngine.UI;

namespace Assets.Code
{


    public class PopupInternationalView : MonoBehaviour, IComparer<SocialGroup>
    {
        public UI.Text title;
        public UI.Text flavour;
        public UI.Text desc;
        public UI.Text restriction;
        public UI.Button bDismiss;
        public UIMaster ui;

        public SocialGroup us;

        public RectTransform content;

        public GameObject boxImg;
        public UI.Image img;



        public void Update()
        {
        }

        public void dismiss()
        {
            ui.removeBlocker(gameObject);
        }

        public void populate(Society soc)
        {
            // ui is overwritten with the society's world UI before any rows are built.
            ui = soc.map.world.ui;
            us = soc;

            bool inEditor = Application.isEditor;

            List<SocialGroup> socs = new List<SocialGroup>();
            foreach (SocialGroup x in soc.map.socialGroups)
            {
                if (!x.hasNormalDiplomacy())
                    continue;
                if (x.isGone())
                    continue;
                // A group listed twice throws only in the editor; in a build the repeat is
                // skipped.
                if (socs.Contains(x))
                {
                    if (inEditor)
                    {
                        throw new System.Exception("Assertion failed: Duplicate societies: " + x.getName());
                    }
                    continue;
                }
                if (x == soc)
                    continue;
                socs.Add (x);
            }
            socs.Sort(this);

            foreach (SocialGroup x in socs)
            {
                GameObject ge = MonoBehaviour.Instantiate(ui.world.prefabStore.uieInternationalView, content);
                ge.GetComponent<UIE_InternationalRelation>().setTo(ui.world, soc, x);
            }
        }

        /// <summary>
        /// Equal distances return 0, and List.Sort is unstable, so groups at the same distance have
        /// no fixed order.
        /// </summary>
        public int Compare(SocialGroup x, SocialGroup y)
        {
            int d1 = us.map.getStepDist(us, x);
            int d2 = us.map.getStepDist(us, y);
            if (d1 < d2)
                return -1;
            if (d1 > d2)
                return 1;
            return 0;
        }
    }
}
