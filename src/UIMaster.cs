using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// The interface: the game's panels, the main menu, and the popups. One popup at a time is the
    /// blocker; popups opened while one is up wait hidden in blockerQueue, in the order they came.
    /// </summary>
    public class UIMaster : MonoBehaviour
    {
        public World world;
        public GameObject blocker;
        public List<GameObject> blockerQueue = new List<GameObject>();

        public UITopLeft uiTopLeft;
        public UITopRight uiTopRight;
        public UILeftPrimary uiLeftPrimary;
        public UIScrollableRight uiScrollables;
        public UIMainMenu uiMainMenu;
        public UiInputs uiInputs;
        public UiMusic uiMusic;

        public void addBlocker(GameObject popup)
        {
            if (blocker == null)
            {
                blocker = popup;
                popup.SetActive(true);
            }
            else
            {
                popup.SetActive(false);
                blockerQueue.Add(popup);
            }
        }

        /// <summary>
        /// Destroys the popup. If it was the blocker, the first queued popup takes its place, and the panels
        /// show what the popup changed (a selection its go-to made, an agent it recruited, a selector it set).
        /// </summary>
        public void removeBlocker(GameObject popup)
        {
            Destroy(popup);
            if (popup != blocker)
            {
                blockerQueue.Remove(popup);
                return;
            }
            blocker = null;
            if (blockerQueue.Count > 0)
            {
                GameObject next = blockerQueue[0];
                blockerQueue.RemoveAt(0);
                addBlocker(next);
            }
            checkData();
        }

        /// <summary>
        /// Refreshes the game's panels. They are hidden at the main menu, where there is no game to show.
        /// </summary>
        public void checkData()
        {
            if (uiTopLeft.gameObject.activeSelf) uiTopLeft.checkData();
            if (uiTopRight.gameObject.activeSelf) uiTopRight.checkData();
            if (uiLeftPrimary.gameObject.activeSelf) uiLeftPrimary.checkData();
            if (uiScrollables.gameObject.activeSelf) uiScrollables.checkData();
        }

        /// <summary>
        /// Leaving a game for the menu takes its waiting popups and its map view with it.
        /// </summary>
        public void setToMainMenu()
        {
            foreach (GameObject popup in blockerQueue)
            {
                Destroy(popup);
            }
            blockerQueue.Clear();
            if (blocker != null)
            {
                Destroy(blocker);
                blocker = null;
            }
            GraphicalMap.purge();
            uiTopLeft.gameObject.SetActive(false);
            uiTopRight.gameObject.SetActive(false);
            uiLeftPrimary.gameObject.SetActive(false);
            uiScrollables.gameObject.SetActive(false);
            uiMainMenu.gameObject.SetActive(true);
            uiMainMenu.populate();
        }

        /// <summary>
        /// Before a game (new or loaded) takes the map: the old map's view, the selections and the selector go.
        /// </summary>
        public void clearMapView()
        {
            GraphicalMap.purge();
            GraphicalMap.selectedHex = null;
            GraphicalMap.selectedUnit = null;
            MapMaskManager.group = null;
            world.selector = null;
            uiScrollables.scrollable_threats.updatedForTurn = -1;
        }

        /// <summary>
        /// The game's screen in place of the main menu: its panels, and the map's view built for the world's map.
        /// </summary>
        public void setToGame()
        {
            uiMainMenu.gameObject.SetActive(false);
            uiTopLeft.gameObject.SetActive(true);
            uiTopRight.gameObject.SetActive(true);
            uiLeftPrimary.gameObject.SetActive(true);
            uiScrollables.gameObject.SetActive(true);
            GraphicalMap.checkLoaded();
            checkData();
        }

        /// <summary>
        /// The dismiss key closes the blocker the way its own dismiss does, if it is a popup that can be dismissed.
        /// </summary>
        public void Update()
        {
            if (blocker != null && !uiInputs.disable && Input.GetKeyDown(UIKeybinds.mappings[UIKeybinds.Action.DISMISS_POPUP]))
            {
                UI_Dismissable popup = blocker.GetComponent<UI_Dismissable>();
                if (popup != null)
                {
                    popup.dismissKeyHit();
                }
            }
        }
    }
}
