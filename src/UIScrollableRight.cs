/*
 * Chooses which of three panel sets the right-hand scroll area shows, based on the current map
 * selection, and handles the filter, view and tab buttons that drive it. checkData gives priority
 * to a selected unit, then to a hex without a location, and otherwise shows the location panels.
 * Each filter button stores a value in a shared static field and then calls checkData. Each view
 * button changes the map's mask and then refreshes both the main UI and the map.
 */
using Assets.Code;
using UnityEngine;

namespace Assets.Code
{
    public class UIScrollableRight : MonoBehaviour
    {
        public UIMaster master;

        //Sets of panels
        public UIScrollThreats scrollable_threats;
        public UIScroll_Locs scrollable_locs;
        public UIScroll_Unit scrollable_unit;

        //Side panels
        public UISideChallengeDetails sideChallengeDetails;
        public UISideModifierDetails sideModifierDetails;

        /// <summary>
        /// Static, so every instance shares this value and it persists while panels switch. It
        /// starts at -1, and bFilter6 restores -1. The button numbers do not map to the values in
        /// order: bFilter1 sets 3, bFilter2 sets 2, bFilter3 sets 4, bFilter4 sets 0 and bFilter5
        /// sets 1.
        /// </summary>
        public static int challengeStatFilter = -1;

        //Events
        public void checkData()
        {
            // A selected unit takes priority over any selected hex, so the unit panel shows even
            // when a hex is also selected. This branch does not touch the two side detail panels,
            // so they keep their current state.
            if (GraphicalMap.selectedUnit != null)
            {
                scrollable_threats.gameObject.SetActive(false);
                scrollable_unit.gameObject.SetActive(true);
                scrollable_locs.gameObject.SetActive(false);
                scrollable_unit.checkData();

                return;
            }

            // Reached only when no unit is selected. A hex without a location is handled the same
            // as no hex at all, so the threat list is shown.
            if (GraphicalMap.selectedHex == null || GraphicalMap.selectedHex.location == null)
            {
                scrollable_threats.gameObject.SetActive(true);
                scrollable_locs.gameObject.SetActive(false);
                scrollable_unit.gameObject.SetActive(false);
                sideChallengeDetails.gameObject.SetActive(false);
                sideModifierDetails.gameObject.SetActive(false);
                scrollable_threats.checkData();
                return;
            }

            if (GraphicalMap.selectedHex != null)
            {
                scrollable_threats.gameObject.SetActive(false);
                scrollable_locs.gameObject.SetActive(true);
                scrollable_unit.gameObject.SetActive(false);
                sideChallengeDetails.gameObject.SetActive(false);
                sideModifierDetails.gameObject.SetActive(false);
                scrollable_locs.checkData();
            }
        }

        /// <summary>
        /// The filter buttons only store a value and refresh the display.
        /// </summary>
        public void bFilter1()
        {
            challengeStatFilter = 3;
            checkData();
        }

        public void bFilter2()
        {
            challengeStatFilter = 2;
            checkData();
        }

        public void bFilter3()
        {
            challengeStatFilter = 4;
            checkData();
        }

        public void bFilter4()
        {
            challengeStatFilter = 0;
            checkData();
        }

        public void bFilter5()
        {
            challengeStatFilter = 1;
            checkData();
        }

        public void bFilter6()
        {
            challengeStatFilter = -1;
            checkData();
        }

        public void bView1()
        {
            // Setting the mask alone does not redraw anything. Every view button calls
            // master.checkData and then GraphicalMap.checkData.
            master.world.map.masker.mask = MapMaskManager.maskType.NATION;
            master.checkData();
            GraphicalMap.checkData();
        }

        public void bView2()
        {
            master.world.map.masker.mask = MapMaskManager.maskType.PROFILE;
            master.checkData();
            GraphicalMap.checkData();
        }

        public void bView3()
        {
            master.world.map.masker.mask = MapMaskManager.maskType.INTERNATIONAL;
            master.checkData();
            GraphicalMap.checkData();
        }

        public void bView4()
        {
            master.world.map.masker.mask = MapMaskManager.maskType.AWARENESS;
            master.checkData();
            GraphicalMap.checkData();
        }

        public void bView5()
        {
            master.world.map.masker.mask = MapMaskManager.maskType.INFILTRATION;
            master.checkData();
            GraphicalMap.checkData();
        }

        public void bView6()
        {
            master.world.map.masker.mask = MapMaskManager.maskType.MODIFIER_VIEWER;
            master.checkData();
            GraphicalMap.checkData();
        }

        public void bView7()
        {
            master.world.map.masker.mask = MapMaskManager.maskType.POI_VIEWER;
            master.checkData();
            GraphicalMap.checkData();
        }

        public void bView8()
        {
            master.world.map.masker.mask = MapMaskManager.maskType.HERO_VIEWER;
            master.checkData();
            GraphicalMap.checkData();
        }

        public void bView9()
        {
            master.world.map.masker.mask = MapMaskManager.maskType.NONE;
            master.checkData();
            GraphicalMap.checkData();
        }

        public void tabPressed()
        {
            // Both panels receive the tab press, whether or not they are currently active.
            scrollable_unit.bToggleMode();
            scrollable_locs.tabPressed();
        }
    }
}
