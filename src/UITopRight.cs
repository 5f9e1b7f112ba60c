/*
 * Keeps the top-right panel in step with the world. checkData writes the turn count, world panic,
 * victory progress, tutorial objective and the target selector panel. raycastResultsIn opens or
 * hides the panic and victory detail boxes depending on which UI objects are under the pointer.
 * Both read everything through master.world, so master must be assigned before either is called.
 * The panic box's line lists are rebuilt only when hovering begins, which is tracked across calls
 * by the wasPoppedOut flags.
 */
using Assets.Code;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code {
    /// <summary>
    /// Scene component whose public fields are the UI elements it writes to.
    /// </summary>
    public class UITopRight:MonoBehaviour {


        public UIMaster master;
        public TMP_Text turnText;
        public Text victoryText;
        public InputField cheatField;
        public GameObject worldPanicBlock;
        public GameObject worldPanicDescBox;
        public Text worldPanicValue;
        public Text worldPanicDesc;
        public RectTransform content;
        public RectTransform content2;
        public InputField mapGenInputField;
        public GameObject victoryDescBox;
        public Text victoryTextDetails;

        public Text tutorialObjective;

        public GameObject selectorBox;
        public Text selectorTitle;
        public Text selectorDesc;
        public Text selectorTarget;
        public GameObject selectConfirm;

        public void Start() {

            
        }

        /// <summary>
        /// Rewrites every panel field from the current map state. The map-gen input field is hidden
        /// first and shown again only during a tutorial whose god is God_MapGen.
        /// </summary>
        public void checkData() {
            mapGenInputField.gameObject.SetActive(false);
            if (master.world.map.tutorial) {
                tutorialObjective.gameObject.SetActive(true);
                tutorialObjective.text = master.world.map.tutorialManager.getObjective();

                if (master.world.map.overmind.god is God_MapGen) {
                    mapGenInputField.gameObject.SetActive(true);
                }
            } else {
                tutorialObjective.gameObject.SetActive(false);
            }
            if (master.world.map.opt_endless) {
                turnText.text = "Turn: " + master.world.map.turn.ToString()+" (Endless)";
            } else {
                // Non-endless games show the turn as current over the god's maximum, e.g. "Turn:
                // 12/200".
                turnText.text = "Turn: " + master.world.map.turn.ToString() + "/" + master.world.map.overmind.god.getMaxTurns().ToString();
            }

     
            // Fractions are scaled to percent and truncated by the int cast, so a worldPanic of
            // 0.456 shows as "World Panic: 45%".
            worldPanicValue.text="World Panic: "+((int)(100.0*master.world.map.worldPanic)).ToString()+"%";
           
            victoryText.text = "Victory: "+ ((int)(100.0 * master.world.map.data_victoryProgess)).ToString()+"%";

            // With no active selector the panel is hidden. Otherwise a selected unit takes
            // precedence over a selected hex as the target, and the confirm button appears only
            // when the selector accepts that target.
            if (master.world.selector==null) {
                selectorBox.gameObject.SetActive(false);
            } else {
                bool valid = false;

                selectorBox.gameObject.SetActive(true);
                selectorTitle.text = master.world.selector.getName();
                if (GraphicalMap.selectedUnit != null) {
                    selectorTarget.text = "Target: "+GraphicalMap.selectedUnit.getName();
                    valid = master.world.selector.canTarget(GraphicalMap.selectedUnit);
                } else if (GraphicalMap.selectedHex != null) {
                    selectorTarget.text = "Target: "+GraphicalMap.selectedHex.getName();
                    valid = master.world.selector.canTarget(GraphicalMap.selectedHex);
                } else {
                    selectorTarget.text = "Click to select a target";
                    valid = false;
                }
                    
                selectConfirm.SetActive(valid);
                if (valid) {
                    selectorDesc.text = master.world.selector.getDesc();
                    // Valid targets show the description in green; invalid ones get an "INVALID: "
                    // prefix and turn red.
                    selectorDesc.color=new Color(0,0.8f,0);
                } else {
                    selectorDesc.text = "INVALID: "+master.world.selector.getDesc();
                    selectorDesc.color = new Color(0.8f, 0, 0);
                }
            }
        }
        /// <summary>
        /// Hover state from the previous call, used to detect the moment the pointer enters the
        /// panic text so its box is filled once per hover.
        /// </summary>
        public bool wasPoppedOut = false;
        public bool wasPoppedOutVictory = false;



        /// <summary>
        /// Scans the raycast hits in order and stops at the first object named "TextPanic" or
        /// "textVictory", so at most one of the two detail boxes opens per call.
        /// </summary>
        public void raycastResultsIn(List<UnityEngine.EventSystems.RaycastResult> results) {
            bool popOut=false;
            bool popOutVictory = false;
            foreach (UnityEngine.EventSystems.RaycastResult r in results) {
                if (r.gameObject.name == "TextPanic") {
                    popOut = true;
                    break;
                }

                if (r.gameObject.name == "textVictory") {
                    popOutVictory = true;
                    break;
                }
            }
            if (popOut) {
                worldPanicDescBox.gameObject.SetActive(true);
                
                // Only on entering hover, old lines under both content containers are destroyed
                // and new ones are created from the text-line prefab, so repeated calls while
                // hovering don't pile up duplicate lines.
                if (!wasPoppedOut) {
                    
                    foreach (Transform t in content) {
                        Destroy(t.gameObject);
                    }
                    List<ReasonMsg> messages = new List<ReasonMsg>();
                    // computeWorldPanic fills the list with the reasons behind the panic value;
                    // each value is truncated to a whole percent and placed before its message.
                    master.world.map.overmind.computeWorldPanic(messages);
                    foreach (ReasonMsg m in messages) {
                        GameObject lineObj = Instantiate(master.world.prefabStore.textLine, content);
                        Text lineText = lineObj.GetComponent<Text>();
                        lineText.text = ((int)m.value).ToString()+"% "+m.msg;
                        lineText.color = Color.white;
                    }
                    
                    foreach (Transform t in content2) {
                        Destroy(t.gameObject);
                    }
                    // Active panic effects are listed in orange, ahead of inactive ones in grey.
                    Color activeCol = new Color(1, 0.5f, 0);
                    foreach (string txt in master.world.map.overmind.getActivePanicEffects()) {
                        GameObject lineObj = Instantiate(master.world.prefabStore.textLine, content2);
                        Text lineText = lineObj.GetComponent<Text>();
                        lineText.text = txt;
                        lineText.color = activeCol;
                        
                    }
                    Color inactiveCol = new Color(0.5f,0.5f,0.5f);
                    foreach (string txt in master.world.map.overmind.getInactivePanicEffects()) {
                        GameObject lineObj = Instantiate(master.world.prefabStore.textLine, content2);
                        Text lineText = lineObj.GetComponent<Text>();
                        lineText.text = txt;
                        lineText.color = inactiveCol;

                    }
                }
            } else {
                worldPanicDescBox.gameObject.SetActive(false);
            }
            wasPoppedOut = popOut;


            if (popOutVictory) {
                victoryDescBox.gameObject.SetActive(true);
                if (!wasPoppedOut) {
                    
                    // The victory details are a single text block taken from
                    // computeVictoryProgress.
                    this.victoryTextDetails.text = master.world.map.overmind.computeVictoryProgress();
                }
            } else {
                victoryDescBox.gameObject.SetActive(false);
            }
            wasPoppedOutVictory = popOutVictory;

        }

    }
}
