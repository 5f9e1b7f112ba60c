/*
 * Fills a side panel with entries for the unit selected on the map, and on every tenth frame it
 * raycasts the UI under the mouse to show hover popups. checkData clears listContent and rebuilds
 * it from currentTab and the selected unit. For a UA it shows location modifiers, a planning list
 * of tasks scored by utility, or the actions and challenges on offer. For a UM it shows raze,
 * drive-back, battle and ritual entries. The tab buttons change currentTab and then call
 * checkData. Update finds the UIE_Property, UIE_ChallengePerception or UIE_Challenge entries that
 * checkData created and fills reasonsPopup, challengePopout or the side modifier details from
 * them. The class is its own comparer for three element types, so each Sort(this) call picks its
 * overload from the list's element type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.EventSystems;

namespace Assets.Code
{
    /// <summary>
    /// The three IComparer implementations sort task blocks by descending utility, reason messages
    /// by descending magnitude, and challenges by the ordering array and then by complexity.
    /// </summary>
    public class UIScroll_Unit : MonoBehaviour, IComparer<UIScroll_Unit.SortableTaskBlock>, IComparer<ReasonMsg>, IComparer<Challenge>
    {
        public UIMaster master;
        public Text title;
        public Text textTabDesc;
        public Text viewSocButtonText;
        public Text modeToggle;
        public RectTransform listContent;
        public GameObject reasonsPopup;
        public Text reasonsTitle;
        public RectTransform reasonsList;

        public Text timeStats;
        public GameObject heroCompressionToggle;
        public GameObject agentCompression;
        public Toggle tHeroCompression;

        /// <summary>
        /// Counts Update calls so that the hover raycast runs only when the count is a multiple of
        /// 10.
        /// </summary>
        private long tick = 0;
        public Tab currentTab;
        public UISideChallengeDetails challengePopout;
        /// <summary>
        /// Indexed by the integer value of a challenge's type and read by Compare(Challenge). The
        /// actions view fills it from the selected agent's stats just before it sorts, so the
        /// values are stale until that happens. Any type value must lie in 0 to 4, or the lookup
        /// throws an IndexOutOfRangeException.
        /// </summary>
        public int[] ordering = new int[5];


        public void Start()
        {
            // Start runs before the first Update, so the panel opens on CHALLENGES and not on the
            // enum's default value, PERCEPTION.
            currentTab = Tab.CHALLENGES;
        }


        public void Update()
        {
            tick++;
            if (tick % 10 == 0)
            {
                // Hidden on every polling pass and shown again only by the branches that need it,
                // so the details vanish once the mouse moves off a relevant entry.
                master.uiScrollables.sideModifierDetails.gameObject.SetActive(false);
                 
                // Builds a pointer event at the current mouse position so that RaycastAll reports
                // every UI element under the cursor, whether or not it was clicked.
                var m_PointerEventData = new PointerEventData(EventSystem.current);
                m_PointerEventData.pointerId = -1;
                m_PointerEventData.position = Input.mousePosition;

                //Create a list of Raycast Results
                List<RaycastResult> results = new List<RaycastResult>();


                //Raycast using the Graphics Raycaster and mouse click position
               EventSystem.current.RaycastAll(m_PointerEventData, results);

                UIE_Property ui_property = null;
                UIE_ChallengePerception ui_perceived = null;
                UIE_Challenge ui_challenge = null;

                // Later results overwrite earlier ones, so when several elements of one component
                // type are hit, the last one in the result list is used.
                foreach (RaycastResult result in results)
                {
                    if (result.gameObject.GetComponentInParent<UIE_ChallengePerception>() != null)
                    {
                        ui_perceived = result.gameObject.GetComponentInParent<UIE_ChallengePerception>();
                    }
                    if (result.gameObject.GetComponentInParent<UIE_Challenge>() != null)
                    {
                        ui_challenge = result.gameObject.GetComponentInParent<UIE_Challenge>();
                    }
                    if (result.gameObject.GetComponentInParent<UIE_Property>() != null)
                    {
                        ui_property = result.gameObject.GetComponentInParent<UIE_Property>();
                    }
                }

                // Priority order is a perceived task first, then a challenge entry, then a
                // property. Only one popup is filled per pass.
                if (ui_perceived != null)
                {
                    challengePopout.gameObject.SetActive(false);

                    reasonsPopup.gameObject.SetActive(true);
                    reasonsTitle.text = "Motivations";
                    // Destroy is deferred until the end of the frame, so the old lines stay in the
                    // hierarchy briefly while the new ones are appended after them.
                    foreach (Transform childTransform in reasonsList)
                    { UnityEngine.Object.Destroy(childTransform.gameObject); }

                    // Sorts the stored list in place by Compare(ReasonMsg), largest magnitude
                    // first. For example, values 3, -7 and 1 become -7, 3 and 1.
                    ui_perceived.srt.msgs.Sort(this);
                    foreach (ReasonMsg msg in ui_perceived.srt.msgs)
                    {
                        GameObject go_line = Instantiate(master.world.prefabStore.textLine, reasonsList);
                        Text text_line = go_line.GetComponent<Text>();
                        // If the value is fractional, the cast truncates toward zero. A value of
                        // -0.4 then prints as 0 but is still coloured red, because the colour test
                        // uses the unconverted value.
                        text_line.text = $"{(int)msg.value} : {msg.msg}";
                        if (msg.value > 0) { text_line.color = Color.green; }
                        else if (msg.value < 0) { text_line.color = Color.red; }
                        else { text_line.color = Color.grey; }
                    }

                    // The time breakdown and the quest details are refreshed only when the
                    // selected unit is a UA. Otherwise timeStats keeps its previous text.
                    var ua = GraphicalMap.selectedUnit as UA;

                    if (ua != null)
                    {
                        if (ui_perceived.challenge != null)
                        {
                            var dist = master.world.map.getStepDist(GraphicalMap.selectedUnit.location, ui_perceived.challenge.location);
                            // Turns needed are complexity after difficulty divided by progress per
                            // turn, rounded up and never below 1. A quotient of 6.25 gives 7, and
                            // a quotient of 0.3 gives 1.
                            var timein = (int)System.Math.Max(1, Math.Ceiling(ui_perceived.challenge.getComplexityAfterDifficulty() / ui_perceived.challenge.getProgressPerTurn(ua, null)));
                            // Four lines: step distance, turns of work, the flat time cost, and
                            // their sum. With distance 3, 7 turns and a flat cost of 2, the last
                            // line reads 12.
                            timeStats.text = $"{dist}\n{timein}\n{master.world.map.param.ua_flatTimeCostUtility}\n{dist + timein + master.world.map.param.ua_flatTimeCostUtility}";
                            master.uiScrollables.sideModifierDetails.gameObject.SetActive(true);
                            master.uiScrollables.sideModifierDetails.setToQuest(master.world, ui_perceived.challenge);
                        }
                        else
                        {
                            timeStats.text = "N/A\nN/A\nN/A";
                        }
                    }
                }
                else if (ui_challenge != null && GraphicalMap.selectedUnit as UA != null)
                {
                    // Hovering a challenge entry while an agent is selected shows the challenge
                    // popout for that agent and the entry's UA-side target, and hides the reasons
                    // list.
                    challengePopout.gameObject.SetActive(true);
                    reasonsPopup.gameObject.SetActive(false);
                    challengePopout.setTo(master.world, ui_challenge.challenge, ui_challenge.target, GraphicalMap.selectedUnit as UA, ui_challenge.special);
                }
                else if (ui_challenge != null && GraphicalMap.selectedUnit as UM != null)
                {
                    // The same popout for a selected army, using the entry's targetUM instead of
                    // target.
                    challengePopout.gameObject.SetActive(true);
                    reasonsPopup.gameObject.SetActive(false);
                    challengePopout.setTo(master.world, ui_challenge.challenge, ui_challenge.targetUM, GraphicalMap.selectedUnit as UM, ui_challenge.special);
                }
                else if (ui_property != null)
                {
                    // Property influences are listed in their stored order and, unlike task
                    // reasons, are not sorted by magnitude.
                    challengePopout.gameObject.SetActive(false);

                    reasonsPopup.gameObject.SetActive(true);
                    reasonsTitle.text = "Influences";
                    foreach (Transform childTransform in reasonsList)
                    { UnityEngine.Object.Destroy(childTransform.gameObject); }
                    foreach (ReasonMsg msg in ui_property.property.influences)
                    {
                        GameObject go_line = Instantiate(master.world.prefabStore.textLine, reasonsList);
                        Text text_line = go_line.GetComponent<Text>();
                        text_line.text = $"{(int)msg.value} : {msg.msg}";
                        if (msg.value > 0) { text_line.color = Color.green; }
                        else if (msg.value < 0) { text_line.color = Color.red; }
                        else { text_line.color = Color.grey; }
                    }

                    master.uiScrollables.sideModifierDetails.gameObject.SetActive(true);
                    master.uiScrollables.sideModifierDetails.setTo(master.world, ui_property.property);
                }
                else
                {
                    // Nothing relevant is under the cursor, so both popups close. The modifier
                    // details were already hidden at the start of the pass.
                    reasonsPopup.gameObject.SetActive(false);
                    challengePopout.gameObject.SetActive(false);
                }
            }
        }


        /// <summary>
        /// Rebuilds the list from scratch on every call. Any selection or tab change is reflected
        /// only when this runs again, as the tab buttons below do.
        /// </summary>
        public void checkData()
        {
            

            // Both toggles start hidden and are re-enabled only by the views that use them.
            heroCompressionToggle.gameObject.SetActive(false);
            agentCompression.gameObject.SetActive(false);

            foreach (Transform childTransform in listContent)
            { UnityEngine.Object.Destroy(childTransform.gameObject); }

            // The label names the other view. It reads "Modifiers" on the challenges tab and
            // "Challenges" on the others.
            if (currentTab == Tab.CHALLENGES)
            {
                modeToggle.text = "Modifiers";
            }
            else
            {
                modeToggle.text = "Challenges";
            }

            UA sel_ua = null;
            if (GraphicalMap.selectedUnit != null && GraphicalMap.selectedUnit as UA != null)
            {
                sel_ua = GraphicalMap.selectedUnit as UA;
                // The modifiers tab lists one property box for each property at the selected
                // unit's location.
                if (currentTab == Tab.MODIFIERS)
                {
                    heroCompressionToggle.gameObject.SetActive(false);
                    textTabDesc.text = "MODIFIERS: These are the modifiers in the location the current unit is in";
                    foreach (var prop in GraphicalMap.selectedUnit.location.properties)
                    {
                        GameObject go = Instantiate(master.world.prefabStore.uiePropertyBox, listContent);
                        UIE_Property uie = go.GetComponent<UIE_Property>();
                        uie.setTo(master.world, prop);
                    }
                }
                else if (!sel_ua.isCommandable())
                {
                    // An agent that is not commandable always gets the planning view, whether the
                    // tab is PERCEPTION or CHALLENGES.
                    heroCompressionToggle.gameObject.SetActive(true);

                    textTabDesc.text = "PLANNING: These are the actions visible to the selected agent, with their desire to complete them. They will aim to take the top action after completing their current task if no other agent is already performing it";

                    // For a UAEN the description and toggle are shown but no tasks are built, so
                    // the list stays empty.
                    if (!(sel_ua as UAEN != null))
                    {
                        List<SortableTaskBlock> tasks = new List<SortableTaskBlock>();

                        // Each visible challenge becomes one task. The task's own msgs list is
                        // passed in so that the utility call can record the reasons behind its
                        // score.
                        foreach (var c in sel_ua.getVisibleChallenges(false))
                        {
                            var task = new SortableTaskBlock();
                            task.challenge = c;
                            task.utility = sel_ua.getChallengeUtility(c, task.msgs);
                            tasks.Add(task);
                        }
                        foreach (var unit in sel_ua.getVisibleUnits())
                        {
                            // Armies (UM) produce no tasks in the planning view.
                            if (unit as UM != null)
                            { }
                            else
                            {
                                // Every other visible unit gets an attack task. It also gets a
                                // bodyguard task unless the selected agent is the awareness
                                // manager's chosen one, and a disrupt task when it is a UA, so one
                                // visible UA can add three entries.
                                var task = new SortableTaskBlock();
                                task.unitToAttack = unit;
                                task.utility = sel_ua.getAttackUility(unit, task.msgs, true);
                                tasks.Add(task);
                                if (!(sel_ua == unit.map.awarenessManager.getChosenOne()))
                                {
                                    task = new SortableTaskBlock();
                                    task.unitToGuard = unit;
                                    task.utility = sel_ua.getBodyguardUtility(unit, task.msgs);
                                    tasks.Add(task);
                                }
                                var o_ua = unit as UA;
                                if (o_ua != null)
                                {
                                    task = new SortableTaskBlock();
                                    task.unitToDisrupt = unit;
                                    task.utility = sel_ua.getDisruptUtility(unit, task.msgs);
                                    tasks.Add(task);
                                }
                            }
                        }

                        // Highest utility comes first. Utilities 5, 12 and -3 order as 12, 5, -3,
                        // and equal utilities may end up in any order.
                        tasks.Sort(this);

                        var displayed = 10;

                        var tasktypes = new HashSet<Type>();

                        foreach (var task in tasks)
                        {
                            // With compression on, only the first task of each concrete challenge
                            // type is kept. Because the list is sorted, that is the
                            // highest-scoring one. Attack, guard and disrupt tasks have no
                            // challenge and are never dropped.
                            if (tHeroCompression.isOn)
                            {
                                if (task.challenge != null)
                                {
                                    if (tasktypes.Contains(task.challenge.GetType())) { continue; }
                                    else { tasktypes.Add(task.challenge.GetType()); }
                                }
                            }

                            GameObject go = Instantiate(master.world.prefabStore.uieChallengePerceptionBox, listContent);
                            UIE_ChallengePerception uie = go.GetComponent<UIE_ChallengePerception>();

                            uie.setTo(master.world, task);

                            displayed--;
                        }
                    }
                }
                else
                {
                        // A commandable agent gets the actions view on any tab other than
                        // MODIFIERS.
                        agentCompression.gameObject.SetActive(true);
                        textTabDesc.text = "ACTIONS: These are the actions available at this location to your agent. Hover to view more details and click to begin task";

                        // Ends up holding the item rituals first, followed by the location's
                        // sorted challenges.
                        List<Challenge> rit = new List<Challenge>();



                        List<Challenge> challenges = new List<Challenge>();


                        challenges.AddRange(sel_ua.location.GetChallenges());

                        // Slots follow the challenge type values: 0 intrigue, 1 might, 2 lore, 3
                        // command, and 4 fixed at 0. With might 5 and lore 2, might challenges
                        // sort ahead of lore ones. Type 4 sorts after any type whose stat is
                        // positive.
                        ordering[3] = sel_ua.getStatCommand();
                        ordering[1] = sel_ua.getStatMight();
                        ordering[2] = sel_ua.getStatLore();
                        ordering[0] = sel_ua.getStatIntrigue();
                        ordering[4] = 0;

                        // Only the location challenges are sorted. Item rituals are added in front
                        // of them in their own order.
                        challenges.Sort(this);

                        // Empty item slots are skipped before rituals are gathered.
                        foreach (Item item in sel_ua.person.items) {
                            if (item == null) continue;
                            rit.AddRange(item.getRituals(sel_ua));
                        }
                        rit.AddRange(challenges);


                        // A filter value of -1 means no filter. Any other value keeps only
                        // challenges whose type value equals it, and it applies to item rituals
                        // too.
                        if (UIScrollableRight.challengeStatFilter != -1)
                        {
                            List<Challenge> splist = new List<Challenge>();
                            foreach (var c in rit)
                            {
                                if ((int)c.getChallengeType() == UIScrollableRight.challengeStatFilter)
                                {
                                    splist.Add(c);
                                }
                            }
                            rit = splist;
                        }

                        // The compact box is used when the world option is set. The army view
                        // below always uses the full box.
                        var uiestem = master.world.prefabStore.uieChallengeBox;
                        if(master.world.option_miniChallenges)
                        {
                            uiestem = master.world.prefabStore.uieChallengeBoxMini;
                        }

                        // Agent interactions are offered outside the tutorial, or inside it only
                        // once the tutorial reaches the attack-hero state.
                        if (!sel_ua.map.tutorial || sel_ua.map.tutorialState == ManagerTutorial.STATE_ATTACK_HERO)
                        {
                            foreach (var unit in sel_ua.location.units)
                            {
                                var other = unit as UA;
                                // The selected agent itself and any non-UA units are skipped. The
                                // listeners capture `other`, which is declared inside the loop
                                // body, so each button acts on its own unit.
                                if (other != null && unit != sel_ua)
                                {
                                    // A non-commandable agent gets an attack entry. A
                                    // non-commandable UAG therefore gets both attack and rob
                                    // entries.
                                    if (!other.isCommandable())
                                    {
                                        GameObject uie_attack = Instantiate(uiestem, listContent);
                                        UIE_Challenge uie_attack_c = uie_attack.GetComponent<UIE_Challenge>();
                                        uie_attack_c.setTo(master.world, other);
                                        uie_attack_c.button.onClick.AddListener(delegate {
                                            sel_ua.playerTriesToAttack(other);
                                        });
                                    }

                                    if (other.isCommandable())
                                    {
                                        GameObject uie_attack = Instantiate(uiestem, listContent);
                                        UIE_Challenge uie_attack_c = uie_attack.GetComponent<UIE_Challenge>();
                                        uie_attack_c.setToTrade(master.world, other);
                                        uie_attack_c.button.onClick.AddListener(delegate {
                                            sel_ua.playerTriesToTrade(other);
                                        });
                                    }
                                    else if (other as UAG != null)
                                    {
                                        GameObject uie_attack = Instantiate(uiestem, listContent);
                                        UIE_Challenge uie_attack_c = uie_attack.GetComponent<UIE_Challenge>();
                                        // The flag passed is true when the other agent's level is
                                        // at least the selected agent's. For example, 4 against 4
                                        // gives true.
                                        uie_attack_c.setToRob(master.world, other, other.person.level >= sel_ua.person.level);
                                        uie_attack_c.button.onClick.AddListener(delegate {
                                            sel_ua.playerTriesToRob(other);
                                        });
                                    }

                                    // A follow entry appears only when a harvester agent shares
                                    // the location with a UAG.
                                    if (sel_ua as UAE_Harvester != null && other as UAG != null)
                                    {
                                        GameObject uie_follow = Instantiate(uiestem, listContent);
                                        UIE_Challenge uie_follow_c = uie_follow.GetComponent<UIE_Challenge>();
                                        uie_follow_c.setToFollow(master.world, other);
                                        uie_follow_c.button.onClick.AddListener(delegate {
                                            sel_ua.playerTriesToFollow(other);
                                        });
                                    }
                                }
                            }
                        }




                        // The minions entry appears outside the tutorial when at least one minion
                        // slot is filled. An all-empty array adds nothing.
                        if (!sel_ua.map.tutorial)
                        {
                            bool add = false;
                            for(int i = 0; i < sel_ua.minions.Length; i++)
                            {
                                if (sel_ua.minions[i] != null) { add = true; break; }
                            }
                            if (add)
                            {
                                GameObject uie_minions = Instantiate(uiestem, listContent);
                                UIE_Challenge uie_minions_c = uie_minions.GetComponent<UIE_Challenge>();

                                uie_minions_c.setToMinions(master.world, false);
                                uie_minions_c.button.onClick.AddListener(delegate {
                                    sel_ua.playedOpensMinions(sel_ua);
                                });
                            }
                        }

                        // The unit's own rituals get their own header and are listed before the
                        // location challenges, without the validity or location checks.
                        if(sel_ua.rituals.Count > 0)
                        {
                            GameObject mod_text = Instantiate(master.world.prefabStore.textLineNarrow, listContent);
                            Text text = mod_text.GetComponent<Text>();
                            text.text = "Unit's Challenges";
                            text.color = Color.gray;

                            foreach (var c in sel_ua.rituals)
                            {
                                mod_text = Instantiate(uiestem, listContent);

                                UIE_Challenge uie = mod_text.GetComponent<UIE_Challenge>();

                                uie.setTo(master.world, c, sel_ua);

                                uie.button.onClick.AddListener(delegate {
                                    sel_ua.playerTriesToStartChallenge(c);
                                });
                            }
                        }
                        // The "Challenges" header is always added, even when no entries follow it.
                        var mod = Instantiate(master.world.prefabStore.textLineNarrow, listContent);
                        Text tex = mod.GetComponent<Text>();
                        tex.text = "Challenges";
                        tex.color = Color.gray;

                        // First pass: valid entries only, in the sorted order of rit. Rituals are
                        // exempt from the same-location rule, and other challenges must be at the
                        // agent's location.
                        foreach (var c in rit)
                        {
                            if (c.isGoodTernary() == 1)
                            { continue; }
                            if (!c.valid() || !c.validFor(sel_ua))
                            { continue; }
                            if (!(c as Ritual != null) && !(c.location == sel_ua.location))
                            {
                                continue;
                            }
                            mod = Instantiate(uiestem, listContent);

                            UIE_Challenge uie = mod.GetComponent<UIE_Challenge>();

                            uie.setTo(master.world, c, sel_ua);

                            uie.button.onClick.AddListener(delegate {
                                sel_ua.playerTriesToStartChallenge(c);
                            });
                        }
                        // Second pass: the same filters but only invalid entries, so they appear
                        // after the valid ones. The conditions are complementary, so no challenge
                        // is listed twice.
                        foreach (var c in rit)
                        {
                            if (c.isGoodTernary() == 1)
                            { continue; }
                            if (c.valid() && c.validFor(sel_ua))
                            {
                                continue;
                            }
                            if (!(c as Ritual != null) && !(c.location == sel_ua.location))
                            {
                                continue;
                            }
                            mod = Instantiate(uiestem, listContent);

                            UIE_Challenge uie = mod.GetComponent<UIE_Challenge>();

                            uie.setTo(master.world, c, sel_ua);

                            uie.button.onClick.AddListener(delegate {
                                sel_ua.playerTriesToStartChallenge(c);
                            });
                        }
                }

            }
            else
            {
                UM _um = null;
                // The army view does not consult currentTab, so the modifiers tab shows the same
                // content for a UM.
                if (GraphicalMap.selectedUnit != null && GraphicalMap.selectedUnit as UM != null)
                {
                    _um = GraphicalMap.selectedUnit as UM;

                    if (_um.isCommandable())
                    {
                        textTabDesc.text = "Commandable Military can Raze Human Settlements or cause heroes to retreat";

                        // Razing is offered only when the location's settlement is a
                        // SettlementHuman.
                        if (_um.location.settlement as SettlementHuman != null)
                        {
                            GameObject uie_raze = Instantiate(master.world.prefabStore.uieChallengeBox, listContent);
                            UIE_Challenge uie_raze_c = uie_raze.GetComponent<UIE_Challenge>();
                            uie_raze_c.setToRazeSettlement(master.world, _um.location.settlement as SettlementHuman);
                            uie_raze_c.button.onClick.AddListener(delegate {
                                _um.playerCommandsRazeSettlement();
                            });
                        }

                        foreach (var unit in _um.location.units)
                        {
                            var ua = unit as UA;
                            // Each non-commandable agent at the location gets a drive-back entry.
                            if (ua != null && !unit.isCommandable())
                            {
                                GameObject uie_attack = Instantiate(master.world.prefabStore.uieChallengeBox, listContent);
                                UIE_Challenge uie_attack_c = uie_attack.GetComponent<UIE_Challenge>();
                                uie_attack_c.setToDriveBack(master.world, ua);
                                uie_attack_c.button.onClick.AddListener(delegate {
                                    _um.playerCommandsDriveBack(ua);
                                });
                            }

                            var _um2 = unit as UM;
                            // Battle is offered against non-commandable armies of a different
                            // society only. Armies of the same society are skipped.
                            if (_um2 != null && !unit.isCommandable() && unit.society != _um.society)
                            {
                                GameObject uie_attack = Instantiate(master.world.prefabStore.uieChallengeBox, listContent);
                                UIE_Challenge uie_attack_c = uie_attack.GetComponent<UIE_Challenge>();
                                uie_attack_c.setToBattle(master.world, _um2);
                                uie_attack_c.button.onClick.AddListener(delegate {
                                    _um.playerOrdersAttack(_um2);
                                });
                            }
                        }

                        if (_um.rituals.Count > 0)
                        {
                            GameObject mod_text = Instantiate(master.world.prefabStore.textLineNarrow, listContent);
                            Text text = mod_text.GetComponent<Text>();
                            text.text = "Unit's Challenges";
                            text.color = Color.gray;

                            foreach (var c in _um.rituals)
                            {
                                mod_text = Instantiate(master.world.prefabStore.uieChallengeBox, listContent);

                                UIE_Challenge uie = mod_text.GetComponent<UIE_Challenge>();

                                uie.setTo(master.world, c, _um);

                                uie.button.onClick.AddListener(delegate {
                                    _um.playerTriesToStartChallenge(c);
                                });
                            }
                        }
                    }
                    else
                    {
                        textTabDesc.text = "Army is not commandable";
                    }

                }
                else
                {
                    // No selection, or a selection that is neither a UA nor a UM, leaves only this
                    // description in the emptied list.
                    textTabDesc.text = "No unit selected";
                }
            }
        }

        public void bToChallenges()
        {
            currentTab = Tab.CHALLENGES;
            checkData();
        }

        public void bToPerception()
        {
            currentTab = Tab.PERCEPTION;
            checkData();
        }

        /// <summary>
        /// From MODIFIERS this returns to CHALLENGES. From CHALLENGES or PERCEPTION it goes to
        /// MODIFIERS.
        /// </summary>
        public void bToggleMode()
        {
            if(currentTab == Tab.MODIFIERS)
            {
                currentTab = Tab.CHALLENGES;
            }
            else
            {
                currentTab = Tab.MODIFIERS;
            }
            checkData();
        }


        /// <summary>
        /// PERCEPTION is value 0, the default for an unassigned field.
        /// </summary>
        public enum Tab { PERCEPTION, CHALLENGES, MODIFIERS }




        /// <summary>
        /// checkData sets at most one of the target fields or the challenge on each block. msgs is
        /// filled by the utility call that scored it.
        /// </summary>
        public class SortableTaskBlock
        {
            public Unit unitToAttack = null;
            public Unit unitToGuard = null;
            public Unit unitToDisrupt = null;
            public Challenge challenge = null;
            public double utility = 0;
            public List<ReasonMsg> msgs = new List<ReasonMsg>();
        }


        /// <summary>
        /// Returns -1 when x scores higher, so sorting puts the largest utility first. Equal
        /// utilities return 0.
        /// </summary>
        public int Compare(UIScroll_Unit.SortableTaskBlock x, UIScroll_Unit.SortableTaskBlock y)
        {
            if (x.utility > y.utility)
            { return -1; }
            else if (x.utility < y.utility)
            { return 1; }
            return 0;
        }

        /// <summary>
        /// Compares magnitudes only, so -7 sorts ahead of 3, and 5 and -5 tie.
        /// </summary>
        public int Compare(ReasonMsg x, ReasonMsg y)
        {
            if (System.Math.Abs(x.value) > System.Math.Abs(y.value))
            { return -1; }
            else if (System.Math.Abs(x.value) < System.Math.Abs(y.value))
            { return 1; }
            return 0;
        }

        /// <summary>
        /// Challenges of types with higher stat values sort first. Within the same ordering value,
        /// higher complexity after difficulty sorts first.
        /// </summary>
        public int Compare(Challenge x, Challenge y)
        {
            var typeOrderA = ordering[(int)x.getChallengeType()];
            var typeOrderB = ordering[(int)y.getChallengeType()];

            if(typeOrderA != typeOrderB)
            {
                // Returning 1 when x's value is lower places x after y. This gives a descending
                // order by stat.
                if(typeOrderA < typeOrderB) { return 1; }
                else if(typeOrderA > typeOrderB) { return -1; }
                else { return 0; }
            }

            // Reached only when both types share an ordering value. Returning 1 when x is simpler
            // places x later, so 30 sorts ahead of 12.
            if (x.getComplexityAfterDifficulty() < y.getComplexityAfterDifficulty())
            { return 1; }
            else if (y.getComplexityAfterDifficulty() < x.getComplexityAfterDifficulty())
            { return -1; }
            return 0;
        }
    }
}
