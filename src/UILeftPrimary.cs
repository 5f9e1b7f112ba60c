/*
 * Drives the left side panel of the game UI. Every tenth frame, Update raycasts the mouse position
 * through the event system and hands the hits to the top-right and top-left panels. checkData
 * picks one left subpanel from GraphicalMap's current selection and refreshes the agent roster and
 * the map-mask title. bFlagButton masks the map to the selected society, pans to its capital and
 * asks the master to refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Assets.Code
{
    public class UILeftPrimary : MonoBehaviour
    {
        public UIMaster master;

        public UILeftUnit uiUnit;
        public UILeftLocation uiLocation;
        public UILeftArmy uiArmy;
        public UILeftAgentRoster uiAgentRoster;

        public GameObject sidePerson;

        public Button powerButton;
        public Text powerButtonText;

        public GameObject mapMaskNameBlock;
        public Text mapMaskName;

        public GameObject smallDescBox;

        public void Start()
        {

        }

        /// <summary>
        /// Frame counter that Update increments and uses to throttle raycasting.
        /// </summary>
        public long tick;

        /// <summary>
        /// Reused hit buffer, cleared and refilled on each throttled pass rather than reallocated.
        /// </summary>
        public List<RaycastResult> results = new List<RaycastResult>();

        public void Update()
        {
            tick++;
            // Runs on ticks 10, 20, 30 and so on, so raycasts happen on one frame in ten.
            if (tick % 10 == 0)
            {
                // The list is cleared before the blocker check, so while master.blocker is set
                // both top panels receive an empty list.
                results.Clear();
                {
                    //tracking mouse position for raycasts
                    if (master.blocker == null)
                    {
                        PointerEventData cursor = new PointerEventData(EventSystem.current);
                        cursor.pointerId = -1;
                        cursor.position = Input.mousePosition;
                        EventSystem.current.RaycastAll(cursor, results);
                    }

                    master.uiTopRight.raycastResultsIn(results);
                    master.uiTopLeft.raycastResultsIn(results);
                }
            }
        }

        public void checkData()
        {
            Hex hex = GraphicalMap.selectedHex;

            if (GraphicalMap.selectedUnit != null)
            {
                // UM units get the army panel and every other unit gets the generic unit panel.
                if (GraphicalMap.selectedUnit is UM um)
                {
                    uiArmy.gameObject.SetActive(true);
                    uiUnit.gameObject.SetActive(false);
                    uiLocation.gameObject.SetActive(false);


                    // Resetting to -1 clears any ruler picked in the location view once the
                    // selection moves off a location.
                    uiLocation.clickedRulerIndex = -1;
                    // While a detail panel is showing, the roster is shifted to (400, -75); the
                    // empty-selection branch moves it back to (0, 0).
                    uiAgentRoster.gameObject.transform.localPosition = new Vector3(400, -75);
                    sidePerson.SetActive(false);

                    uiArmy.setTo(um);
                }
                else
                {
                    uiUnit.gameObject.SetActive(true);
                    uiArmy.gameObject.SetActive(false);
                    uiLocation.gameObject.SetActive(false);

                    uiLocation.clickedRulerIndex = -1;
                    uiAgentRoster.gameObject.transform.localPosition = new Vector3(400, -75);
                    sidePerson.SetActive(false);

                    uiUnit.setTo(GraphicalMap.selectedUnit);
                }
            }
            else if (hex != null && hex.location != null)
            {
                uiLocation.gameObject.SetActive(true);
                uiArmy.gameObject.SetActive(false);
                uiUnit.gameObject.SetActive(false);


                uiAgentRoster.gameObject.transform.localPosition = new Vector3(400, -75);
                sidePerson.SetActive(false);

                // This branch leaves clickedRulerIndex unchanged, so a ruler chosen earlier stays
                // picked while the location view refreshes.
                uiLocation.setTo(hex.location);
            }
            else
            {
                uiLocation.gameObject.SetActive(false);
                uiArmy.gameObject.SetActive(false);
                uiUnit.gameObject.SetActive(false);

                // Only this branch activates the roster and hides smallDescBox; the other branches
                // just reposition the roster.
                uiAgentRoster.gameObject.SetActive(true);
                uiAgentRoster.gameObject.transform.localPosition = new Vector3(0, 0);
                sidePerson.SetActive(false);

                uiLocation.clickedRulerIndex = -1;
                smallDescBox.gameObject.SetActive(false);
            }
            // The roster is refreshed whichever branch ran.
            uiAgentRoster.checkData();

            if (World.staticMap == null)
            {
                mapMaskName.text = "";
                mapMaskNameBlock.gameObject.SetActive(false);
            }
            else
            {
                mapMaskName.text = World.staticMap.masker.getTitleText();
                // The title block shows only when a mask other than NONE is active.
                mapMaskNameBlock.gameObject.SetActive(World.staticMap.masker.mask != MapMaskManager.maskType.NONE);
            }
        }


        /// <summary>
        /// A selected unit takes precedence, and the selected hex is used only when no unit is
        /// selected. The hex must have a location with a non-null soc.
        /// </summary>
        public void bFlagButton()
        {
            if (GraphicalMap.selectedUnit != null)
            {
                master.world.map.masker.mask = MapMaskManager.maskType.SPECIFIC_NATION;
                MapMaskManager.group = GraphicalMap.selectedUnit.society;

                // The capital can be null, in which case the mask still changes but the view does
                // not pan.
                Hex capital = GraphicalMap.selectedUnit.society.getCapitalHex();
                if (capital != null)
                {
                    GraphicalMap.panTo(capital);
                }

                // Refreshes the UI through the master so the new mask is reflected.
                master.checkData();
            }
            else if (GraphicalMap.selectedHex != null
                && GraphicalMap.selectedHex.location != null
                && GraphicalMap.selectedHex.location.soc != null)
            {
                master.world.map.masker.mask = MapMaskManager.maskType.SPECIFIC_NATION;
                MapMaskManager.group = GraphicalMap.selectedHex.location.soc;

                Hex capital = GraphicalMap.selectedHex.location.soc.getCapitalHex();
                if (capital != null)
                {
                    GraphicalMap.panTo(capital);
                }

                master.checkData();
            }
        }
    }
}
