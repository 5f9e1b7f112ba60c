/*
 * Fills the left-hand side panel with the details of one selected unit and shows hover tooltips
 * for parts of that panel. setTo copies a unit's name, stats, flag, items, minions, task progress
 * and traits into the UI elements and remembers the unit in selectedUnit. Update reads
 * selectedUnit every fifteenth frame: it raycasts the UI under the mouse to open the person popout
 * or fill the small description box. The button handlers also act on selectedUnit, so setTo must
 * run before any of them does anything.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Assets.Code
{
    /// <summary>
    /// Expects its UI references to be assigned in the scene; setTo is called from outside with the
    /// unit to display.
    /// </summary>
    public class UILeftUnit : MonoBehaviour
    {
        /// <summary>
        /// Frame counter that Update uses to run the hover check only on every fifteenth frame.
        /// </summary>
        public int tick = 0;

        public TMP_Text title;

        public World world;

        public Image personBack;
        public Image personPortrait;
        public Image personShadow;
        public Text textHp;
        public Text textSanity;
        public Text textProfile;
        public Text textMenace;
        public Text textTask;
        public Text textChallengeProgress;

        public Text textStatMight;
        public Text textStatLore;
        public Text textStatIntrigue;
        public Text textStatCommand;
        public Text textStatAttack;
        public Text textStatDefence;
        public Text textStatGold;
        public Text textHomeLocation;
        public Text textSpecialRule;
        public Text textMovesRemaining;

        public Image flagBorder;
        public Image flagBack;
        public Image flagSigil;
        public Button buttonLevelUp;

        public Text textMinionLimit;
        /// <summary>
        /// Slot i of minionsFore and minionsBack shows minion i of the selected agent; setTo reads
        /// minions[i] for every index of minionsBack.
        /// </summary>
        public Image[] minionsFore;
        public Image[] minionsBack;
        /// <summary>
        /// Slot i of itemsFore and itemsBack shows item i of the selected person; setTo reads
        /// items[i] for every index of itemsBack, so the person's item array needs at least that
        /// many entries.
        /// </summary>
        public Image[] itemsFore;
        public Image[] itemsBack;

        /// <summary>
        /// Shared tooltip box that Update fills for hovered items, minions, traits and stat labels,
        /// and hides when nothing relevant is hovered.
        /// </summary>
        public GameObject smallDesc;
        public Text smallDescTitle;
        public Text smallDescText;
        public GameObject minionBlock, itemBlock;
        /// <summary>
        /// Parallel to smallDescDescs: Update uses the same index, 0 to 9, into both arrays, so
        /// their order must match the hoveredSmallTitle values set in Update.
        /// </summary>
        public static string[] smallDescTitles = new string[] { "Profile", "Menace", "Home Location", "Sanity", "Attack", "Defence", "Might", "Lore", "Intrigue", "Command" };
        /// <summary>
        /// Entry i is the body text for title i in smallDescTitles; reordering one array without
        /// the other shows the wrong text.
        /// </summary>
        public static string[] smallDescDescs = new string[] { "Profile represents how visible a character is. "
                + "The higher the profile, the easier it is for other characters to detect and intercept them. Every 10 profile points allows you to be "
                + "detected one step further away.", "Menace increases the motivation of heroes to attack this character. As you commit crimes you gain menace, and "
                + "heroes which can detect them (see profile) are more likely to attack as your menace increases."
                , "Heroes have home locations, where they will return to rest and resupply periodically. This causes them to have areas they operate in, which they stick to "
                + "unless a high-profile menace draws them away. They gain shadow from resting and healing in an enshadowed location, so enshadowing their home city "
                + "will slowly corrupt them over time.", "Sanity represents how much the character's mind can take. When it hits zero they will gain an "
                + "obsession, affecting their behaviour in a major fashion. Heroes will often turn paranoid and attack other heroes, rulers will often begin to act "
                + "in ways which lead to unrest, wars or civil wars.\nSanity will heal slowly over time.", "Attack represents how much damage this hero or agent will inflict in combat. In combat, the "
                + "attacker hero or agent goes first, then the defender, then the attacker's minions, then the defenders minions. All attacks deal stated damage, without randomisation"
                , "Defence represents an armor over the HP. It is reset to maximum at the start of combat, but isn't regained between rounds. "
                + "Some items won't trigger if they hit defence instead of HP", "Might represents the character's own combat capability and raw strength. It is useful for violent challenges, such as "
                + "raiding or taming wild creatures, and also increases a unit's attack"
            , "Lore represents the character's knowledge, both in magic and arcane mysteries. It will increase casting speed of various magical effects, "
                + "including spreading shadow from location to others using wells."
            , "Intrigue represents ability to deal with humans and societies behind the scenes, via secret, often illegal, actions. Allows faster infiltration (although security "
                    + "increases infiltration complexity), as well as assassination, thievery, and various other acts of subterfuge."
            , "Command represents the character's ability to deal with groups of individuals, in terms of organising and managing them both in combat and out. Increases the total "
                    + "minion command cap, allowing more or higher quality minions to be hired."};
        


        /// <summary>
        /// Unit last passed to setTo; Update and every button handler read it, and it stays null
        /// until setTo runs.
        /// </summary>
        public Unit selectedUnit;
        /// <summary>
        /// Popout shown while the portrait is hovered; if it is null, Update skips all hover
        /// handling, including the small description box.
        /// </summary>
        public UISidePerson personPopout;

        /// <summary>
        /// Parent under which setTo creates one trait element per trait of the selected agent.
        /// </summary>
        public RectTransform traitArea;

        /// <summary>
        /// Runs the hover check every fifteenth frame, not every frame. Each check raycasts all UI
        /// under the mouse, picks at most one target and then shows or hides the popout and the
        /// description box.
        /// </summary>
        public void Update()
        { 
            tick += 1;
            // For example, at frames 15, 30 and 45 the body runs; in the frames between them, the
            // previous tooltip state stays as it was.
            if (tick % 15 == 0)
            {
                if (personPopout == null)
                {
                    return;
                }
                // Uses a fresh pointer event at the current mouse position, so hover works without
                // any pointer enter or exit handlers on the panel elements.
                PointerEventData pointerEventData = new PointerEventData(EventSystem.current);

                // set raycast pointer location
                pointerEventData.pointerId = -1;
                pointerEventData.position = Input.mousePosition;

                // RayCast results objects store hit information for every object the ray hit.
                List<RaycastResult> results = new List<RaycastResult>();

                // ray cast from all graphic 
                EventSystem.current.RaycastAll(pointerEventData, results);
                UIE_Trait hoveredTrait = null;
                bool showPerson = false;
                int hoveredSmallTitle = -1;
                int hoveredItem = -1;
                int hoveredMinion = -1;

                // Tooltips are blocked while any blocker is open, except a PopupEvent blocker in
                // its compressed state. A PopupEvent that is not compressed, or a blocker of any
                // other type, turns them off. With tooltips off, every hover result stays at its
                // default, so the popout and the description box are hidden.
                bool doRunTooltip = true;
                if (world.ui.blocker != null)
                {
                    if (world.ui.blocker.GetComponent<PopupEvent>() != null)
                    {
                        if (!world.ui.blocker.GetComponent<PopupEvent>().compressed)//we are mid-animation
                        {
                            doRunTooltip = false;
                        }
                    }
                    else
                    {
                        doRunTooltip = false;
                    }
                }

                if (doRunTooltip)
                {
                    // EventSystem.RaycastAll sorts its results front to back. So the first
                    // portrait, item or minion name met wins and ends the loop. Traits and stat
                    // labels do not break the loop, so the last match among them wins.
                    foreach (RaycastResult r in results)
                    {
                        // Portrait, item and minion slots are matched by exact GameObject name, so
                        // renaming these objects in the scene stops their tooltips.
                        if (r.gameObject.name == "UnitPortrait")
                        {
                            showPerson = true;
                            break;
                        }
                        else if (r.gameObject.name == "ItemFore1")
                        {
                            hoveredItem = 0;
                            break;
                        }
                        else if (r.gameObject.name == "ItemFore2")
                        {
                            hoveredItem = 1;
                            break;
                        }
                        else if (r.gameObject.name == "ItemFore3")
                        {
                            hoveredItem = 2;
                            break;
                        }
                        else if (r.gameObject.name == "MinionFore2")
                        {
                            hoveredMinion = 1;
                            break;
                        }
                        else if (r.gameObject.name == "MinionFore1")
                        {
                            hoveredMinion = 0;
                            break;
                        }
                        else if (r.gameObject.name == "MinionFore3")
                        {
                            hoveredMinion = 2;
                            break;
                        }
                        // A child of a trait element counts as hovering that trait, because the
                        // search walks up the parent chain.
                        if (r.gameObject.GetComponentInParent<UIE_Trait>() != null)
                        {
                            hoveredTrait = r.gameObject.GetComponentInParent<UIE_Trait>();
                        }
                        // Each stat label has a fixed caption object and a value object, and both
                        // map to the same index into smallDescTitles and smallDescDescs.
                        if (r.gameObject.name == "tFixedProfile" || r.gameObject.name == "tStatProfile")
                        {
                            hoveredSmallTitle = 0;
                        }
                        if (r.gameObject.name == "tFixedMenace" || r.gameObject.name == "tStatMenace")
                        {
                            hoveredSmallTitle = 1;
                        }
                        if (r.gameObject.name == "tHomeLocation" || r.gameObject.name == "tHomeLocation")
                        {
                            hoveredSmallTitle = 2;
                        }
                        if (r.gameObject.name == "tFixedWillpower" || r.gameObject.name == "tStatWill")
                        {
                            hoveredSmallTitle = 3;
                        }
                        if (r.gameObject.name == "tFixedAttack" || r.gameObject.name == "tStatAttack")
                        {
                            hoveredSmallTitle = 4;
                        }
                        if (r.gameObject.name == "tFixedDef" || r.gameObject.name == "tStatDef")
                        {
                            hoveredSmallTitle = 5;
                        }
                        if (r.gameObject.name == "tFixedMight" || r.gameObject.name == "tStatMight")
                        {
                            hoveredSmallTitle = 6;
                        }
                        if (r.gameObject.name == "tFixedLore" || r.gameObject.name == "tStatLore")
                        {
                            hoveredSmallTitle = 7;
                        }
                        if (r.gameObject.name == "tFixedIntrigue" || r.gameObject.name == "tStatIntrigue")
                        {
                            hoveredSmallTitle = 8;
                        }
                        if (r.gameObject.name == "tFixedCommand" || r.gameObject.name == "tStatCommand")
                        {
                            hoveredSmallTitle = 9;
                        }



                    }
                }
               

                // The popout needs a unit with a person, so hovering the portrait of a unit
                // without a person shows nothing.
                if (selectedUnit == null)
                {
                    showPerson = false;
                }
                else
                {
                    if (selectedUnit.person == null)
                    {
                        showPerson = false;
                    }
                }
                // Hidden whenever the portrait is not hovered, so it closes within fifteen frames
                // of the mouse leaving.
                personPopout.gameObject.SetActive(showPerson);
                if (showPerson)
                {
                    personPopout.setTo(selectedUnit.person, false);
                }
                // Only one tooltip is shown, in this priority: item, minion, trait, stat label; if
                // none applies, the box is hidden.
                if (hoveredItem != -1)
                {
                    if (selectedUnit.person != null && selectedUnit.person.items[hoveredItem] != null)
                    {
                        smallDesc.gameObject.SetActive(true);
                        smallDescTitle.text = selectedUnit.person.items[hoveredItem].getName();
                        smallDescText.text = selectedUnit.person.items[hoveredItem].getShortDesc();
                    }
                    else
                    {
                        smallDesc.gameObject.SetActive(false);
                    }
                }
                else if (hoveredMinion != -1)
                {
                    // Only a UA has minion slots, so minion hover on any other unit type, or on an
                    // empty slot, hides the box.
                    if (selectedUnit is UA && ((UA)selectedUnit).minions[hoveredMinion] != null)
                    {
                        UA ag = (UA)selectedUnit;
                        smallDesc.gameObject.SetActive(true);
                        smallDescTitle.text = ag.minions[hoveredMinion].getName();
                        smallDescText.text = ag.minions[hoveredMinion].getShortDesc();
                        // Each minion trait adds its own line, so a minion with two traits shows
                        // the short description followed by two "Trait:" lines.
                        foreach (MinionTrait trait in ag.minions[hoveredMinion].traits)
                        {
                            smallDescText.text += "\nTrait: " + trait.getName() + ": " + trait.getDesc();
                        }
                    }
                    else
                    {
                        smallDesc.gameObject.SetActive(false);
                    }
                }
                else if (hoveredTrait)
                {
                    smallDesc.gameObject.SetActive(true);
                    smallDescTitle.text = hoveredTrait.trait.getName();
                    smallDescText.text = hoveredTrait.trait.getDesc();
                }
                else if (hoveredSmallTitle != -1)
                {
                    smallDesc.gameObject.SetActive(true);
                    smallDescTitle.text = smallDescTitles[hoveredSmallTitle];
                    smallDescText.text = smallDescDescs[hoveredSmallTitle];
                    // Profile and menace also show the agent's current floor, rounded up; for
                    // example, an inner_profileMin of 12.3 is shown as 13.
                    if (hoveredSmallTitle == 0)
                    {
                        smallDescText.text += "\n\nAn agent's profile cannot drop below a minimum value, which grows as their profile grows. This agent currently has a minimum of " + ((int) Math.Ceiling(selectedUnit.inner_profileMin)) + " (before item and minion trait contributions are applied)";
                    }
                    if (hoveredSmallTitle == 1)
                    {
                        smallDescText.text += "\n\nAn agent's menace cannot drop below a minimum value, which grows as their menace grows. This agent currently has a minimum of " + ((int)Math.Ceiling(selectedUnit.inner_menaceMin)) + " (before item and minion trait contributions are applied)";
                    }
                }
                else
                {
                    // Reached when nothing is hovered or tooltips are blocked, so the box never
                    // stays up after the mouse leaves.
                    smallDesc.gameObject.SetActive(false);
                }
            }
        }


        /// <summary>
        /// Pans the map to the selected unit's home location; a homeLocation of -1 means there is
        /// none, and nothing happens.
        /// </summary>
        public void bGoToHomeLocation()
        {
            if (selectedUnit != null)
            {
                if (selectedUnit.homeLocation != -1)
                {
                    Location l = world.map.locations[selectedUnit.homeLocation];
                    GraphicalMap.panTo(l.hex);
                }
            }
        }public void bGoTo()
        {
            // Centres the map on the hex the selected unit currently stands on.
            if (selectedUnit != null)
            {
                GraphicalMap.panTo(selectedUnit.location.hex.x, selectedUnit.location.hex.y);
            }
        }
        /// <summary>
        /// Opens the rename popup for the selected unit's person; units without a person cannot be
        /// renamed.
        /// </summary>
        public void bRename()
        {
            if (selectedUnit != null)
            {
                if (selectedUnit.person != null)
                {
                    world.prefabStore.popRename(selectedUnit.person);
                }
            }
        }
        /// <summary>
        /// Toggles quest alerts for the selected unit's person and confirms the new state in a
        /// message popup.
        /// </summary>
        public void bWatch()
        {
            if (selectedUnit != null)
            {
                if (selectedUnit.person != null)
                {
                    selectedUnit.person.watched = !selectedUnit.person.watched;
                    // The message follows isWatched() after the toggle, not the old value, so it
                    // always describes the state just set.
                    if (selectedUnit.person.isWatched())
                    {
                        world.prefabStore.popMsg("You will receive alerts when " + selectedUnit.getName() + " begins a quest.\n\nClick again to toggle off", false, false);
                    }
                    else
                    {
                        world.prefabStore.popMsg("You will no longer receive alerts when " + selectedUnit.getName() + " begins a quest.\n\nClick again to toggle on", false, false);
                    }
                }
            }
        }
        /// <summary>
        /// Spawns the Family View Popup - If the world blocker is not null, something is currently open, and so it will not spawn anything.
        /// </summary>
        public void bFamilyView()
        {
            if (world.ui.blocker != null)
            {
                return;
            }
            if (selectedUnit != null)
            {
                if (selectedUnit.person != null)
                {
                    world.ui.addBlocker(world.prefabStore.getFamilyView(selectedUnit.person).gameObject);
                }
            }
        }
        /// <summary>
        /// Opens the level-up popup only for a commandable UA with a person. Unlike the button
        /// shown by setTo, it does not check for unspent skill points.
        /// </summary>
        public void bLevelUp()
        {
            // The UA check comes first, so the cast in the popup call below only runs on a UA.
            if (selectedUnit is UA && selectedUnit.person != null && selectedUnit.isCommandable())
            {
                world.prefabStore.popAgentLevelUp((UA)selectedUnit);
            }
        }
        /// <summary>
        /// Writes every panel element from the unit and stores it as selectedUnit. Slots and texts
        /// that may not apply are reset first, so nothing from the previously shown unit remains.
        /// </summary>
        public void setTo(Unit unit)
        {
            title.text = unit.getName();
            selectedUnit = unit;
            // -1 means no home location, which is shown as empty text; a null location name also
            // becomes empty text.
            if (unit.homeLocation != -1)
            {
                textHomeLocation.text = unit.map.locations[unit.homeLocation].getName(true) ?? "";
            }
            else
            {
                textHomeLocation.text = "";
            }
            textHp.text = unit.hp + "/" + unit.maxHp;



            // Both values are rounded up along with their floors; a menace of 4.2 with a floor of
            // 1.5 reads "5 (min: 2)".
            textMenace.text = "" + (int)Math.Ceiling(unit.menace) + " (min: " + (int)Math.Ceiling(unit.inner_menaceMin) + ")";
            textProfile.text = "" + (int)Math.Ceiling(unit.profile) + " (min: " + (int)Math.Ceiling(unit.inner_profileMin) + ")";
            // Units whose society is a Society get the first flag style; any other society type
            // gets the second. Sigil and colours come from the society in both cases.
            if (unit.society is Society)
            {
                flagBorder.sprite = unit.map.world.textureStore.flag1Back;
                flagBack.sprite = unit.map.world.textureStore.flag1Fore;
            }
            else
            {
                flagBorder.sprite = unit.map.world.textureStore.flag2Back;
                flagBack.sprite = unit.map.world.textureStore.flag2Fore;
            }
            flagSigil.sprite = unit.map.world.textureStore.flagSigils[unit.society.flagSigil];
            flagSigil.color = unit.society.color2;
            flagBack.color = unit.society.color;
            // Cleared here and refilled only for a UA, so other unit types show no command limit.
            textMinionLimit.text = "";
            // All minion and item slots are set to the clear sprite before filling, so empty slots
            // and slots from the previous unit show nothing.
            for (int i = 0; i < minionsBack.Length; i++)
            {
                minionsBack[i].sprite = world.textureStore.clear;
                minionsFore[i].sprite = world.textureStore.clear;
            }
            for (int i = 0; i < itemsBack.Length; i++)
            {
                itemsBack[i].sprite = world.textureStore.clear;
                itemsFore[i].sprite = world.textureStore.clear;
            }
        
            // Items and sanity belong to the person, so a unit without one shows empty item slots
            // and no sanity text.
            if (unit.person!=null)
            {

                textSanity.text = unit.person.sanity + "/" + unit.person.maxSanity;
                for (int i = 0; i < itemsBack.Length; i++)
                {
                    if (unit.person.items[i] != null)
                    {
                        itemsFore[i].sprite = unit.person.items[i].getIconFore();
                        itemsBack[i].sprite = unit.person.items[i].getIconBack();

                    }  
                }
            }
            else
            {
                textSanity.text = "";
            }
            // The level-up button is shown only for a commandable unit with a person and at least
            // one unspent skill point.
            buttonLevelUp.gameObject.SetActive((unit.isCommandable() && unit.person != null && unit.person.skillPoints > 0));
            textChallengeProgress.text = "";
            // Shows moves left out of the maximum; with 3 maximum moves and 1 taken, it reads
            // "Moves Remaining 2/3".
            textMovesRemaining.text = "Moves Remaining " + (unit.getMaxMoves()-unit.movesTaken) +"/"+unit.getMaxMoves();
            if (unit.task == null)
            {
                textTask.text = "";
            }
            else
            {
                textTask.text = unit.task.getShort();
                // Progress and turns left are shown only for a UA performing a challenge that is
                // not indefinite; other tasks show just their short text.
                if (unit.task is Task_PerformChallenge && !((Task_PerformChallenge)unit.task).challenge.isIndefinite() && unit is UA)
                {
                    UA ua = (UA)unit;
                    Task_PerformChallenge t = (Task_PerformChallenge)unit.task;
                    double perTurn = t.challenge.getProgressPerTurn(ua, null);
                    
                    // Truncates the per-turn rate to one decimal for display, so 2.37 becomes
                    // 23.7, then 23, then 2.3. The turn count below still uses the full rate.
                    perTurn *= 10;
                    perTurn = (int)perTurn;
                    perTurn /= 10;
                    int turnsLeft = 0;
                    // A rate under 0.01 is treated as 100 turns left instead of dividing by an
                    // almost-zero rate.
                    if (t.challenge.getProgressPerTurn(ua, null) < 0.01)
                    {
                        turnsLeft = 100;
                    }
                    else
                    {
                        // Rounds the remaining work divided by the rate up; with complexity 50,
                        // progress 20 and rate 4, ceil(30 / 4) gives 8 turns.
                        turnsLeft = (int)Math.Ceiling((t.challenge.getComplexityAfterDifficulty() - t.progress) / t.challenge.getProgressPerTurn(ua, null));
                    }
                    // Only counts above 100 read "100+"; exactly 100, including the slow-rate
                    // case, reads "100".
                    string turns = "100+";
                    if (turnsLeft <= 100)
                    {
                        turns = turnsLeft + "";
                    }

                    textChallengeProgress.text = "Progress: " + Math.Floor(t.progress) + "/" + Math.Ceiling(t.challenge.getComplexityAfterDifficulty()) + " (+" + perTurn + " per Turn)\nTurns Left: "+turns;
                }
            }
            // Removes the trait elements of the previously shown unit. Unity destroys them at the
            // end of the frame, so the new elements are added alongside them until then.
            foreach (Transform child in traitArea)
            {
                GameObject.Destroy(child.gameObject);
            }
            // The special-rule colour and text are set for every unit type, not only for agents.
            textSpecialRule.color = unit.getSpecialColor() ;
            textSpecialRule.text = unit.getSpecialRuleDesc();
            //ok, time for the mysterious and tricky traits
            if (unit is UA)
            {
                // Stats, command limit, gold, minions and traits are filled only for a UA. This
                // block also reads ua.person directly for gold and traits.
                UA ua = (UA)unit;

                textStatCommand.text = ua.getStatCommand() + "";
                textStatMight.text = ua.getStatMight() + "";
                textStatIntrigue.text = ua.getStatIntrigue() + "";
                textStatLore.text = ua.getStatLore() + "";
                // Shows command in use over the cap, for example "Command Limit:\n3/5" when
                // minions use 3 of 5.
                textMinionLimit.text = "Command Limit:\n" + ua.getCurrentlyUsedCommand() + "/" + ua.getStatCommandLimit() ;
                textStatAttack.text = ua.getStatAttack() + "";
                textStatDefence.text = ua.getMaxDefence() + "";
                textStatGold.text = ua.person.gold + "";
                


                // Minion i goes into slot i, and empty minion entries keep the clear sprite set
                // earlier.
                for (int i = 0; i < minionsBack.Length; i++)
                {
                    if (ua.minions[i]!=null)
                    {
                        minionsBack[i].sprite = ua.minions[i].getIconBack();
                        minionsFore[i].sprite = ua.minions[i].getIcon();
                    }
                }
                

                // One trait element is created per person trait, and each one is given the world
                // and its trait to display.
                foreach (Trait thisTrait in unit.person.traits)
                {
                    GameObject traitObj = GameObject.Instantiate(world.prefabStore.uieTrait, traitArea);
                    UIE_Trait traitBar = traitObj.GetComponent<UIE_Trait>();
                    traitBar.setTo(world,thisTrait);
                }


            }
            else
            {
                
                // For units that are not a UA, only attack, defence and gold are blanked here.
                textStatAttack.text = "";
                textStatDefence.text = "";
                textStatGold.text = "";
            }
            


            // Portrait sprites come from the unit itself, so they are set for every unit type,
            // with or without a person.
            personBack.sprite = unit.getPortraitBackground();
            personPortrait.sprite = unit.getPortraitForeground();
            // UAE units and units without a person never show the shadow overlay. For everyone
            // else, the person's shadow value is used directly as the overlay alpha, so 0 is
            // invisible and 1 is fully opaque.
            if (unit is UAE || unit.person == null)
            {
                personShadow.color = Color.clear;
            }
            else
            {
                personShadow.color = new Color(1f, 1f, 1f, (float)unit.person.shadow);
            }
        }

    }


}
