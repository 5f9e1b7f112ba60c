/*
 * Drives the top-left status block and its hover tooltip. checkData reads the overmind and writes
 * power, seal or awake status, agent count and recruitment state. raycastResultsIn is handed the
 * UI raycast hits and shows a tooltip for the first hit that names one of the status texts, hiding
 * it when none does. Tooltip text is rebuilt only when the hovered element differs from the one
 * seen on the previous call.
 */
using Assets.Code;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

namespace Assets.Code
{
    public class UITopLeft : MonoBehaviour
    {
        public UIMaster master;
        public TMP_Text titleText;
        public Text powerText; 
        public Text sealText;
        public Text sealProgressText;

        public Text awakeText;
        public Text agents;
        public Text enthrallments;
        public GameObject smallDesc;
        public Text smallDescTitle;
        public Text smallDescText;


        public Image bigGodPortrait;

        /// <summary>
        /// Compared against the new hover key on each call so the tooltip text is rewritten only on
        /// a change; it falls back to -1 whenever nothing is hovered, so hovering the same element
        /// again rebuilds the text.
        /// </summary>
        public int lastKey = -1;//-1 = closed, 0 = enthr, 1 = agents, 2 = seals, 3 = power


        public void Start()
        {
        }


        public void checkData()
        {
            // Current power is truncated for display, e.g. 3.7 of 5 shows as "3 / 5".
            titleText.text = "Power: " + ((int)master.world.map.overmind.power).ToString() + " / " + master.world.map.overmind.getMaxPower().ToString();
            if (master.world.map.overmind.god.awake)
            {
                sealProgressText.text = "";
                sealText.text = "";
                awakeText.text = "AWAKE";
                agents.text = "Agents: " + master.world.map.overmind.nEnthralled.ToString() + "/" + master.world.map.overmind.getAgentCap().ToString();
                // Recruiting needs both a spare point and a free slot: two points with 4 of 4
                // agents still reports that recruiting is not possible.
                if (master.world.map.overmind.availableEnthrallments > 0 && master.world.map.overmind.nEnthralled < master.world.map.overmind.getAgentCap())
                {
                    enthrallments.text = "Can Recruit Agent";
                    enthrallments.color = Color.green;
                } else
                {
                    enthrallments.text = "Cannot Recruit Yet";
                    enthrallments.color = Color.gray;
                }
            } else
            {
                // Gods with conventional seals show a count and a countdown; others supply both
                // lines of text themselves.
                if (master.world.map.overmind.god.usesConventionalSeals())
                {
                    int[] levels = master.world.map.overmind.god.getSealLevels();
                    sealText.text = "Seals Broken: " + master.world.map.overmind.sealsBroken.ToString() + " of " + levels.Length.ToString();
                    // Turns left is the threshold for the next seal minus current progress, e.g.
                    // thresholds {10, 25, 45}, one seal broken and progress 18 gives 25 - 18 = 7
                    // turns. This requires sealsBroken to be less than the number of thresholds.
                    int nextSealCountsIn = levels[master.world.map.overmind.sealsBroken] - master.world.map.overmind.sealProgress;
                    sealProgressText.text = "Seal Breaks in: " + nextSealCountsIn.ToString() + " Turns";
                } else{
                    sealText.text = master.world.map.overmind.god.getSealUITextUpper();
                    sealProgressText.text = master.world.map.overmind.god.getSealUITextLower();
                }
                awakeText.text = "";
                agents.text = "Agents: " + master.world.map.overmind.nEnthralled.ToString() + "/" + master.world.map.overmind.getAgentCap().ToString();
                enthrallments.text = "Recruitment Points: " + master.world.map.overmind.availableEnthrallments.ToString();
                if (master.world.map.overmind.availableEnthrallments > 0 && master.world.map.overmind.nEnthralled < master.world.map.overmind.getAgentCap())
                {
                    enthrallments.color = Color.green;
                    
                } else
                {
                    enthrallments.color = Color.gray;
                }
            }
            bigGodPortrait.sprite = master.world.map.overmind.god.getGodPortrait(master.world);

        }

        public void raycastResultsIn(List<RaycastResult> results)
        {
            // The first hit in result order that matches a known name decides the key; TextSeals
            // and TextProgress both lead to the seals tooltip.
            int hoverSide = -1;
            foreach (RaycastResult result in results)
            {
                if (result.gameObject.name == "TextEnthrallments")
                {
                    hoverSide = 0;
                    break;
                }
                else if (result.gameObject.name == "TextAgents")
                {
                    hoverSide = 1;
                    break;
                }
                else if (result.gameObject.name == "TextSeals")
                {
                    hoverSide = 2;
                    break;
                } else if (result.gameObject.name == "TextProgress")
                {
                    hoverSide = 2;
                    break;
                } else if (result.gameObject.name == "TextPower")
                {
                    hoverSide = 3;
                    break;
                }
            }

            // The tooltip box is activated on every hovered call, but its text is set only when
            // the key has changed.
            if (hoverSide != -1)
            {
                smallDesc.gameObject.SetActive(true);
                if (lastKey != hoverSide)
                {

                    if (hoverSide == 0)
                    {
                        smallDescTitle.text = "Agent Recruitment";
                        smallDescText.text = "You can only recruit agents if you have a free slot and have at least one recruitment point available. You gain recruitment points over time, at a rate of one every " + World.staticMap.param.overmind_enthrallmentUseRegainPeriod + " turns.";
                    }

                    if (hoverSide == 1)
                    {
                        smallDescTitle.text = "Agents";
                        smallDescText.text = "Agents are your primary tool for interacting with the world. As your God breaks the Seals holding them back, your maximum number of agents will increase. You may recruit new ones by selecting a location, then clicking the button on the buttom left.";
                    }

                    if (hoverSide == 2)
                    {
                        smallDescTitle.text = "Seals";
                        smallDescText.text = master.world.map.overmind.god.getSealDesc();
                        smallDescText.text = "Seals hold your God back from Awakening and employing their full power. Now that the stars are right, the seals will break, until the God returns. For each broken seal your maximum power increases by 1, and you may gain new abilities and agent capacity.";
                    }

                    if (hoverSide == 3)
                    {
                        string nextPowerIn = "";
                        if (master.world.map.overmind.power < master.world.map.overmind.god.getMaxPower())
                        {
                            // fraction is the power still missing before the next whole point,
                            // e.g. 3.4 power leaves 0.6; at 0.25 per turn that is ceil(2.4) = 3
                            // turns. No line is added when power is already at the maximum or the
                            // rate is zero.
                            double fraction = 1 - (master.world.map.overmind.power - (int)master.world.map.overmind.power);
                            double prog = master.world.map.overmind.god.getPowerPerTurn();
                            if (prog == 0)
                            {
                                nextPowerIn = "";
                            } else
                            {
                                nextPowerIn = " Next power gain in " + ((int)Math.Ceiling(fraction / prog)).ToString() + " turn(s)";
                            }
                        }
                        smallDescTitle.text = "Power";
                        // The rate is shown as a truncated percentage per turn, e.g. 0.25 shows as
                        // "25%".
                        smallDescText.text = master.world.map.overmind.god.getPowerDesc() + "\n\nCurrent rate of power gain is "+((int)(100*master.world.map.overmind.god.getPowerPerTurn())).ToString()+"% per turn."+nextPowerIn;
                    }

                }
            }
            else
            {
                smallDesc.gameObject.SetActive(false);

            }

            lastKey = hoverSide;
        }

    }
}
