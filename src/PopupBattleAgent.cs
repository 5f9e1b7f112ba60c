/*
 * Shows and drives a fight between two agents, the attacker on the left and the defender on the
 * right, each with up to three minion slots. The Step button calls bStep, which advances the
 * battle's own state machine and redraws everything through populate. Once the battle reports
 * completion, the next press applies the outcome and closes the popup. populate reads the battle's
 * state, round, outcome and hit points to set highlights, blood marks, retreat and reorder
 * buttons, and stats. It also moves the battle's buffered messages into the log and clears them.
 * The reorder buttons swap minion slots in place on the battle's units and redraw.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

namespace Assets.Code {
    public class PopupBattleAgent : MonoBehaviour {
        public TMP_Text title;
        public UIMaster ui;
        /// <summary>
        /// Set from the battle's step result. Once true, bStep resolves the outcome on its next
        /// call instead of stepping.
        /// </summary>
        public bool complete = false;

        public Text roundText;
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
        public Image[] glow;
        public Image[] blood;
        public Text buttonName;
        public BattleAgents battle;
        public Button attMoveUp;
        public Button attMoveDown;
        public Button defMoveUp;
        public Button defMoveDown;
        public Button retreatLeft;
        public Button retreatRight;
        public Text retreatButtonLeftText;
        public Text retreatButtonRightText;

        public Text retreatDescLeftText;
        public Text retreatDescRightText;

        public RectTransform content;
        public GameObject escortL;
        public GameObject escortR;

        //Update is called once per frame
        public void Update() {
            
        }
        /// <summary>
        /// Each message becomes one new text line under content, logged and coloured as given.
        /// Earlier lines stay, so the log grows for the life of the popup.
        /// </summary>
        public void addMsg(string msg, Color color) { 
            World.log("Popup Battle Received message " + msg);
            GameObject prefab = Instantiate(ui.world.prefabStore.textLine, content);
            Text text = prefab.GetComponent<Text>();
            text.color = color;
            text.text = msg;
        }
        public void bStep() {
            //Button action for the step button. Resolve the battle until the state machine demands player input
            if(complete) {
                //End Battle
                if(battle.outcome == BattleAgents.OUTCOME_DEATH_ATT) {
                    // For deaths, the surviving side is passed first. For retreats, the retreating
                    // side is passed first. An outcome matching none of the four applies nothing,
                    // but the popup still closes.
                    battle.victory(battle.def, battle.att);
                } else if(battle.outcome == BattleAgents.OUTCOME_DEATH_DEF) {
                    battle.victory(battle.att, battle.def);
                } else if(battle.outcome == BattleAgents.OUTCOME_RETREAT_ATT) {
                    battle.retreatOrFlee(battle.att, battle.def);
                } else if (battle.outcome == BattleAgents.OUTCOME_RETREAT_DEF) {
                    battle.retreatOrFlee(battle.def, battle.att);
                }
                // Closing right after applying the outcome means a complete battle is only
                // resolved once through this button.
                ui.removeBlocker(gameObject);
                return;
            }
            // The battle gets this popup so it can report back while stepping. The redraw follows
            // so buffered messages and hit points show at once.
            complete = battle.step(this);
            populate(battle);
            if(complete) {
                // The relabel tells the player the next press ends the battle.
                buttonName.text = "End";
            }
        }
        public void bRetreatLeft() {
            // Left is the attacker's side. The attacker is passed first as the one leaving, and
            // the popup closes without stepping further.
            battle.retreatOrFlee(battle.att, battle.def);
            ui.removeBlocker(gameObject);
        }
        public void bRetreatRight() {
            // The right button does the same for the defender.
            battle.retreatOrFlee(battle.def, battle.att);
            ui.removeBlocker(gameObject);
        }
        public void populate(BattleAgents battle) {
            Map map = battle.att.map;
            this.battle = battle;
            attFore.sprite = battle.att.getPortraitForeground();
            attBack.sprite = battle.att.getPortraitBackground();
            defFore.sprite = battle.def.getPortraitForeground();
            defBack.sprite = battle.def.getPortraitBackground();
            // Both retreat buttons start hidden on every redraw. They only reappear through the
            // commandable-side checks below, so a side that cannot be commanded never shows one.
            retreatLeft.gameObject.SetActive(false);
            retreatRight.gameObject.SetActive(false);
            //Glow
            for(int i=0; i<glow.Length; i++) {
                // All highlights are cleared first so only the current state's highlights remain
                // lit.
                glow[i].color = Color.clear;
            }
            // The glow array is indexed directly by state, so it must be longer than the largest
            // state plus 3.
            glow[battle.state].color = new Color(1f, 1f, 1f, 0.3f);      //0 is initial condition
            if(battle.state > 1) {
                // States above 1 light a second element three places on. For example, state 2
                // lights glow[2] and glow[5], while state 1 lights only glow[1].
                glow[battle.state + 3].color = new Color(1f, 1f, 1f, 0.3f);
            }
            //Blood
            for(int i=0; i<blood.Length; i++) {
                // Blood slot layout: 0 is the attacker, 1 the defender, 2 to 4 attacker minions 0
                // to 2, and 5 to 7 defender minions 0 to 2. Any further index is never marked.
                bool isDead = false;
                if(i == 0) {
                    isDead = battle.att.hp <= 0;
                } else if(i == 1) {
                    isDead = battle.def.hp <= 0;
                } else if(i < 5) {
                    // An empty minion slot counts as alive, so it shows no blood.
                    if(battle.att.minions[i-2] == null) {
                        isDead = false;
                    } else {
                        isDead = battle.att.minions[i-2].hp <= 0;
                    }
                } else if(i < 8) {
                    if(battle.def.minions[i-5] == null) {
                        isDead = false;
                    } else {
                        isDead = battle.def.minions[i-5].hp <= 0;
                    }
                }
                // Blood is shown white at full strength or made fully transparent. There is no
                // partial state.
                if(isDead) {
                    blood[i].color = Color.white;
                } else {
                    blood[i].color = Color.clear;
                }
            }
            roundText.text = "Round: " + battle.round;
            if(!battle.def.isDead && !battle.att.isDead && battle.def.isCommandable()) {
                // Shown only from round 2, in state 0, while undecided. Round 2 offers a flee that costs
                // all minions; from round 3 it is a safe retreat. Labels are only rewritten while
                // this side is commandable.
                retreatRight.gameObject.SetActive(battle.round > 1 && battle.state == 0 && battle.outcome == BattleAgents.OUTCOME_UNRESOLVED);
                // In round 1 only the description changes, so the button keeps whatever label it
                // had. It is hidden then anyway, since the check above needs round over 1.
                if (battle.round == 1) {
                    retreatDescRightText.text = "Unable to flee until end of round 1";
                } else if (battle.round == 2) {
                    retreatButtonRightText.text = "Flee";
                    retreatDescRightText.text = "If you flee you will lose all your minions";
                } else {
                    retreatButtonRightText.text = "Retreat";
                    retreatDescRightText.text = "Safe retreat is now possible";
                }
            }
            if (!battle.att.isDead && !battle.def.isDead && battle.att.isCommandable()) {
                // Like the right one, it requires the outcome to still be unresolved.
                retreatLeft.gameObject.SetActive(battle.round > 1 && battle.state == 0 && battle.outcome == BattleAgents.OUTCOME_UNRESOLVED);
                if (battle.round == 1) {
                    retreatDescLeftText.text = "Unable to flee until end of round 1";
                } else if (battle.round == 2) {
                    retreatButtonLeftText.text = "Flee";
                    retreatDescLeftText.text = "If you flee you will lose all your minions";
                } else {
                    retreatButtonLeftText.text = "Retreat";
                    retreatDescLeftText.text = "Safe retreat is now possible";
                }
            }
            // Minion order can only be changed before fighting starts: state 0 of round 1 with no
            // outcome yet, and only for a commandable side.
            if(battle.state == 0 && battle.round == 1 && battle.att.isCommandable() && battle.outcome == BattleAgents.OUTCOME_UNRESOLVED) {
                attMoveDown.gameObject.SetActive(true);
                attMoveUp.gameObject.SetActive(true);
            } else {
                attMoveDown.gameObject.SetActive(false);
                attMoveUp.gameObject.SetActive(false);
            }
            if (battle.state == 0 && battle.round == 1 && battle.def.isCommandable() && battle.outcome == BattleAgents.OUTCOME_UNRESOLVED) {
                defMoveDown.gameObject.SetActive(true);
                defMoveUp.gameObject.SetActive(true);
            } else {
                defMoveDown.gameObject.SetActive(false);
                defMoveUp.gameObject.SetActive(false);
            }
            title.text = battle.att.getName() + " attacking " + battle.def.getName();
            // The fixed count of three means both units' minion arrays must hold at least three
            // slots. Empty slots are drawn with the transparent texture and blank text.
            for (int i=0; i<3; i++) {
                if (battle.att.minions[i] == null) {
                    //Empty slot
                    minionsAttBack[i].sprite = map.world.textureStore.clear;
                    minionsAttFore[i].sprite = map.world.textureStore.clear;
                    attMinionNames[i].text = "";
                    attMinionStats[i].text = "";
                } else {
                    minionsAttFore[i].sprite = battle.att.minions[i].getIcon();
                    minionsAttBack[i].sprite = battle.att.minions[i].getIconBack();
                    attMinionNames[i].text = battle.att.minions[i].getName();
                    attMinionStats[i].text = getStatsString(battle.att.minions[i]);
                }
                if (battle.def.minions[i] == null) {
                    //Empty slot
                    minionsDefBack[i].sprite = map.world.textureStore.clear;
                    minionsDefFore[i].sprite = map.world.textureStore.clear;
                    defMinionNames[i].text = "";
                    defMinionStats[i].text = "";
                } else {
                    minionsDefFore[i].sprite = battle.def.minions[i].getIcon();
                    minionsDefBack[i].sprite = battle.def.minions[i].getIconBack();
                    defMinionNames[i].text = battle.def.minions[i].getName();
                    defMinionStats[i].text = getStatsString(battle.def.minions[i]);
                }
            }
            attName.text = battle.att.getName();
            defName.text = battle.def.getName();
            attStats.text = getStatsString(battle.att);
            defStats.text = getStatsString(battle.def);
            // The escort markers follow whether the battle has an escort on each side.
            escortL.SetActive(battle.escortL != null);
            escortR.SetActive(battle.escortR != null);
            // Colours and messages are paired by index. Each colour entry is read as red, green
            // and blue parts, so the count of colours drives the loop.
            for(int i= 0; i< battle.bufferedColours.Count; i++) {
                addMsg(battle.bufferedMessages[i], new Color(battle.bufferedColours[i][0], battle.bufferedColours[i][1], battle.bufferedColours[i][2]));
            }
            // Clearing both buffers after display means a message is added to the log only once,
            // even though populate runs after every step and reorder.
            battle.bufferedColours.Clear();
            battle.bufferedMessages.Clear();
        }
        public void bAttMoveUp() {
            // Swaps the attacker's first and second minion slots. Either may be empty.
            Minion temp = battle.att.minions[0];
            battle.att.minions[0] = battle.att.minions[1];
            battle.att.minions[1] = temp;
            populate(battle);
        }
        public void bAttMoveDown() {
            // Swaps the attacker's first and third slots. The middle slot is untouched.
            Minion temp = battle.att.minions[0];
            battle.att.minions[0] = battle.att.minions[2];
            battle.att.minions[2] = temp;
            populate(battle);
        }
        public void bDefMoveUp() {
            Minion temp = battle.def.minions[0];
            battle.def.minions[0] = battle.def.minions[1];
            battle.def.minions[1] = temp;
            populate(battle);
        }
        public void bDefMoveDown() {
            Minion temp = battle.def.minions[0];
            battle.def.minions[0] = battle.def.minions[2];
            battle.def.minions[2] = temp;
            populate(battle);
        }
        string getStatsString(UA ua) {
            // The three stats go on separate lines. For example, hp 3, maxHp 5, defence 1 and
            // attack 2 give "HP 3/5", "Defence 1" and "Attack: 2".
            return "HP " + ua.hp + "/" + ua.maxHp + "\nDefence " + ua.defence + "\nAttack: " + ua.getStatAttack();
        }
        string getStatsString(Minion ua) {
            // Minions use their getMaxHP and getAttack methods where agents use the maxHp field
            // and getStatAttack.
            return "HP " + ua.hp + "/" + ua.getMaxHP() + "\nDefence " + ua.defence + "\nAttack: " + ua.getAttack();
        }
    }
}
