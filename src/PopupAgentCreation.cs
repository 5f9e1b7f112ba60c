/*
 * Shows a panel listing the agents the player can create, and a detail pane for whichever entry
 * the mouse is over. populate must run first. It fills the scrolling content with three groups,
 * each headed by a divider: unique agents, generic agents, and corruptible heroes found among the
 * map's units. Every entry gets a back-reference to this popup. Each frame, Update raycasts the UI
 * under the mouse, finds the agent entry being hovered, and copies that entry's texts, image and
 * four stats into the detail fields. When nothing is hovered it blanks the pane.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace Assets.Code {
    public class PopupAgentCreation : MonoBehaviour {
        public Text title;
        public Text flavour;
        public Text desc;
        public Text restriction;
        public Button bDismiss;
        /// <summary>
        /// Reached through ui.world for prefabs, textures and the map. dismiss closes the popup
        /// through it.
        /// </summary>
        public UIMaster ui;
        public RectTransform content;

        public GameObject boxImg;
        public Image img;

        public GameObject heroBox;
        public Image heroFore;
        public Image heroBack;

        public Text statCommand;
        public Text statIntr;
        public Text statLore;
        public Text statMight;

        //Update is called once per frame
        public void Update() {
            //Is the user hoving over an agent?
            PointerEventData ped;
            // The pointer event is built fresh every frame from the current mouse position, so the
            // hover check needs no stored state.
            List<RaycastResult> results;
            ped = new PointerEventData(EventSystem.current);
            ped.pointerId = -1;
            ped.position = Input.mousePosition;
            results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(ped, results);
            UAE_Abstraction aHovered = null;
            // Every hit is checked and later matches overwrite earlier ones, so the last result in
            // the list with a UIE_AgentSelect parent wins.
            foreach(RaycastResult r in results) {
                if(r.gameObject.GetComponentInParent<UIE_AgentSelect>() != null) {
                    aHovered = r.gameObject.GetComponentInParent<UIE_AgentSelect>().abstraction;
                }
            }
            // With no entry under the mouse, all texts are emptied and both image areas hidden.
            // Returning here keeps the stat code below from running on a null abstraction.
            if (aHovered == null) {
                title.text = "";
                flavour.text = "";
                desc.text = "";
                restriction.text = "";
                boxImg.SetActive(false);

                heroBox.gameObject.SetActive(false);
                return;
            }
            title.text = aHovered.getName();
            flavour.text = aHovered.getFlavour();
            desc.text = aHovered.getDesc();
            restriction.text = aHovered.getRestrictions();
            // An abstraction with no box image hides the image area rather than leaving the
            // previous entry's sprite visible.
            if(aHovered.getBoxImg() != null) {
                img.sprite = aHovered.getBoxImg();
                boxImg.SetActive(true);
            } else {
                boxImg.SetActive(false);
            }
            // When code is 0, portrait and stats come from the wrapped unit and its person. Any
            // other code reads them from the abstraction itself.
            if(aHovered.code == 0) {
                //Agent or corruptable hero
                heroBox.gameObject.SetActive(true);
                heroFore.sprite = aHovered.ua.person.getIconFore();
                heroBack.sprite = aHovered.ua.person.getIconBack();
                statMight.text = aHovered.ua.getStatMight() + "";
                statLore.text = aHovered.ua.getStatLore() + "";
                statCommand.text = aHovered.ua.getStatCommand() + "";
                statIntr.text = aHovered.ua.getStatIntrigue() + "";
            } else {
                heroBox.gameObject.SetActive(true);
                heroFore.sprite = aHovered.getForeground();
                // Abstractions that are not a wrapped unit have no background portrait, so the
                // transparent texture from the store is used.
                heroBack.sprite = ui.world.textureStore.clear;
                statMight.text = aHovered.getStatMight() + "";
                statIntr.text = aHovered.getStatIntrigue() + "";
                statLore.text = aHovered.getStatLore() + "";
                statCommand.text = aHovered.getStatCommand() + "";
            }
        }
        public void dismiss() {
            // Closing is done by asking the UI master to remove this popup's object from its
            // blockers.
            ui.removeBlocker(gameObject);
        }
        public void populate() {
            //Unique agents
            GameObject prefab = Instantiate(ui.world.prefabStore.uieDivider, content);
            prefab.GetComponent<UIE_Divider>().setTo(ui.world, "Unique Agents");
            foreach(UAE_Abstraction a in ui.world.map.overmind.agentsUnique) {
                prefab = Instantiate(ui.world.prefabStore.uieAgentCreate, content);
                prefab.GetComponent<UIE_AgentSelect>().setTo(ui.world, a, this);
            }
            //Generic agents
            prefab = Instantiate(ui.world.prefabStore.uieDivider, content);
            prefab.GetComponent<UIE_Divider>().setTo(ui.world, "Generic Agents");
            foreach (UAE_Abstraction agent in ui.world.map.overmind.agentsGeneric) {
                prefab = Instantiate(ui.world.prefabStore.uieAgentCreate, content);
                prefab.GetComponent<UIE_AgentSelect>().setTo(ui.world, agent, this);
            }
            //Corruptible Heroes
            prefab = Instantiate(ui.world.prefabStore.uieDivider, content);
            prefab.GetComponent<UIE_Divider>().setTo(ui.world, "Corruptable Heroes");
            // Dead units are skipped, and only units that are UAG pass the cast below.
            foreach (Unit u in ui.world.map.units) {
                if (u.isDead) continue;
                UAG ua = u as UAG;
                if (ua != null) {
                    // A hero qualifies only with shadow of at least 0.98 and while not
                    // commandable. For example, shadow 0.97 is left out, while 0.98 with a
                    // non-commandable unit is listed.
                    if(u.person.shadow >= 0.98 && !u.isCommandable()) {
                        // A new wrapper is made for each qualifying unit on every populate call.
                        // The unique and generic groups reuse the overmind's stored abstractions
                        // instead.
                        UAE_Abstraction abstraction = new UAE_Abstraction(ui.world.map, ua);
                        prefab = Instantiate(ui.world.prefabStore.uieAgentCreate, content);
                        prefab.GetComponent<UIE_AgentSelect>().setTo(ui.world, abstraction, this);
                    }
                }
            }
        }
    }
}
