/*
 * Shows details of the location on the currently selected map hex in one of five tabs, and shows a
 * popup of reasons under the mouse pointer. The tab buttons and tabPressed set currentTab and then
 * call checkData, which destroys the old list entries and builds new ones from
 * GraphicalMap.selectedHex for that tab only. Action rows are scored with getUtility before they
 * are shown, and challenges are ordered and filtered. Update polls what is under the mouse every
 * 15 frames and fills the reasons popup and the side details panel, using the same currentTab to
 * decide which kind of row counts. The class is its own comparer for the three sorts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Assets.Code
{
    /// <summary>
    /// Implements three IComparer interfaces so that checkData can pass this component straight to
    /// List.Sort for action rows, nation or monster rows, and challenges.
    /// </summary>
    public class UIScroll_Locs : MonoBehaviour, IComparer<UIScroll_Locs.SortableAction>, IComparer<UIScroll_Locs.SortableAN>, IComparer<Challenge>
    {

        /// <summary>
        /// Pairs a local action with its utility score and the reasons that produced it, so the
        /// rows can be sorted and the popup can list the reasons later.
        /// </summary>
        public class SortableAction
        {
            public Action action;
            /// <summary>
            /// Utility from getUtility, or 0 when no score was computed; larger values sort first.
            /// </summary>
            public double d;
            /// <summary>
            /// Filled by getUtility as a side effect, then read by Update through the row's srt to
            /// build the Motivations popup.
            /// </summary>
            public List<ReasonMsg> msgs = new List<ReasonMsg>();
        }

        /// <summary>
        /// Row for the nation actions tab; for a Society only action is set, for an
        /// SG_ActionTakingMonster only monsterActions is set.
        /// </summary>
        public class SortableAN
        {
            public AN action;
            public MonsterAction monsterActions;
            public double d;
            public List<ReasonMsg> msgs = new List<ReasonMsg>();
        }

        /// <summary>
        /// The tabPressed cycle runs NATION_ACTIONS, LOCAL_ACTIONS, CHALLENGES, QUESTS, PROPERTIES
        /// and back, which is not the order declared here.
        /// </summary>
        public enum Tab
        {
            PROPERTIES,
            CHALLENGES,
            LOCAL_ACTIONS,
            NATION_ACTIONS,
            QUESTS
        }

        public UIMaster master;

        public UnityEngine.UI.Text title;
        public UnityEngine.UI.Text viewSocButtonText;
        public UnityEngine.UI.Text tabDescText;

        public RectTransform listContent;

        public GameObject standardBlock;

        public GameObject nationalActionsBlock;
        public GameObject localActionsBlock;

        public RectTransform localActsList;
        public UIE_Action localAction;
        public Text localActProgress;

        public GameObject nationActionsBlock;
        public RectTransform nationalActsList;
        public UIE_AN nationalAction;
        public Text nationalActProgress;

        /// <summary>
        /// One popup is shared by the local, nation and property tabs; its list is cleared and
        /// rebuilt on every poll in which a matching row is under the mouse.
        /// </summary>
        public GameObject reasonsPopup;
        public Text reasonsTitle;
        public RectTransform reasonsList;

        /// <summary>
        /// Read by both checkData and Update, so a change here only shows after checkData runs
        /// again.
        /// </summary>
        Tab currentTab;
        /// <summary>
        /// Counts Update frames and is used only to throttle the mouse poll.
        /// </summary>
        public long tick;

        // Start is called before the first frame update
        public void Start()
        {
            // Only sets the tab; no list is built until checkData is called.
            currentTab = Tab.CHALLENGES;
        }

        // Update is called once per frame
        public void Update()
        {

            tick++;

            // The pointer check and popup rebuild run on every 15th frame, for example frames 15,
            // 30 and 45, rather than on every frame.
            if (tick % 15 == 0)
            {

                PointerEventData pointer = new PointerEventData(EventSystem.current);
                pointer.position = Input.mousePosition;
                // -1 is the left mouse pointer id in Unity's event system; the raycast only uses
                // the pointer position.
                pointer.pointerId = -1;
                List<RaycastResult> raycastResults = new List<RaycastResult>();
                EventSystem.current.RaycastAll(pointer, raycastResults);

                UIE_ActionPerception r = null;
                UIE_ANPerception r2 = null;
                UIE_Property r3 = null;
                UIE_Challenge r4 = null;

                // Each hit is checked against all four element types, and a later hit of the same
                // type overwrites an earlier one, so the last match in raycastResults wins.
                foreach (RaycastResult item in raycastResults)
                {
                    if (item.gameObject.GetComponentInParent<UIE_ActionPerception>() != null)
                    {
                        r = item.gameObject.GetComponentInParent<UIE_ActionPerception>();
                    }
                    if (item.gameObject.GetComponentInParent<UIE_ANPerception>() != null)
                    {
                        r2 = item.gameObject.GetComponentInParent<UIE_ANPerception>();
                    }
                    if (item.gameObject.GetComponentInParent<UIE_Property>() != null)
                    {
                        r3 = item.gameObject.GetComponentInParent<UIE_Property>();
                    }
                    if (item.gameObject.GetComponentInParent<UIE_Challenge>() != null)
                    {
                        r4 = item.gameObject.GetComponentInParent<UIE_Challenge>();
                    }
                    

                }

                // Only the element type that belongs to the current tab is used, so a hovered
                // element from another tab's type falls through to the final else and hides both
                // panels.
                if (currentTab == Tab.LOCAL_ACTIONS && r != null)
                {

                    reasonsPopup.gameObject.SetActive(true);
                    // The side panel is hidden first and shown again below, so the panel is always
                    // reset before setTo runs.
                    master.uiScrollables.sideModifierDetails.gameObject.SetActive(false);
                    reasonsTitle.text = "Motivations";

                    // Removes the rows from the previous poll so that reasons are not shown twice.
                    foreach (Transform tra in reasonsList)
                    {
                        Destroy(tra.gameObject);
                    }

                    foreach (ReasonMsg msg in r.srt.msgs)
                    {
                        GameObject mL = Instantiate(master.world.prefabStore.textLine, reasonsList);
                        Text tC = mL.GetComponent<Text>();
                        // Truncates toward zero to one decimal: 2.37 becomes 23 and shows as 2.3,
                        // and -1.58 becomes -15 and shows as -1.5.
                        tC.text = ((int)(msg.value * 10) / 10.0).ToString() + " : " + msg.msg;
                        // The color follows the sign of the unrounded value, so a value of 0.04
                        // shows as 0 but in green.
                        if (msg.value > 0)
                        {
                            tC.color = Color.green;
                        }
                        else if (msg.value < 0)
                        {
                            tC.color = Color.red;
                        }
                        else
                        {
                            tC.color = Color.grey;
                        }
                    }

                    master.uiScrollables.sideModifierDetails.gameObject.SetActive(true);
                    // The side panel describes the action itself, alongside the popup's reasons.
                    master.uiScrollables.sideModifierDetails.setTo(master.world, r.action);

                } else if (currentTab == Tab.NATION_ACTIONS && r2 != null)
                {

                    reasonsPopup.gameObject.SetActive(true);
                    master.uiScrollables.sideModifierDetails.gameObject.SetActive(false);
                    reasonsTitle.text = "Motivations";

                    foreach (Transform tra in reasonsList)
                    {
                        Destroy(tra.gameObject);
                    }

                    foreach (ReasonMsg msg in r2.srt.msgs)
                    {
                        GameObject mL = Instantiate(master.world.prefabStore.textLine, reasonsList);
                        Text tC = mL.GetComponent<Text>();
                        tC.text = ((int)(msg.value * 10) / 10.0).ToString() + " : " + msg.msg;
                        if (msg.value > 0)
                        {
                            tC.color = Color.green;
                        }
                        else if (msg.value < 0)
                        {
                            tC.color = Color.red;
                        }
                        else
                        {
                            tC.color = Color.grey;
                        }
                    }

                    if (r2.action != null)
                    {
                        master.uiScrollables.sideModifierDetails.gameObject.SetActive(true);
                        master.uiScrollables.sideModifierDetails.setTo(master.world, r2.action);
                    }
                    else if (r2.monsterAction != null)
                    {
                        master.uiScrollables.sideModifierDetails.gameObject.SetActive(true);
                        master.uiScrollables.sideModifierDetails.setTo(master.world, r2.monsterAction);
                    }


                } else if (currentTab == Tab.PROPERTIES && r3 != null)
                {

                    // Unlike the action branches, this branch does not hide the side panel first;
                    // it only calls setTo on it.
                    reasonsPopup.gameObject.SetActive(true);
                    reasonsTitle.text = "Influences";

                    foreach (Transform tra in reasonsList)
                    {
                        Destroy(tra.gameObject);
                    }

                    // Properties keep their own list of influences, so no utility call is needed
                    // here.
                    foreach (ReasonMsg msg in r3.property.influences)
                    {
                        GameObject mL = Instantiate(master.world.prefabStore.textLine, reasonsList);
                        Text tC = mL.GetComponent<Text>();
                        tC.text = ((int)(msg.value*10)/10.0).ToString()+ " : "+msg.msg;
                        if (msg.value>0) {
                            tC.color = Color.green;
                        }else if (msg.value<0)
                        {
                            tC.color = Color.red;
                        }
                        else
                        {
                            tC.color = Color.grey;
                        }
                    }

                    master.uiScrollables.sideModifierDetails.gameObject.SetActive(true);
                    master.uiScrollables.sideModifierDetails.setTo(master.world, r3.property);

                } else if (currentTab == Tab.QUESTS && r4 != null)
                {

                    // Quest and challenge rows have no reasons list, so only the side panel is
                    // used, with a different setTo method for each tab.
                    reasonsPopup.gameObject.SetActive(false);
                    master.uiScrollables.sideModifierDetails.gameObject.SetActive(true);
                    master.uiScrollables.sideModifierDetails.setToQuest(master.world, r4.challenge);

                }
                else if (currentTab == Tab.CHALLENGES && r4 != null)
                {

                    reasonsPopup.gameObject.SetActive(false);
                    master.uiScrollables.sideModifierDetails.gameObject.SetActive(true);
                    master.uiScrollables.sideModifierDetails.setToChallenge(master.world, r4.challenge);

                }
                else
                {
                    // Reached when nothing matching is under the mouse, which also hides both
                    // panels while the mouse is over rows of a different tab.
                    reasonsPopup.gameObject.SetActive(false);
                    master.uiScrollables.sideModifierDetails.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Advances to the next tab in the fixed cycle; for example, QUESTS goes to PROPERTIES and
        /// PROPERTIES wraps round to NATION_ACTIONS.
        /// </summary>
        public void tabPressed()
        {
            if (currentTab == Tab.NATION_ACTIONS)
            {
                currentTab = Tab.LOCAL_ACTIONS;
            }
            else if (currentTab == Tab.LOCAL_ACTIONS)
            {
                currentTab = Tab.CHALLENGES;
            }
            else if (currentTab == Tab.CHALLENGES)
            {
                currentTab = Tab.QUESTS;
            }
            else if (currentTab == Tab.QUESTS)
            {
                currentTab = Tab.PROPERTIES;
            }
            else if (currentTab == Tab.PROPERTIES)
            {
                currentTab = Tab.NATION_ACTIONS;
            }

            // Rebuilds the lists so that they match the new tab.
            checkData();

        }

        /// <summary>
        /// Rebuilds the visible panel for currentTab from the selected hex, after clearing all
        /// three lists so that no rows from another tab remain.
        /// </summary>
        public void checkData()
        {

            // Unity's Destroy is deferred to the end of the frame, so the children can be removed
            // while they are enumerated.
            foreach (Transform tra in listContent)
            {
                Destroy(tra.gameObject);
            }

            foreach (Transform tra in localActsList)
            {
                Destroy(tra.gameObject);
            }

            foreach (Transform tra in nationalActsList)
            {
                Destroy(tra.gameObject);
            }

            // Cleared here so that only the branch that runs sets the description text.
            tabDescText.text = "";
            if (currentTab == Tab.PROPERTIES)
            {

                localActionsBlock.SetActive(false);
                nationActionsBlock.SetActive(false);
                standardBlock.SetActive(true);

                // With no hex or no location, the list stays empty but the description is still
                // shown.
                if (GraphicalMap.selectedHex != null&& GraphicalMap.selectedHex.location!=null)
                {
                    foreach (Property prop in GraphicalMap.selectedHex.location.properties)
                    {
                        GameObject conPan = Instantiate(master.world.prefabStore.uiePropertyBox, listContent);
                        conPan.GetComponent<UIE_Property>().setTo(master.world, prop);
                    }
                }

                tabDescText.text = "These are the currently active effects at this location";

            }
            else if (currentTab == Tab.CHALLENGES)
            {

                localActionsBlock.SetActive(false);
                nationActionsBlock.SetActive(false);
                standardBlock.SetActive(true);

                if (GraphicalMap.selectedHex != null && GraphicalMap.selectedHex.location != null)
                {
                    World.log("nChallenges "+ GraphicalMap.selectedHex.location.GetChallenges().Count.ToString());
                    List<Challenge> cList = GraphicalMap.selectedHex.location.GetChallenges();

                    // Sorts by challenge type first, before filtering, and the filters below keep
                    // this order.
                    cList.Sort(this);

                    // The tutorial keeps challenges with a simplification level of 0 or less, and
                    // the normal game keeps those of 0 or more, so level 0 appears in both.
                    if (World.staticMap.tutorial)
                    {
                        List<Challenge> cList2 = new List<Challenge>();
                        foreach (Challenge c in cList)
                        {
                            if (c.getSimplificationLevel() <= 0)
                            {
                                cList2.Add(c);
                            }
                        }
                        cList = cList2;

                    } else
                    {
                        List<Challenge> cList2 = new List<Challenge>();
                        foreach (Challenge c in cList)
                        {
                            if (c.getSimplificationLevel() >= 0)
                            {
                                cList2.Add(c);
                            }
                        }
                        cList = cList2;
                    }

                    // The first pass adds valid challenges and the second adds invalid ones, so
                    // every valid entry is listed above every invalid one.
                    foreach (Challenge ch in cList)
                    {
                        // Challenges with isGoodTernary of 1 belong only to the quests tab; a
                        // value of 0 passes both this test and the quests test, so the challenge
                        // shows in both tabs.
                        if (ch.isGoodTernary() == 1)
                        {
                            continue;
                        }
                        if (ch.valid())
                        {
                            GameObject conPan = Instantiate(master.world.prefabStore.uieChallengeBox, listContent);
                            conPan.GetComponent<UIE_Challenge>().setTo(master.world, ch, (UA)null);
                        }
                    }

                    foreach (Challenge ch in cList)
                    {
                        if (ch.isGoodTernary() == 1)
                        {
                            continue;
                        }
                        if (!ch.valid()) {
                            GameObject conPan = Instantiate(master.world.prefabStore.uieChallengeBox, listContent);
                            conPan.GetComponent<UIE_Challenge>().setTo(master.world, ch, (UA)null);
                        }
                    }
                }

                tabDescText.text = "Showing challenges available to your agents in this location";

            }
            else if (currentTab == Tab.QUESTS)
            {

                localActionsBlock.SetActive(false);
                nationActionsBlock.SetActive(false);
                standardBlock.SetActive(true);

                if (GraphicalMap.selectedHex != null && GraphicalMap.selectedHex.location != null)
                {
                    World.log("nChallenges " + GraphicalMap.selectedHex.location.GetChallenges().Count.ToString());
                    // Unlike the challenges tab, this list is not sorted, is not split by
                    // validity, and outside the tutorial is not filtered by simplification level.
                    List<Challenge> cList = GraphicalMap.selectedHex.location.GetChallenges();

                    if (World.staticMap.tutorial)
                    {
                        List<Challenge> cList2 = new List<Challenge>();
                        foreach (Challenge c in cList)
                        {
                            if (c.getSimplificationLevel() <= 0)
                            {
                                cList2.Add(c);
                            }
                        }
                        cList = cList2;

                    }

                    foreach (Challenge ch in cList)
                    {
                        // Skips only the challenges that the challenges tab keeps to itself.
                        if (ch.isGoodTernary() == -1)
                        {
                            continue;
                        }

                        GameObject conPan = Instantiate(master.world.prefabStore.uieChallengeBox, listContent);
                        conPan.GetComponent<UIE_Challenge>().setTo(master.world, ch, (UA)null);
                    }
                }

                tabDescText.text = "Showing challenges available to good heroes in this location";

            }
            else if (currentTab == Tab.LOCAL_ACTIONS)
            {

                localActionsBlock.SetActive(true);
                nationActionsBlock.SetActive(false);
                standardBlock.SetActive(false);
                localActProgress.text = "";

                // The local tab needs a settlement; without one, only the underway slot is hidden
                // and the action list stays empty.
                if (GraphicalMap.selectedHex != null && GraphicalMap.selectedHex.location != null && GraphicalMap.selectedHex.location.settlement!=null)
                {


                    Settlement s = GraphicalMap.selectedHex.location.settlement;
                    if (s.actionUnderway!=null)
                    {
                        localAction.gameObject.SetActive(true);
                        localAction.setTo(s.map.world, s.actionUnderway);
                        // Turns left is the requirement minus the progress; for example, 5
                        // required with a progress of 2 shows 3 Turns Left.
                        localActProgress.text = (s.actionUnderway.getTurnsRequired() - s.actionProgress) + " Turns Left";
                    }
                    else
                    {
                        localAction.gameObject.SetActive(false);
                    }

                    List<SortableAction> actions = new List<SortableAction>();

                    foreach (Action action in GraphicalMap.selectedHex.location.settlement.getLocalActions())
                    {
                        SortableAction sa = new SortableAction();
                        sa.action = action;

                        // Utility needs a SettlementHuman with a ruler; otherwise d stays 0 and
                        // msgs stays empty, so every row ties.
                        if (s is SettlementHuman && ((SettlementHuman)s).ruler!=null) { 
                            sa.d = action.getUtility((SettlementHuman)s, ((SettlementHuman)s).ruler, sa.msgs);
                        }

                        actions.Add(sa);
                    }

                    // Sorts by utility, highest first; List.Sort is not stable, so the order of
                    // tied rows is not fixed.
                    actions.Sort(this);

                    foreach (SortableAction act in actions)
                    {
                        GameObject go = Instantiate(master.world.prefabStore.uieActionPerception, localActsList);
                        // Human settlements use the setTo overload that also receives the
                        // settlement.
                        if (s is SettlementHuman)
                        {
                            go.GetComponent<UIE_ActionPerception>().setTo(master.world, act, (SettlementHuman)s);
                        } else
                        {
                            go.GetComponent<UIE_ActionPerception>().setTo(master.world, act);
                        }
                    }

                }
                else
                {
                    localAction.gameObject.SetActive(false);
                }

            }
            else if (currentTab == Tab.NATION_ACTIONS)
            {

                nationActionsBlock.SetActive(true);
                localActionsBlock.SetActive(false);
                standardBlock.SetActive(false);
                nationalActProgress.text = "";

                if (GraphicalMap.selectedHex != null && GraphicalMap.selectedHex.location != null)
                {

                    // The is checks go in order, so a society that is also an
                    // SG_ActionTakingMonster would take the first branch. If soc is neither, the
                    // underway slot is hidden.
                    if (GraphicalMap.selectedHex.location.soc is Society) {

                        Society s = (Society)GraphicalMap.selectedHex.location.soc;
                        if (s.actionUnderway != null)
                        {
                            nationalAction.gameObject.SetActive(true);
                            nationalAction.setTo(s.map.world, s.actionUnderway);
                            nationalActProgress.text = (s.actionUnderway.getTurnsRequired() - s.actionProgress) + " Turns Left";
                        }
                        else
                        {
                            nationalAction.gameObject.SetActive(false);
                        }

                        List<SortableAN> actions = new List<SortableAN>();

                        foreach (AN action in s.actions)
                        {
                            SortableAN sa = new SortableAN();
                            sa.action = action;

                            // Without a sovereign, no utility is computed, d stays 0 and the
                            // Motivations popup for that row is empty.
                            if (s.getSovreign() != null)
                            {
                                sa.d = action.getUtility(s, s.getSovreign(), sa.msgs);
                            }
                            
                            actions.Add(sa);
                        }

                        actions.Sort(this);

                        foreach (SortableAN act in actions)
                        {
                            GameObject go = Instantiate(master.world.prefabStore.uieANPerception, nationalActsList);
                            go.GetComponent<UIE_ANPerception>().setTo(master.world, act);
                        }

                    }else if(GraphicalMap.selectedHex.location.soc is SG_ActionTakingMonster)
                    {
                        SG_ActionTakingMonster s = (SG_ActionTakingMonster)GraphicalMap.selectedHex.location.soc;
                        if (s.actionUnderway != null)
                        {
                            nationalAction.gameObject.SetActive(true);
                            nationalAction.setTo(s.map.world, s.actionUnderway);
                            nationalActProgress.text = (s.actionUnderway.getTurnsRequired() - s.actionProgress) + " Turns Left";
                        }
                        else
                        {
                            nationalAction.gameObject.SetActive(false);
                        }

                        List<SortableAN> actions = new List<SortableAN>();

                        foreach (MonsterAction action in s.getActions())
                        {
                            SortableAN sa = new SortableAN();
                            // Only monsterActions is set, leaving action null, which is why Update
                            // checks both fields of the hovered row.
                            sa.monsterActions = action;

                            // Monster actions are scored without a society or ruler argument, so
                            // every monster row gets a score.
                            sa.d = action.getUtility(sa.msgs);

                            actions.Add(sa);
                        }

                        actions.Sort(this);

                        foreach (SortableAN act in actions)
                        {
                            GameObject go = Instantiate(master.world.prefabStore.uieANPerception, nationalActsList);
                            go.GetComponent<UIE_ANPerception>().setTo(master.world, act);
                        }

                    }
                    else
                    {
                        // For any other kind of soc, the underway slot is hidden and no rows are
                        // added.
                        nationalAction.gameObject.SetActive(false);
                    }

                }
                else
                {
                    nationalAction.gameObject.SetActive(false);
                }

                    

            }
        }

        /// <summary>
        /// The button handlers each jump straight to one tab and rebuild it, without going through
        /// the tabPressed cycle.
        /// </summary>
        public void bToChallenges()
        {
            currentTab = Tab.CHALLENGES;
            checkData();
        }
        public void bToQuests()
        {
            currentTab = Tab.QUESTS;
            checkData();
        }
        public void bToProperties()
        {
            currentTab = Tab.PROPERTIES;
            checkData();
        }
        public void bToLocalActions()
        {
            currentTab = Tab.LOCAL_ACTIONS;
            checkData();
        }
        public void bToNationalActions()
        {
            currentTab = Tab.NATION_ACTIONS;
            checkData();
        }

        /// <summary>
        /// Sorts in descending order of d: x.d of 1.5 against y.d of 3.0 returns 1, so the row with
        /// 3.0 comes first; a NaN score compares as equal to every row.
        /// </summary>
        public int Compare(SortableAction x, SortableAction y)
        {
            if (x.d < y.d)
            {
                return 1;
            } else if (y.d < x.d)
            {
                return -1;
            } else
            {
                return 0;
            }
        }

        /// <summary>
        /// Same descending order by d as for local actions, shared by nation rows and monster rows.
        /// </summary>
        public int Compare(SortableAN x, SortableAN y)
        {
            if (x.d < y.d)
            {
                return 1;
            }
            else if (y.d < x.d)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Orders by challenge type in ascending order, then within the same type by complexity
        /// after difficulty in descending order; for example, types 1 and 2 put type 1 first, and
        /// within one type a complexity of 8 comes before 5.
        /// </summary>
        public int Compare(Challenge x, Challenge y)
        {
            if (x.getChallengeType() != y.getChallengeType())
            {
                if (x.getChallengeType() > y.getChallengeType())
                {
                    return 1;
                }
                else if (x.getChallengeType() < y.getChallengeType())
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            } else
            {
                if (x.getComplexityAfterDifficulty() < y.getComplexityAfterDifficulty())
                {
                    return 1;
                }
                else if (y.getComplexityAfterDifficulty() < x.getComplexityAfterDifficulty())
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
            
        }
    }

}
