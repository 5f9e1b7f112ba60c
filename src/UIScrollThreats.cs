/*
 * Fills a side panel with lists and tracks which list entry the mouse is over, with the behaviour
 * set by the map's current mask. In the finder masks (modifiers, points of interest, heroes,
 * houses, traits, trade routes, preferences), checkData destroys the children of subsetArea and
 * rebuilds one entry per distinct item. Under any other mask it shows threats, last-turn events or
 * unified messages, chosen by state. Update polls the UI under the pointer every tenth counted
 * frame, stores the hovered item in the matching target field, and calls GraphicalMap.checkData
 * when that item changes, so the map highlight follows the pointer.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

namespace Assets.Code {
    /// <summary>
    /// The class is also its own comparer: MsgEvent lists are ordered by absolute priority, largest
    /// first, and Property lists by display name.
    /// </summary>
    public class UIScrollThreats : MonoBehaviour, IComparer<MsgEvent>, IComparer<Property> {
        public UIMaster master;
        public World world;
        public Text title;
        public Text desc;
        public Text buttonText;
        /// <summary>
        /// Turn number the threat, event or alert list was last built for; checkData skips
        /// rebuilding while it equals the map's turn, so the button handlers set it to -1 to force
        /// a rebuild.
        /// </summary>
        public int updatedForTurn;
        /// <summary>
        /// Parent transform whose children are the list entries; every branch of checkData destroys
        /// all of its children before adding new ones.
        /// </summary>
        public RectTransform subsetArea;

        /// <summary>
        /// Target fields hold what Update found under the pointer on its last poll; the pinned
        /// fields are the fallback used when nothing is hovered, and nothing in this class assigns
        /// them.
        /// </summary>
        public Property targetProperty;
        public Property pinnedProperty;
        public Subsettlement targetSub;
        public Subsettlement pinnedSub;
        public UA targetHero;
        public TradeRoute targetRoute;
        public string targetTrait;
        public House targetHouse;

        /// <summary>
        /// Frame counter shared by all mask branches of Update; a branch adds to it only while its
        /// mask is active, so each mode polls on every tenth frame it runs.
        /// </summary>
        public long tick;

        /// <summary>
        /// Number of unified messages shown the last time the alerts list was built; it lets the
        /// alerts view rebuild when messages arrive during the same turn.
        /// </summary>
        public int prevCount = 0;

        /// <summary>
        /// Each mask branch follows the same pattern: raycast all UI under the mouse, take the item
        /// from the matching entry component, then compare it with the previous value to decide
        /// whether the map must refresh. The mask tests are exclusive equalities, so at most one
        /// branch runs per frame.
        /// </summary>
        public void Update() {
            if (world.map.masker.mask == MapMaskManager.maskType.MODIFIER_VIEWER) {
                tick++;
                if (tick % 10 == 0) { //only process every 10 frames
                    // The previous target is kept so the map is refreshed only on a change, not on
                    // every poll.
                    var priorTargetProperty = targetProperty;
                    //Check to see what we're hovering over, if anything
                    var pointer = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) {
                        pointerId = -1,
                    };
                    // pointerId -1 with the current mouse position makes a plain left-mouse
                    // pointer event, so RaycastAll reports every UI element under the cursor.
                    pointer.position = Input.mousePosition;
                    List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();
                    UnityEngine.EventSystems.EventSystem.current.RaycastAll(pointer, results);
                    // Cleared before the scan, so moving off the list drops the hover target; if
                    // several results sit under a modifier entry, the last one in result order
                    // wins.
                    targetProperty = null;
                    foreach (var result in results) {
                        if (result.gameObject.GetComponentInParent<UIE_ModifierViewer>() != null) {
                            targetProperty = result.gameObject.GetComponentInParent<UIE_ModifierViewer>().exemplar;
                        }
                    }

                    //fallback to pinned, if can't find
                    if (targetProperty == null) {
                        // When the pointer is over no modifier entry, the pinned property, which
                        // may also be null, keeps the map highlighted.
                        targetProperty = pinnedProperty;
                    }

                    //do we need to update?
                    if (targetProperty == null) {
                        // Moving from a target to no target still refreshes the map, so the old
                        // highlight is removed.
                        if (priorTargetProperty != null) {
                            GraphicalMap.checkData();
                        }
                    } else {
                        // A new target of the same type as the last one needs no refresh, because
                        // the list holds one entry per property type. Pr_EventCustom is the
                        // exception: every instance gets its own entry, so a prior target of that
                        // type always forces a refresh.
                        if (priorTargetProperty == null || priorTargetProperty is Pr_EventCustom || priorTargetProperty.GetType() != targetProperty.GetType()) {
                            GraphicalMap.checkData();
                        }
                    }
                }
            }
            if (world.map.masker.mask == MapMaskManager.maskType.POI_VIEWER) {
                tick++;
                if (tick % 10 == 0) { //only process every 10 frames
                    // Same hover tracking as the modifier branch, but reading subExemplar; points
                    // of interest are also listed once per type, so only a type change refreshes
                    // the map.
                    var priorTargetSub = targetSub;
                    //Check to see what we're hovering over, if anything
                    var pointer = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) {
                        pointerId = -1,
                    };
                    pointer.position = Input.mousePosition;
                    List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();
                    UnityEngine.EventSystems.EventSystem.current.RaycastAll(pointer, results);
                    targetSub = null;
                    foreach (var result in results) {
                        if (result.gameObject.GetComponentInParent<UIE_ModifierViewer>() != null) {
                            // Only UIE_ModifierViewer entries are checked, since the POI list is
                            // built from the same prefab.
                            targetSub = result.gameObject.GetComponentInParent<UIE_ModifierViewer>().subExemplar;
                        }
                    }

                    //fallback to pinned, if can't find
                    if (targetSub == null) {
                        // The pinned sub is the fallback here as well.
                        targetSub = pinnedSub;
                    }

                    //do we need to update?
                    if (targetSub == null) {
                        if (priorTargetSub != null) {
                            GraphicalMap.checkData();
                        }
                    } else {
                        if (priorTargetSub == null || priorTargetSub.GetType() != targetSub.GetType()) {
                            GraphicalMap.checkData();
                        }
                    }
                }
            }
            
            if (world.map.masker.mask == MapMaskManager.maskType.HERO_VIEWER) {
                tick++;
                if (tick % 10 == 0) { //only process every 10 frames
                    // Heroes have no pinned fallback; leaving the list clears the target.
                    var priorTargetHero = targetHero;
                    //Check to see what we're hovering over, if anything
                    var pointer = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) {
                        pointerId = -1,
                    };
                    pointer.position = Input.mousePosition;
                    List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();
                    UnityEngine.EventSystems.EventSystem.current.RaycastAll(pointer, results);
                    targetHero = null;
                    foreach (var result in results) {
                        if (result.gameObject.GetComponentInParent<UIE_HeroViewer>() != null) {
                            targetHero = result.gameObject.GetComponentInParent<UIE_HeroViewer>().heroExamplar;
                        }
                    }
                    

                    //do we need to update?
                    if (targetHero == null) {
                        if (priorTargetHero != null) {
                            GraphicalMap.checkData();
                        }
                    } else {
                        // Heroes are compared by reference, because each listed hero is a separate
                        // entry and moving between any two must refresh the highlight.
                        if (priorTargetHero == null || priorTargetHero != targetHero) {
                            GraphicalMap.checkData();
                        }
                    }
                }
            }
            
            if (world.map.masker.mask == MapMaskManager.maskType.TRAIT || world.map.masker.mask == MapMaskManager.maskType.PREFERENCE) {
                tick++;
                if (tick % 10 == 0) { //only process every 10 frames
                    // Traits and preferences share this branch; the hovered item is the text
                    // string of the entry, compared by string value.
                    var priorTargetHero = targetTrait;
                    //Check to see what we're hovering over, if anything
                    var pointer = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) {
                        pointerId = -1,
                    };
                    pointer.position = Input.mousePosition;
                    List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();
                    UnityEngine.EventSystems.EventSystem.current.RaycastAll(pointer, results);
                    targetTrait = null;
                    foreach (var result in results) {
                        // Any Text component under the pointer counts, and the last matching
                        // result wins; the strings compared are the ones checkData wrote into the
                        // entries.
                        if (result.gameObject.GetComponentInParent<UnityEngine.UI.Text>() != null) {
                            targetTrait = result.gameObject.GetComponentInParent<UnityEngine.UI.Text>().text;
                        }
                    }
                    


                    //do we need to update?
                    if (targetTrait == null) {
                        if (priorTargetHero != null) {
                            GraphicalMap.checkData();
                        }
                    } else {
                        // For strings, != compares values, so two entries with the same text count
                        // as the same target.
                        if (priorTargetHero == null || priorTargetHero != targetTrait) {
                            GraphicalMap.checkData();
                        }
                    }
                }
            }
            
            
            if (world.map.masker.mask == MapMaskManager.maskType.TRADE_ROUTE) {
                tick++;
                if (tick % 10 == 0) { //only process every 10 frames
                    // Same hover tracking for trade routes, compared by reference.
                    var priorTargetRoute = targetRoute;
                    //Check to see what we're hovering over, if anything
                    var pointer = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) {
                        pointerId = -1,
                    };
                    pointer.position = Input.mousePosition;
                    List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();
                    UnityEngine.EventSystems.EventSystem.current.RaycastAll(pointer, results);
                    targetRoute = null;
                    foreach (var result in results) {
                        if (result.gameObject.GetComponentInParent<UIE_TradeRoute>() != null) {
                            targetRoute = result.gameObject.GetComponentInParent<UIE_TradeRoute>().route;
                        }
                    }

                    //do we need to update?
                    if (targetRoute == null) {
                        if (priorTargetRoute != null) {
                            GraphicalMap.checkData();
                        }
                    } else {
                        if (priorTargetRoute == null || priorTargetRoute != targetRoute) {
                            GraphicalMap.checkData();
                        }
                    }
                }
            }
            
            if (world.map.masker.mask == MapMaskManager.maskType.HOUSE) {
                tick++;
                if (tick % 10 == 0) { //only process every 10 frames
                    // House entries are UIE_HeroViewer prefabs set up with setToHouse, so the
                    // house is read through houseExemplar.
                    var priorTargetHouse = targetHouse;
                    //Check to see what we're hovering over, if anything
                    var pointer = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) {
                        pointerId = -1,
                    };
                    pointer.position = Input.mousePosition;
                    List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();
                    UnityEngine.EventSystems.EventSystem.current.RaycastAll(pointer, results);
                    targetHouse = null;
                    foreach (var result in results) {
                        if (result.gameObject.GetComponentInParent<UIE_HeroViewer>() != null) {
                            targetHouse = result.gameObject.GetComponentInParent<UIE_HeroViewer>().houseExemplar.house;
                        }
                    }
                    

                    //do we need to update?
                    if (targetHouse == null) {
                        if (priorTargetHouse != null) {
                            GraphicalMap.checkData();
                        }
                    } else {
                        // Houses are compared by reference; hovering two rulers of the same house
                        // would give the same House and no refresh.
                        if (priorTargetHouse == null || priorTargetHouse != targetHouse) {
                            GraphicalMap.checkData();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Read only by checkData, and only when no finder mask is active.
        /// </summary>
        public int state = 0;
        //0 = threats, 1 = events, 2 = alerts

        public void bToggleState() {
            //Toggle event/threat state
            if (state == 0) {
                state = 1;
                // Resetting to -1 defeats the same-turn cache in checkData, so the new view is
                // built at once.
                updatedForTurn = -1;
                buttonText.text = "Threats";
            } else {
                state = 0;
                updatedForTurn = -1;
                buttonText.text = "Events";
            }

            // Rebuilds the panel directly and does not wait for a turn change.
            checkData();
        }

        /// <summary>
        /// Unlike bToggleState, the direct switch handlers leave buttonText unchanged.
        /// </summary>
        public void bToEvents() {
            //Switch to events
            state = 1;
            updatedForTurn = -1;
            checkData();
        }

        public void bToThreats() {
            //Switch to threats
            state = 0;
            updatedForTurn = -1;
            checkData();
        }
        
        /// <summary>
        /// Alerts are only reachable through this handler.
        /// </summary>
        public void bToAlerts() {
            //Switch to alerts
            state = 2;
            updatedForTurn = -1;
            checkData();
        }

        /// <summary>
        /// Chooses a branch by mask first and by state second. Each finder branch rebuilds on every
        /// call with no turn caching; the threat, event and alert views rebuild only when the turn
        /// or message count has changed.
        /// </summary>
        public void checkData() {
            if (world.map.masker.mask == MapMaskManager.maskType.MODIFIER_VIEWER) {
                title.text = "Modifier Finder";
                desc.text = "Hover mouse over modifiers in list to highlight them on the map";

                //destroy old
                foreach (Transform n in subsetArea) {
                    Destroy(n.gameObject);
                }

                // The list keeps the first property of each type found, scanning locations in map
                // order. For example, three locations each holding the same modifier type yield
                // one entry whose exemplar is the first of them.
                var mods = new List<Property>();
                var typesFound = new HashSet<Type>();
                //search every location
                foreach (Location location in world.map.locations) {
                    //and every property
                    foreach (Property prop in location.properties) {
                        //make sure it's a unique type
                        if (typesFound.Contains(prop.GetType()) && !(prop is Pr_EventCustom)) continue;   //then skip it
                        // Pr_EventCustom instances are all added, and their type is recorded each
                        // time; the Contains test is bypassed for that type, so duplicates do not
                        // matter.
                        typesFound.Add(prop.GetType());
                        mods.Add(prop);
                    }
                }

                // Sorts by getName using Compare(Property); the entry titles show
                // getInvariantName, so the visible order follows a name that may differ from the
                // shown text.
                mods.Sort(this);

                foreach (Property prop in mods) {
                    GameObject mwo = Instantiate(master.world.prefabStore.uieModifierViewer, subsetArea);
                    var ui = mwo.GetComponent<UIE_ModifierViewer>();
                    ui.setTo(this.world, prop);
                    ui.title.text = prop.getInvariantName();
                }
                // Finder branches decrement updatedForTurn because they have replaced the threat,
                // event or alert entries. Moving it off the turn it matched means the cached view
                // is rebuilt when the player returns to it.
                updatedForTurn--;
            } else if (world.map.masker.mask == MapMaskManager.maskType.POI_VIEWER) {
                title.text = "POI Finder";
                desc.text = "Hover mouse over Points of Interest in list to highlight them on the map";

                //destroy old
                foreach (Transform n in subsetArea) {
                    Destroy(n.gameObject);
                }

                var subs = new List<Subsettlement>();
                var typesFound = new HashSet<Type>();
                //search every location
                foreach (Location location in world.map.locations) {
                    //and every subsettlement
                    if (location.settlement == null) continue;
                    foreach (Subsettlement sub in location.settlement.subs) {
                        //make sure it's a unique type
                        if (typesFound.Contains(sub.GetType())) continue;   //then skip it
                        typesFound.Add(sub.GetType());
                        // One entry per subsettlement type, taking the first found; unlike
                        // modifiers, this list is not sorted and keeps map order.
                        subs.Add(sub);
                    }
                }

                foreach (Subsettlement sub in subs) {
                    GameObject mwo = Instantiate(master.world.prefabStore.uieModifierViewer, subsetArea);
                    var ui = mwo.GetComponent<UIE_ModifierViewer>();
                    ui.setTo(this.world, sub);
                }
                updatedForTurn--;
            } else if (world.map.masker.mask == MapMaskManager.maskType.HERO_VIEWER) {
                title.text = "Hero Finder";
                desc.text = "Hover mouse over Heroes in list to highlight their locations on the map";

                //destroy old
                foreach (Transform n in subsetArea) {
                    Destroy(n.gameObject);
                }

                // The chosen one, when present, is listed first.
                var heroes = new List<UA>();
                
                //chosen one
                if (world.map.awarenessManager.getChosenOne() != null) {
                    heroes.Add(world.map.awarenessManager.getChosenOne());
                }

                //find heroes
                foreach (Unit unit in master.world.map.units) {
                    // Skipped here so the chosen one is not listed twice; getChosenOne is called
                    // again for each unit.
                    if (unit == world.map.awarenessManager.getChosenOne()) continue;
                    var ua = unit as UA;
                    // Only UA units that are not commandable are listed; commandable units and
                    // non-UA units are left out.
                    if (ua != null && unit.isCommandable() == false) {
                        heroes.Add(ua);
                    }
                }
                

                foreach (UA hero in heroes) {
                    GameObject mwo = Instantiate(master.world.prefabStore.uieHeroViewer, subsetArea);
                    var ui = mwo.GetComponent<UIE_HeroViewer>();
                    ui.setTo(this.world, hero);
                }
                updatedForTurn--;
            } else if (world.map.masker.mask == MapMaskManager.maskType.HOUSE) {
                title.text = "House Finder";
                desc.text = "Hover mouse over Houses in list to highlight their locations on the map";

                //destroy old
                foreach (Transform n in subsetArea) {
                    Destroy(n.gameObject);
                }

                // One representative person per house, the first living person in
                // world.map.persons order who rules a location or has a unit; dead people and
                // people with neither are skipped.
                var heroes = new List<Person>();
                var foundHouses = new List<House>();

                //find one ruler or unit per house
                foreach (Person person in world.map.persons) {
                    if (person.isDead) continue;
                    if (person.rulerOf == -1 && person.unit == null) continue;
                    // foundHouses is a List, so this check is a linear scan per person.
                    if (foundHouses.Contains(person.house))continue;
                    foundHouses.Add(person.house);
                    heroes.Add(person);
                }
                

                foreach (Person hero in heroes) {
                    GameObject mwo = Instantiate(master.world.prefabStore.uieHeroViewer, subsetArea);
                    var ui = mwo.GetComponent<UIE_HeroViewer>();
                    // setToHouse configures the hero-viewer prefab as a house entry, which is
                    // where Update later reads houseExemplar.
                    ui.setToHouse(this.world, hero);
                }
                updatedForTurn--;
            } else if (world.map.masker.mask == MapMaskManager.maskType.TRAIT) {
                title.text = "Trait Finder";
                desc.text = "Hover mouse over Traits in list to highlight rulers and units who have them";

                //destroy old
                foreach (Transform n in subsetArea) {
                    Destroy(n.gameObject);
                }

                // Trait names are gathered from living persons only, ruler or not, and
                // deduplicated after removeParenthesis, so names that differ only in the removed
                // part share one entry.
                var traits = new List<string>();
                var foundTraits = new HashSet<string>();

                //find traits
                foreach (Person person in world.map.persons) {
                    if (person.isDead) continue;
                    foreach (Trait trait in person.traits) {
                        var text = Eleven.removeParenthesis(trait.getName());
                        if (foundTraits.Contains(text)) continue;
                        traits.Add(text);
                        foundTraits.Add(text);
                    }
                }

                // Alphabetical order with the default string comparer; the stored strings are also
                // the values Update compares when one is hovered.
                traits.Sort();

                foreach (string trait in traits) {
                    // Plain text prefab; its Text component is what the trait branch of Update
                    // detects under the pointer.
                    GameObject mwo = Instantiate(master.world.prefabStore.uieTextOnly, subsetArea);
                    var ui = mwo.GetComponentInChildren<UnityEngine.UI.Text>();
                    ui.text = trait;
                }
                updatedForTurn--;
            } else if (world.map.masker.mask == MapMaskManager.maskType.TRADE_ROUTE) {
                title.text = "Trade Routes";
                desc.text = "Hover mouse over Trade Routes in list to highlight them";

                //destroy old
                foreach (Transform n in subsetArea) {
                    Destroy(n.gameObject);
                }

                //list routes
                foreach (TradeRoute route in world.map.tradeManager.routes) {
                    GameObject mwo = Instantiate(master.world.prefabStore.uieTradeRoute, subsetArea);
                    var ui = mwo.GetComponentInChildren<UIE_TradeRoute>();
                    ui.setTo(this.world, route);
                }
                updatedForTurn--;
            } else if (world.map.masker.mask == MapMaskManager.maskType.PREFERENCE) {
                title.text = "Preference Finder";
                desc.text = "Hover mouse over preference in list to highlight rulers and units who share that preference";

                // Each entry is the tag name plus a strength suffix, so the same tag can appear up
                // to four times, once per strength, while identical strings from different persons
                // merge.
                var preferences = new HashSet<string>();  //use of set class means preferences are unique

                //destroy old
                foreach (Transform n in subsetArea) {
                    Destroy(n.gameObject);
                }

                //find preferences of rulers and units
                foreach (Person person in world.map.persons) {
                    if (person.isDead) continue;
                    // Only rulers and people with units contribute, matching the house list's
                    // selection.
                    if (person.unit == null && person.rulerOf == -1) continue;

                    //hates
                    foreach (int preference in person.extremeHates) {
                        // Tag codes from 10000 up to 19999 are left out of all four preference
                        // lists.
                        if (preference >= 10000 && preference < 20000) continue;
                        var text = Tags.getName(preference) + " [HATE]";
                        preferences.Add(text);
                    }
                    foreach (int preference in person.hates) {
                        if (preference >= 10000 && preference < 20000) continue;
                        var text = Tags.getName(preference) + " [dislike]";
                        preferences.Add(text);
                    }
                    //likes
                    foreach (int preference in person.likes) {
                        if (preference >= 10000 && preference < 20000) continue;
                        var text = Tags.getName(preference) + " [like]";
                        preferences.Add(text);
                    }
                    foreach (int preference in person.extremeLikes) {
                        if (preference >= 10000 && preference < 20000) continue;
                        var text = Tags.getName(preference) + " [LOVE]";
                        preferences.Add(text);
                    }
                }

                // The HashSet has no order, so it is copied into a list to be sorted
                // alphabetically, tag name first.
                var list = new List<string>();
                list.AddRange(preferences);
                list.Sort();

                foreach (string preference in list) {
                    GameObject mwo = Instantiate(master.world.prefabStore.uieTextOnly, subsetArea);
                    var ui = mwo.GetComponentInChildren<UnityEngine.UI.Text>();
                    ui.text = preference;

                    // The colour is chosen from the suffix: strong red for HATE, pale red for
                    // dislike, pale green for like and strong green for LOVE; anything else keeps
                    // the prefab's colour.
                    if (preference.EndsWith("[HATE]")) {
                        ui.color = new Color(0.8f, 0f, 0f);
                    } else if (preference.EndsWith("[dislike]")) {
                        ui.color = new Color(0.8f, 0.4f, 0.4f);
                    } else if (preference.EndsWith("[like]")) {
                        ui.color = new Color(0.4f, 0.8f, 0.4f);
                    } else if (preference.EndsWith("[LOVE]")) {
                        ui.color = new Color(0.0f, 0.8f, 0.0f);
                    }
                }
                updatedForTurn--;
            } else {
                if (state == 0) {
                    title.text = "Threats";
                    desc.text = "This is an assessment of the threats to your God and worldly assets";

                    // With no map, the panel is cleared and nothing is listed.
                    if (world.map == null) {
                        foreach (Transform n in subsetArea) {
                            Destroy(n.gameObject);
                        }
                        return;
                    }

                    // Rebuilds at most once per turn unless a handler reset updatedForTurn;
                    // stamping the turn before rebuilding makes later calls that turn return here.
                    if (world.map.turn == updatedForTurn) return;     //if we're already updated, don't bother recreating
                    updatedForTurn = world.map.turn;

                    //destroy old
                    foreach (Transform n in subsetArea) {
                        Destroy(n.gameObject);
                    }

                    // The counter rises before the check, so at most 31 entries are made; with 40
                    // threats, the loop breaks when i reaches 32, after 31 entries.
                    int i = 0;
                    // Threats are listed in the order the overmind stored them; no sorting is
                    // applied here.
                    foreach (MsgEvent m in world.map.overmind.lastTurnThreats) {
                        i++;
                        if (i >= 32) break; //do not overflow!
                        GameObject mwo = Instantiate(master.world.prefabStore.uieThreat, subsetArea);
                        var ui = mwo.GetComponent<UIE_Threat>();
                        ui.setTo(this.world, m);
                    }
                } else if (state == 1) {
                    title.text = "Events";
                    desc.text = "These are the events which occurred last turn";

                    if (world.map == null) {
                        foreach (Transform n in subsetArea) {
                            Destroy(n.gameObject);
                        }
                        return;
                    }

                    if (world.map.turn == updatedForTurn) return;     //if we're already updated, don't bother recreating
                    updatedForTurn = world.map.turn;

                    //destroy old
                    foreach (Transform n in subsetArea) {
                        Destroy(n.gameObject);
                    }

                    // Sorts the map's own turnMessages list in place with Compare(MsgEvent), so
                    // the largest absolute priorities come first and the 31 shown are the most
                    // extreme. List.Sort is unstable, so equal magnitudes may come out in any
                    // order.
                    world.map.turnMessages.Sort(this);

                    int i = 0;
                    foreach (MsgEvent m in world.map.turnMessages) {
                        i++;
                        if (i >= 32) break; //do not overflow!
                        GameObject mwo = Instantiate(master.world.prefabStore.uieThreat, subsetArea);
                        var ui = mwo.GetComponent<UIE_Threat>();
                        ui.setTo(this.world, m);
                    }
                } else if (state == 2) {
                    // The same 31-entry cap as threats does not apply here; every unified message
                    // of the turn gets an entry.
                    title.text = "Messages";
                    desc.text = "These are the messages received last turn, including suppressed types";

                    if (world.map == null) {
                        foreach (Transform n in subsetArea) {
                            Destroy(n.gameObject);
                        }
                        return;
                    }

                    // Rebuilds if either the turn changed or the message count differs from the
                    // last build, so messages added during the current turn still appear.
                    if (world.map.turn == updatedForTurn && world.map.turnUnifiedMessages.Count == prevCount) return;     //if we're already updated, don't bother recreating
                    updatedForTurn = world.map.turn;

                    //destroy old
                    foreach (Transform n in subsetArea) {
                        Destroy(n.gameObject);
                    }

                    // Recounted from zero while building, so prevCount always equals the number of
                    // entries just created.
                    prevCount = 0;
                    foreach (UnifiedMessage m in world.map.turnUnifiedMessages) {
                        prevCount++;
                        GameObject mwo = Instantiate(master.world.prefabStore.uieAlert, subsetArea);
                        var ui = mwo.GetComponent<UIE_Alert>();
                        ui.setTo(this.world, m);
                    }
                }
            }
        }

        /// <summary>
        /// Orders by magnitude only, ignoring sign: priorities -5, 3 and 1 sort as -5, 3, 1, and -4
        /// against 4 compares as equal (0).
        /// </summary>
        public int Compare(MsgEvent x, MsgEvent y) {
            //which is more extreme?
            if (Math.Abs(x.priority) > Math.Abs(y.priority)) return -1;
            if (Math.Abs(x.priority) < Math.Abs(y.priority)) return 1;
            return 0;
        }

        /// <summary>
        /// Plain string.Compare on getName, which is culture-sensitive; a null name sorts before
        /// any non-null name.
        /// </summary>
        public int Compare(Property x, Property y) {
            return string.Compare(x.getName(), y.getName());
        }
    }
}
