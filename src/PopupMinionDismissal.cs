/*
 * Lets the player decide which minions an agent keeps when one more minion is offered. The popup
 * holds four slots: the agent's current minions plus the offered minion in slot 3, all kept at
 * first. The keep and reject buttons flip a slot's flag and call recompute. recompute redraws
 * every slot and sets canLeave only if the kept minions fit both the agent's command limit and the
 * cap of three. bTryDismiss then rebuilds ua.minions from the kept slots and disbands the rejected
 * ones. populate must run before anything else, since it allocates the slot arrays.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace Assets.Code
{
    public class PopupMinionDismissal : MonoBehaviour
    {
        public UIMaster ui;

        public Text title;
        public Image attFore;
        public Image attBack;
        public Image defFore;
        public Image defBack;

        public Image[] minionsAttFore;
        public Image[] minionsAttBack;
        public Image[] minionsDefFore;
        public Image[] minionsDefBack;

        public Text attName;
        public Text defName;

        public Text attStats;
        public Text defStats;

        public Text[] attMinionNames;
        public Text[] defMinionNames;

        public Text[] attMinionStats;
        public Text[] defMinionStats;

        public Button[] bKeep;
        public Button[] bReject;

        public Text buttonName;

        public Text req_commandLimit;

        public Text req_countLimit;

        public RectTransform content;

        /// <summary>
        /// The four slots: the leading entries copy ua.minions and slot 3 holds the offered minion.
        /// A null entry is an empty slot.
        /// </summary>
        public Minion[] minions;
        /// <summary>
        /// Keep flags, parallel to minions; true means the minion stays with the agent.
        /// </summary>
        public bool[] keep;

        public UA ua;


        public void populate(UA ua, Minion held)
        {
            this.ua = ua;
            attFore.sprite = ua.getPortraitForeground();
            attBack.sprite = ua.getPortraitBackground();
            title.text = "Minion Management for " + ua.getName();
            minions = new Minion[4];
            keep = new bool[4];
            // Copies the agent's minions into the leading slots. Slot 3 is then set to held
            // unconditionally, even when held is null.
            for (int i = 0; i < ua.minions.Length; i++)
            {
                minions[i] = ua.minions[i];
                keep[i] = true;
                
            }
            minions[3] = held;
            keep[3] = true;
            for (int i = 0; i < 4; i++)
            {
                // C# shares a single for-loop variable across all lambdas, so without this copy
                // every button would call back with i == 4.
                int iCopy = i;
                // Listeners are added on each populate call, so populating the same popup twice
                // would fire each handler twice.
                bKeep[i].onClick.AddListener(() => { bKeepTrue(iCopy); });
                bReject[i].onClick.AddListener(() => { bKeepFalse(iCopy); });
            }

            recompute();
        }

        public void recompute()
        {

            int cmdAmount = 0;
            int numMinions = 0;
            // An empty slot blanks all its images. A kept minion adds its command cost and count
            // and shows its icon in the att column. A rejected minion shows its icon in the def
            // column instead, while its name and stats stay visible.
            for (int i = 0; i < 4; i++)
            {
                if (minions[i] == null)
                {
                    minionsAttBack[i].sprite = ua.map.world.textureStore.clear;
                    minionsAttFore[i].sprite = ua.map.world.textureStore.clear;
                    minionsDefBack[i].sprite = ua.map.world.textureStore.clear;
                    minionsDefFore[i].sprite = ua.map.world.textureStore.clear;
                    attMinionNames[i].text = "";
                    attMinionStats[i].text = "";
                    minionsDefBack[i].sprite = ua.map.world.textureStore.clear;
                    minionsDefFore[i].sprite = ua.map.world.textureStore.clear;
                }
                else
                {
                    if(keep[i])
                    {
                        cmdAmount += minions[i].getCommandCost();
                        numMinions++;

                        minionsAttFore[i].sprite = minions[i].getIcon();
                        minionsAttBack[i].sprite = minions[i].getIconBack();
                        minionsDefBack[i].sprite = ua.map.world.textureStore.clear;
                        minionsDefFore[i].sprite = ua.map.world.textureStore.clear;

                        attMinionNames[i].text = minions[i].getName();
                        attMinionStats[i].text = getStatsString(minions[i]);
                    }
                    else
                    {
                        minionsAttBack[i].sprite = ua.map.world.textureStore.clear;
                        minionsAttFore[i].sprite = ua.map.world.textureStore.clear;
                        minionsDefFore[i].sprite = minions[i].getIcon();
                        minionsDefBack[i].sprite = minions[i].getIconBack();


                        attMinionNames[i].text = minions[i].getName();
                        attMinionStats[i].text = getStatsString(minions[i]);
                    }
                }
            }
            // Worked example: kept costs 2, 3 and 1 total 6. Against a command limit of 5 that
            // turns the text red and blocks leaving. Keeping all four minions shows "4/3" and also
            // blocks leaving.
            canLeave = true;
            req_commandLimit.text = $"Command Limit {cmdAmount}/{ua.getStatCommandLimit()}";
            if(cmdAmount>ua.getStatCommandLimit())
            {
                req_commandLimit.color = new Color(0.8f, 0.2f, 0.2f, 1);
                canLeave = false;
            } else
            {
                req_commandLimit.color = new Color(0.2f, 0.8f, 0.2f, 1);
            }

            req_countLimit.text = $"Minion Number {numMinions}/3";
            if (numMinions > 3)
            {
                req_countLimit.color = new Color(0.8f, 0.2f, 0.2f, 1);
                canLeave = false;
            }
            else
            {
                req_countLimit.color = new Color(0.2f, 0.8f, 0.2f, 1);
            }

            if (canLeave)
                buttonName.text = "Accept";
            else
                buttonName.text = "[Invalid]";
        }

        public bool canLeave = false;

        /// <summary>
        /// Does nothing while canLeave is false. Because canLeave guarantees at most three kept
        /// minions, at never exceeds 2 when it is written.
        /// </summary>
        public void bTryDismiss()
        {
            if(canLeave)
            {
                // The agent's slots are emptied first, so any slot beyond the kept count ends up
                // null.
                for(int i = 0; i<ua.minions.Length;i++)
                {
                    ua.minions[i] = null;
                }

                int at = 0;
                // Kept minions are packed forward in slot order. For example, keep = [true, false,
                // true, true] gives ua.minions = [m0, m2, held], and m1 is disbanded with reason
                // "Dismissed".
                for(int i = 0; i< minions.Length; i++)
                {
                    if(minions[i]!=null)
                    {
                        if(keep[i])
                        {
                            ua.minions[at] = minions[i];
                            at++;
                        } else
                        {
                            minions[i].disband("Dismissed");
                        }
                    }
                }
                ui.world.audioStore.playClickSelect();
                ui.removeBlocker(gameObject);
            }
        }

        public void bKeepTrue(int i)
        {
            keep[i] = true;
            recompute();
        }

        public void bKeepFalse(int i)
        {
            keep[i] = false;
            recompute();
        }

        /// <summary>
        /// Three lines: current and max HP, max defence and attack.
        /// </summary>
        string getStatsString(Minion ua)
        {
            return $"HP {ua.hp}/{ua.getMaxHP()}\nDefence {ua.getMaxDefence()}\nAttack: {ua.getAttack()}";
        }
    }
}
