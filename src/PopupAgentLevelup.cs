/*
 * Shows the popup where the player picks a new trait for an agent. populate must be called first.
 * It stores the unit, lists each available trait as a large trait element pointing back here, and
 * shows the unit's four stats and portrait. While the popup is open, Update shows the description
 * of the trait under the mouse. A trait element calls choose, which spends one skill point on the
 * trait, closes the popup and asks the UI to refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace Assets.Code {
    public class PopupAgentLevelup : MonoBehaviour {
        public Text title;
        public Text desc;
        public Button bDismiss;
        public UIMaster ui;
        public UA unit;
        public RectTransform content;

        public Image personBack;
        public Image personPortrait;
        public Text textHp;
        public Text textSanity;
        public Text textProfile;
        public Text textMenace;

        public Text textStatMight;
        public Text textStatLore;
        public Text textStatIntrigue;
        public Text textStatCommand;

        //Update is called once per frame
        public void Update() {
            //Is the user hoving over a trait?
            PointerEventData ped;
            List<RaycastResult> results;
            ped = new PointerEventData(EventSystem.current);
            ped.pointerId = -1;
            ped.position = Input.mousePosition;
            results = new List<RaycastResult>();
            // All UI objects under the mouse are collected. The last hit with a UIE_Trait parent
            // supplies the trait shown.
            EventSystem.current.RaycastAll(ped, results);
            Trait tHovered = null;
            foreach(RaycastResult r in results) {
                if(r.gameObject.GetComponentInParent<UIE_Trait>() != null) {
                    tHovered = r.gameObject.GetComponentInParent<UIE_Trait>().trait;
                }
            }
            // Nothing hovered leaves the description blank.
            if(tHovered == null) {
                desc.text = "";
                return;
            }
            desc.text = tHovered.getDesc();
        }
        public void dismiss() {
            ui.removeBlocker(gameObject);
        }
        /// <summary>
        /// A null trait is treated as an error, not ignored.
        /// </summary>
        public void choose(Trait t) {
            if(t == null) {
                throw new System.NullReferenceException();
            }
            // With zero or fewer skill points the click does nothing and the popup stays open.
            if (unit.person.skillPoints <= 0) {
                return;
            }
            // The point is spent before the trait is granted. The unit is then flagged as having
            // had its starting traits assigned.
            unit.person.skillPoints--;
            unit.person.receiveTrait(t);
            unit.hasAssignedStartingTraits = true;
            // The popup is removed before checkData, so the refresh runs with this blocker already
            // gone.
            ui.removeBlocker(gameObject);
            ui.checkData();
        }
        public void populate(UA ua) {
            // Stored so that choose knows which unit receives the trait.
            unit = ua;
            title.text = "Selecting New Trait for " + ua.getName();
            // Only traits Trait.getAvailableTraits returns for this unit are offered, one large
            // element each, under content.
            List<Trait> options = Trait.getAvailableTraits(ua);
            foreach (Trait t in options) {
                GameObject prefab = Instantiate(ui.world.prefabStore.uieTraitLarge, content);
                prefab.GetComponent<UIE_Trait>().setTo(ui.world, t, this);
            }
            textStatMight.text = ua.getStatMight()+"";
            textStatLore.text = ua.getStatLore()+"";
            textStatCommand.text = ua.getStatCommand()+"";
            textStatIntrigue.text = ua.getStatIntrigue()+"";
            personBack.sprite = ua.getPortraitBackground();
            personPortrait.sprite = ua.getPortraitForeground();
        }
    }
}
