using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Code
{
    /// <summary>
    /// The views the interface shows. The engine's prefabs are absent, so each view is built here in code
    /// (view); rows live as templates under the inactive holder and are cloned into their lists with
    /// Instantiate; popups are built when opened and handed to the UIMaster as blockers.
    /// </summary>
    public class PrefabStore : MonoBehaviour
    {
        public World world;
        public GameObject templates;

        public void popMsg(string msg, bool flag = false, bool flag2 = false)
        {
            PopupMsg popup = view<PopupMsg>(world.ui.transform);
            popup.text.text = msg;
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            world.ui.addBlocker(popup.gameObject);
        }
        public void popMsgHint(string text, string title, bool flag)
        {
            if (!world.displayMessages)
            {
                return;
            }
            PopupMsgHint popup = view<PopupMsgHint>(world.ui.transform);
            popup.text.text = text;
            popup.title.text = title;
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            popup.bDismissAll.onClick.AddListener(popup.dismissDisableHints);
            world.ui.addBlocker(popup.gameObject);
        }
        public void popEvent(EventData data, EventContext context, string description = null, bool flag = false)
        {
            if (!world.displayMessages)
            {
                return;
            }
            PopupEvent popup = view<PopupEvent>(world.ui.transform);
            popup.bCompress.onClick.AddListener(popup.compress);
            popup.setTo(data, context, description);
            world.ui.addBlocker(popup.gameObject);
        }
        /// <summary>
        /// The god's powers. The row of a power the god can't pay for is under its mask, which takes the
        /// click; picking one starts its targeting, which the panel above shows.
        /// </summary>
        public void popGodPowers()
        {
            PopupGodPowers popup = view<PopupGodPowers>(world.ui.transform);
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            popup.populate();
            foreach (UIE_GodPower row in popup.content.gameObject.GetComponentsInChildren<UIE_GodPower>())
            {
                row.button.interactable = row.castable;
                row.button.onClick.AddListener(world.ui.checkData);
            }
            world.ui.addBlocker(popup.gameObject);
        }
        public GameObject uieKeybinds;
        /// <summary>
        /// The person's items and gold on the left, the other side's on the right. maxA caps what the person may
        /// take, maxB what they may give; -1 is no limit.
        /// </summary>
        public void popItemTrade(Person person, ItemTradeInterface other, string text, int maxA = -1, int maxB = -1)
        {
            PopupItemTrading popup = view<PopupItemTrading>(world.ui.transform);
            string[] names = { "swapTop", "bTakeAll", "bRotateLeft", "bRotateLeftReverse", "bRotateRight", "bRotateRightReverse" };
            string[] labels = { "Swap Top Items", "Take All", "Rotate Own Items", "Rotate Own Items Back", "Rotate Their Items", "Rotate Their Items Back" };
            for (int i = 0; i < names.Length; i++)
            {
                handler(popup.transform, popup, names[i], labels[i]);
            }
            string[] amounts = { "All", "25", "1" };
            for (int i = 0; i < amounts.Length; i++)
            {
                handler(popup.transform, popup, "bSwapGoldA" + (i + 1), "Take " + amounts[i] + " Gold");
                handler(popup.transform, popup, "bSwapGoldB" + (i + 1), "Give " + amounts[i] + " Gold");
            }
            popup.buttonName.text = "Done";
            labelled(popup.transform, popup, "dismiss", popup.buttonName);
            popup.populate(world, person, other, text, maxA, maxB);
            world.ui.addBlocker(popup.gameObject);
        }
        /// <summary>
        /// The tutorial's next instructions. What the two flags asked for is not known; every caller
        /// passes false.
        /// </summary>
        public void popMsgTutorial(string text, bool flag, bool flag2)
        {
            PopupTutorialMsg popup = view<PopupTutorialMsg>(world.ui.transform);
            popup.text.text = text;
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            world.ui.addBlocker(popup.gameObject);
        }
        /// <summary>
        /// The agent's minions and the one it would take on, each with Keep and Reject; Accept is the one way out.
        /// </summary>
        public void popMinionDismiss(UA ua, Minion minion = null)
        {
            PopupMinionDismissal popup = (PopupMinionDismissal)view(typeof(PopupMinionDismissal), "PopupMinionDismissal", world.ui.transform, 4);
            labelled(popup.transform, popup, "bTryDismiss", popup.buttonName);
            popup.populate(ua, minion);
            world.ui.addBlocker(popup.gameObject);
        }
        public GameObject textLine;
        public GameObject uieChallengeBox;
        public GameObject uieDivider;
        public GameObject uieHeroViewer;
        public GameObject textLineNarrow;
        /// <summary>
        /// A list of choices for the receiver, under the title and the body; the caller opens it as a blocker.
        /// What the flag asked for is not known (every caller passes false); it changes nothing here.
        /// </summary>
        public MonoBehaviour getScrollSetText(List<string> choices, bool flag, SelectClickReceiver sel, string title, string body)
        {
            PopupScrollSet popup = view<PopupScrollSet>(world.ui.transform);
            popup.title.text = title;
            popup.body.text = body;
            popup.receiver = sel;
            popup.bDismiss.GetComponentInChildren<Text>().text = "Cancel";
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            for (int i = 0; i < choices.Count; i++)
            {
                UIE_SelectableText entry = view<UIE_SelectableText>(popup.content);
                entry.title.gameObject.SetActive(false);
                entry.mover = entry.gameObject;
                entry.setTo(choices[i], i);
                entry.clickReceiver = sel;
                popup.add(entry);
                entry.gameObject.AddComponent<Button>().onClick.AddListener(delegate { popup.choose(entry); });
            }
            return popup;
        }
        public GameObject uiePersonView;
        /// <summary>
        /// The person's relatives by kind, then their family tree; the caller opens it as a blocker.
        /// </summary>
        public PopupFamilyView getFamilyView(Person person)
        {
            PopupFamilyView popup = view<PopupFamilyView>(world.ui.transform);
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            popup.populate(person);
            return popup;
        }
        /// <summary>
        /// The flash of combat between two hexes: a ParticleCombat on the map, which grows, fades and
        /// removes itself.
        /// </summary>
        public void particleCombat(Hex hex, Hex hex2)
        {
            GameObject go = new GameObject("particleCombat");
            ParticleCombat particle = go.AddComponent<ParticleCombat>();
            particle.sRend = go.AddComponent<SpriteRenderer>();
            particle.a = hex;
            particle.b = hex2;
            particle.map = world.map;
        }
        public GameObject uieAgentCreate;
        /// <summary>
        /// The society's relations with every other nation, nearest first; the caller opens it as a blocker.
        /// </summary>
        public PopupInternationalView getInternationalView(Society society)
        {
            PopupInternationalView popup = view<PopupInternationalView>(world.ui.transform);
            popup.title.text = society.getName();
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            popup.populate(society);
            return popup;
        }
        /// <summary>
        /// The traits the agent may take, one row each; a click on one spends the skill point.
        /// </summary>
        public void popAgentLevelUp(UA ua)
        {
            PopupAgentLevelup popup = view<PopupAgentLevelup>(world.ui.transform);
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            popup.populate(ua);
            world.ui.addBlocker(popup.gameObject);
        }
        /// <summary>
        /// A duel between two agents, stepped by its button to an end, which the same button then applies.
        /// glow and blood light the two leaders and six minion slots; the retreat buttons' labels are the
        /// texts the popup rewrites ("Flee", "Retreat").
        /// </summary>
        public void popBattle(BattleAgents battle)
        {
            PopupBattleAgent popup = view<PopupBattleAgent>(world.ui.transform);
            popup.glow = longer(popup.glow, "glow", popup.transform, 8);
            popup.blood = longer(popup.blood, "blood", popup.transform, 8);
            popup.buttonName.text = "Step";
            labelled(popup.transform, popup, "bStep", popup.buttonName);
            popup.retreatButtonLeftText = popup.retreatLeft.GetComponentInChildren<Text>();
            popup.retreatButtonRightText = popup.retreatRight.GetComponentInChildren<Text>();
            wire(popup.retreatLeft, popup, "bRetreatLeft");
            wire(popup.retreatRight, popup, "bRetreatRight");
            wire(popup.attMoveUp, popup, "bAttMoveUp");
            wire(popup.attMoveDown, popup, "bAttMoveDown");
            wire(popup.defMoveUp, popup, "bDefMoveUp");
            wire(popup.defMoveDown, popup, "bDefMoveDown");
            popup.populate(battle);
            world.ui.addBlocker(popup.gameObject);
        }
        /// <summary>
        /// The unit's portrait beside what it completed; one button closes, the other goes to the unit.
        /// Shown only while messages are on (the console's automatic and silence turn them off).
        /// </summary>
        public void popChallengeCompletion(Unit unit, Challenge challenge, int imgCode, string savedMsg, string flavour)
        {
            if (!world.displayMessages)
            {
                return;
            }
            PopupChallengeComplete popup = view<PopupChallengeComplete>(world.ui.transform);
            button(popup.transform, "bGoTo", "Go To").onClick.AddListener(popup.dismissGoto);
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            popup.populate(unit, challenge, imgCode, savedMsg, flavour);
            world.ui.addBlocker(popup.gameObject);
        }
        /// <summary>
        /// The agents the player may recruit, opened by the Create Agent button; the portrait and stats show
        /// for the row under the pointer.
        /// </summary>
        public void popAgentCreation()
        {
            PopupAgentCreation popup = view<PopupAgentCreation>(world.ui.transform);
            popup.img.transform.SetParent(popup.boxImg.transform);
            Transform[] hero = { popup.heroFore.transform, popup.heroBack.transform, popup.transform.Find("tFixedMight"), popup.statMight.transform,
                popup.transform.Find("tFixedLore"), popup.statLore.transform, popup.transform.Find("tFixedIntrigue"), popup.statIntr.transform,
                popup.transform.Find("tFixedCommand"), popup.statCommand.transform };
            foreach (Transform part in hero)
            {
                part.SetParent(popup.heroBox.transform);
            }
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            popup.populate();
            world.ui.addBlocker(popup.gameObject);
        }
        public GameObject uieANPerception;
        public GameObject uieModifierViewer;
        public GameObject uiePropertyBox;
        public GameObject uieTextOnly;
        public GameObject uieThreat;
        public GameObject uieTrait;
        /// <summary>
        /// The world's history as the map's stat recorder holds it, replayed turn by turn; the caller opens it
        /// as a blocker.
        /// </summary>
        public MonoBehaviour getPlayback(World world, Map staticMap)
        {
            PopupPlayback popup = view<PopupPlayback>(world.ui.transform);
            popup.title.text = "History";
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            popup.setTo(staticMap.statRecorder);
            return popup;
        }
        /// <summary>
        /// The Alliance has formed. What the flag asked for is not known (its one caller passes true); it
        /// changes nothing here.
        /// </summary>
        public void popAlliance(bool flag)
        {
            if (!world.displayMessages)
            {
                return;
            }
            PopupImgMsg popup = view<PopupImgMsg>(world.ui.transform);
            popup.textFlavour.text = "The Alliance";
            popup.textBody.text = "Aware at last of the threat the world faces, the nations of humanity have begun to unite against the darkness. The Alliance has formed.";
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            world.ui.addBlocker(popup.gameObject);
        }
        /// <summary>
        /// What an army battle did this turn: the blows, the commanders, the armies' hp and each side's effect.
        /// </summary>
        public void popBattleArmy(BattleArmy battle)
        {
            PopupBattleArmy popup = view<PopupBattleArmy>(world.ui.transform);
            foreach (Component part in new Component[] { popup.effectAttTitle, popup.effectAttDesc, popup.effectAttIcon })
            {
                part.transform.SetParent(popup.effectAtt.transform);
            }
            foreach (Component part in new Component[] { popup.effectDefTitle, popup.effectDefDesc, popup.effectDefIcon })
            {
                part.transform.SetParent(popup.effectDef.transform);
            }
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            popup.setup(battle);
            world.ui.addBlocker(popup.gameObject);
        }
        /// <summary>
        /// A defeat ends the game: the one way out is the main menu.
        /// </summary>
        public void popDefeatBox(string text)
        {
            PopupVictory popup = endBox("Defeat", text);
            world.ui.addBlocker(popup.gameObject);
        }
        /// <summary>
        /// While the popup is open its rows take the keys, so game input is off until its dismiss.
        /// </summary>
        public void popKeybinds()
        {
            PopupKeybindsANW popup = view<PopupKeybindsANW>(world.ui.transform);
            popup.title.text = "Key Bindings";
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            world.ui.uiInputs.disable = true;
            popup.populate();
            world.ui.addBlocker(popup.gameObject);
        }
        public void popWorkshop()
        {
            PopupWorkshop popup = view<PopupWorkshop>(world.ui.transform);
            button(popup.transform, "bSubscribedMods", "Subscribed Mods").onClick.AddListener(popup.showSubscribedMods);
            button(popup.transform, "bUserMods", "Your Mods").onClick.AddListener(popup.showUserMods);
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            world.ui.addBlocker(popup.gameObject);
        }
        /// <summary>
        /// The seal popup once the god is awake: setTo then titles it "The God Awakens". Awoken
        /// before any seal broke (the console's awaken), it shows the awakening alone, with nothing
        /// a broken seal brings.
        /// </summary>
        public void popMsgGodAwakens()
        {
            if (world.map.overmind.sealsBroken > 0)
            {
                popMsgSeal();
                return;
            }
            if (!world.displayMessages)
            {
                return;
            }
            PopupMsgSeal popup = sealView();
            popup.title.text = "The God Awakens";
            popup.text.text = world.map.overmind.god.getAwakenMessage();
            popup.agentUnlock.SetActive(false);
            popup.powerUnlockTitle.SetActive(false);
            popup.power1.SetActive(false);
            popup.power2.SetActive(false);
            world.ui.addBlocker(popup.gameObject);
        }
        /// <summary>
        /// What the broken seal brings: more power, maybe an agent slot, the powers it unlocks.
        /// </summary>
        public void popMsgSeal()
        {
            if (!world.displayMessages)
            {
                return;
            }
            PopupMsgSeal popup = sealView();
            popup.title.text = "A Seal Breaks";
            popup.text.text = "Another of the seals holding your God back has broken.";
            popup.setTo(world.map);
            world.ui.addBlocker(popup.gameObject);
        }
        /// <summary>The seal popup's view, its rows in place and its dismiss wired.</summary>
        private PopupMsgSeal sealView()
        {
            PopupMsgSeal popup = view<PopupMsgSeal>(world.ui.transform);
            popup.agentUnlock.AddComponent<Text>().text = "A new agent slot is open";
            popup.powerUnlockTitle.AddComponent<Text>().text = "New Powers";
            popup.power1Icon.transform.SetParent(popup.power1.transform);
            popup.power1Title.transform.SetParent(popup.power1.transform);
            popup.power1Desc.transform.SetParent(popup.power1.transform);
            popup.power2Icon.transform.SetParent(popup.power2.transform);
            popup.power2Title.transform.SetParent(popup.power2.transform);
            popup.power2Desc.transform.SetParent(popup.power2.transform);
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            return popup;
        }

        /// <summary>
        /// A message about one or two things (units, locations, persons, nations): a button for each
        /// goes to it, and one stops messages of this type. The second argument is passed by the alert
        /// rows reopening a message; what it asked for is not known, and it changes nothing here.
        /// </summary>
        public void popMsgUnified(UnifiedMessage msg, bool flag)
        {
            PopupMsgUnified popup = view<PopupMsgUnified>(world.ui.transform);
            popup.bDismissAgentB.transform.SetParent(popup.goToButtonB.transform);
            labelled(popup.transform, popup, "dismissNoRepeats", popup.dismissTypeText);
            popup.flag1.SetActive(false);
            popup.flag2.SetActive(false);
            popup.locationIconA.gameObject.SetActive(false);
            popup.locationIconB.gameObject.SetActive(false);
            Text labelA = popup.bDismissAgentA.GetComponentInChildren<Text>();
            Text labelB = popup.bDismissAgentB.GetComponentInChildren<Text>();
            popup.setTo(msg);
            labelA.text = "Go to " + popup.agentATitle.text;
            labelB.text = "Go to " + popup.agentBTitle.text;
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            popup.bDismissAgentA.onClick.AddListener(popup.dismissAgentA);
            popup.bDismissAgentB.onClick.AddListener(popup.dismissAgentB);
            world.ui.addBlocker(popup.gameObject);
        }

        /// <summary>
        /// The buttons the scene wires to the panels' handlers: end turn, the map views, the tabs of the
        /// right-hand lists, and what the left-hand panels offer for the selected place or unit.
        /// </summary>
        public void panelButtons(UIMaster ui)
        {
            handler(ui.uiTopRight.transform, ui.uiInputs, "endTurn", "End Turn");
            UITopRight top = ui.uiTopRight;
            foreach (Component part in new Component[] { top.selectorTitle, top.selectorTarget, top.selectorDesc, top.selectConfirm.transform })
            {
                part.transform.SetParent(top.selectorBox.transform);
            }
            handler(top.selectConfirm.transform, ui.uiInputs, "confirmSelector", "Confirm");
            handler(top.selectorBox.transform, ui.uiInputs, "cancelSelector", "Cancel");


            UIScrollableRight right = ui.uiScrollables;
            string[] views = { "View: Nation", "View: Profile", "View: Diplomacy", "View: Awareness", "View: Infiltration", "View: Modifiers", "View: Points of Interest", "View: Heroes", "Close View" };
            for (int i = 0; i < views.Length; i++)
            {
                handler(right.transform, right, "bView" + (i + 1), views[i]);
            }
            string[] filters = { "Command", "Lore", "Other", "Intrigue", "Might", "All" };
            for (int i = 0; i < filters.Length; i++)
            {
                handler(right.transform, right, "bFilter" + (i + 1), filters[i]);
            }
            handler(right.scrollable_threats.transform, right.scrollable_threats, "bToThreats", "Threats");
            handler(right.scrollable_threats.transform, right.scrollable_threats, "bToEvents", "Events");
            handler(right.scrollable_threats.transform, right.scrollable_threats, "bToAlerts", "Messages");
            handler(right.scrollable_locs.transform, right.scrollable_locs, "bToChallenges", "Challenges");
            handler(right.scrollable_locs.transform, right.scrollable_locs, "bToQuests", "Quests");
            handler(right.scrollable_locs.transform, right.scrollable_locs, "bToProperties", "Modifiers");
            handler(right.scrollable_locs.transform, right.scrollable_locs, "bToLocalActions", "Local Actions");
            handler(right.scrollable_locs.transform, right.scrollable_locs, "bToNationalActions", "National Actions");
            handler(right.scrollable_unit.transform, right.scrollable_unit, "bToChallenges", "Challenges");
            handler(right.scrollable_unit.transform, right.scrollable_unit, "bToPerception", "Perception");
            labelled(right.scrollable_unit.transform, right.scrollable_unit, "bToggleMode", right.scrollable_unit.modeToggle);

            UILeftPrimary left = ui.uiLeftPrimary;
            handler(left.transform, left, "bFlagButton", "Nation");
            handler(left.transform, this, "popAgentCreation", "Create Agent");
            left.powerButton.GetComponentInChildren<Text>().text = "Powers";
            left.powerButton.onClick.AddListener(popGodPowers);
            UILeftLocation loc = left.uiLocation;
            handler(loc.internationalView.transform, loc, "bInternationalView", "International View");
            wire(loc.rulerPortrait.gameObject.AddComponent<Button>(), loc, "bClickRuler");
            wire(loc.heirPortrait.gameObject.AddComponent<Button>(), loc, "bClickHeir");
            handler(loc.transform, loc, "bWatch", "Watch");
            handler(loc.transform, loc, "bFamily", "Family");
            UILeftUnit unit = left.uiUnit;
            wire(unit.buttonLevelUp, unit, "bLevelUp");
            unit.buttonLevelUp.GetComponentInChildren<Text>().text = "Level Up";
            handler(unit.transform, unit, "bGoTo", "Go To");
            handler(unit.transform, unit, "bGoToHomeLocation", "Home Location");
            handler(unit.transform, unit, "bRename", "Rename");
            handler(unit.transform, unit, "bWatch", "Watch");
            handler(unit.transform, unit, "bFamilyView", "Family");
            handler(left.uiArmy.buttonSeeBattle.transform, left.uiArmy, "bSeeBattle", "See Battle");
            handler(unit.personPopout.transform, unit.personPopout, "bGoTo", "Go To");
        }

        private Button handler(Transform parent, Component view, string name, string label)
        {
            Button b = button(parent, name, label);
            wire(b, view, name);
            return b;
        }

        /// <summary>
        /// A button whose label is a text the view writes itself.
        /// </summary>
        private Button labelled(Transform parent, Component view, string name, Text label)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent);
            Button b = go.AddComponent<Button>();
            b.image = go.AddComponent<Image>();
            label.transform.SetParent(go.transform);
            wire(b, view, name);
            return b;
        }

        /// <summary>
        /// A hex of the map, named for the host to click ("hex 12 30"); it draws with a sprite.
        /// </summary>
        public PopupBaseHex baseHex(Hex hex, Transform parent)
        {
            GameObject go = new GameObject("hex " + hex.x + " " + hex.y);
            go.transform.SetParent(parent);
            PopupBaseHex h = go.AddComponent<PopupBaseHex>();
            h.sprite = go.AddComponent<SpriteRenderer>();
            return h;
        }

        /// <summary>
        /// The name typed in the field is taken when its edit ends (the return key).
        /// </summary>
        public void popRename(Person person)
        {
            PopupMsgRenameAgent popup = view<PopupMsgRenameAgent>(world.ui.transform);
            popup.text.text = "Type a new name and press return";
            popup.field.onEndEdit.AddListener(delegate { popup.onUpdateComplete(); });
            handler(popup.transform, popup, "resetName", "Reset Name");
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            popup.setTo(person);
            world.ui.addBlocker(popup.gameObject);
        }
        /// <summary>
        /// The map editor's commands, to save under the name typed; the warning shows while the name
        /// has a character a map's name can't hold.
        /// </summary>
        public void popSaveMap(List<string> list)
        {
            PopupSaveMap popup = view<PopupSaveMap>(world.ui.transform);
            popup.commandList = list;
            popup.warningMsg.text = "A map's name may hold only letters, numbers and spaces";
            popup.bSave.onClick.AddListener(popup.save);
            popup.bCancel.onClick.AddListener(popup.cancel);
            world.ui.addBlocker(popup.gameObject);
        }
        /// <summary>
        /// The maps saved in the save folder, each a row to load it into the editor. A map's file holds
        /// only its commands, no version, so no row is marked as from another version.
        /// </summary>
        public void popScrollSetMapSaves()
        {
            PopupScrollSet popup = view<PopupScrollSet>(world.ui.transform);
            popup.title.text = "Load map";
            popup.body.text = "Choose a saved map";
            popup.bDismiss.GetComponentInChildren<Text>().text = "Cancel";
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            if (World.checkSaveFolder())
            {
                foreach (System.IO.FileInfo file in new System.IO.DirectoryInfo(World.saveFolder).GetFiles("*.mapsv"))
                {
                    UIE_MapSaveFile entry = view<UIE_MapSaveFile>(popup.content);
                    entry.mover = entry.gameObject;
                    entry.setTo(file, null);
                    popup.add(entry);
                    entry.gameObject.AddComponent<Button>().onClick.AddListener(delegate { popup.choose(entry); });
                }
            }
            world.ui.addBlocker(popup.gameObject);
        }
        /// <summary>
        /// The storefront's items the user subscribes to, one folder each; choosing one checks it.
        /// </summary>
        public void popScrollSetSubscribedMods()
        {
            modList(SteamManager.getSubscribedWorkshopItems(), "Subscribed Mods", "");
        }
        /// <summary>
        /// The user's own mods: the folders in the mods folder the events are loaded from. Choosing one checks it
        /// for upload.
        /// </summary>
        public void popScrollSetUserMods()
        {
            List<string> folders = new List<string>();
            if (Directory.Exists(EventManager.getModsFolder()))
            {
                folders.AddRange(Directory.GetDirectories(EventManager.getModsFolder()));
                folders.Sort(StringComparer.Ordinal);
            }
            modList(folders, "Your Mods", "Each folder in " + EventManager.getModsFolder() + " is a mod. ");
        }

        private void modList(List<string> folders, string title, string body)
        {
            List<string> names = new List<string>();
            foreach (string folder in folders)
            {
                names.Add(Path.GetFileName(folder));
            }
            body += folders.Count == 0 ? "There are none." : "Choose one to check it for upload.";
            onTop(getScrollSetText(names, false, new Sel2_Mods(world, folders), title, body).gameObject);
        }

        /// <summary>
        /// Checks a mod folder (a folder of the mods folder by name, or a full path) as a candidate upload: its
        /// modData.json, read as a ModDataWrapper, must validate. The storefront is offline here, so nothing is
        /// uploaded. What the flag asked for is not known (the console passes true); it changes nothing here.
        /// </summary>
        public void popTestingWorshopItem(string text, bool flag)
        {
            string file = Path.Combine(EventManager.getModsFolder(), text, "modData.json");
            ModDataWrapper data = new ModDataWrapper();
            data.tags = new List<string>();
            string error = "there is no " + file;
            if (File.Exists(file))
            {
                JsonConvert.PopulateObject(File.ReadAllText(file), data);
                error = data.validate();
            }
            string msg = "Workshop item: " + text + "\n\nTitle: " + data.title + "\nDescription: " + data.description + "\nTags: " + string.Join(", ", data.tags) + "\n\n";
            msg += error == null ? "Ready to upload, but the storefront is offline: nothing was uploaded." : "Not ready to upload: " + error;
            PopupMsg popup = view<PopupMsg>(world.ui.transform);
            popup.text.text = msg;
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            onTop(popup.gameObject);
        }

        /// <summary>
        /// The workshop's lists and checks open on top of the workshop popup, which stays open and takes them with
        /// it when it closes; with no popup up (the console's check), one opens as the blocker.
        /// </summary>
        private void onTop(GameObject popup)
        {
            if (world.ui.blocker == null)
            {
                world.ui.addBlocker(popup);
            }
            else
            {
                popup.transform.SetParent(world.ui.blocker.transform);
            }
        }
        /// <summary>
        /// img asks for a god's own victory picture (Mammon's passes 1); that art is absent, so every victory
        /// shows the god's background. The player may go back to the main menu or play on.
        /// </summary>
        public void popVictoryBox(string msg, int img)
        {
            PopupVictory popup = endBox("Victory", msg);
            button(popup.transform, "bPlayOn", "Keep Playing").onClick.AddListener(popup.dismiss);
            world.ui.addBlocker(popup.gameObject);
        }

        private PopupVictory endBox(string title, string msg)
        {
            PopupVictory popup = view<PopupVictory>(world.ui.transform);
            popup.setMessage(msg == "" ? title : title + "\n\n" + msg);
            popup.image.sprite = world.map.overmind.god.getGodBackground(world);
            popup.bDismiss.GetComponentInChildren<Text>().text = "Main Menu";
            popup.bDismiss.onClick.AddListener(popup.dismissMainMenu);
            return popup;
        }
        public GameObject uieActionPerception;
        public GameObject uieAgentRoster;
        public GameObject uieAlert;
        public GameObject uieChallengeBoxMini;
        public GameObject uieChallengePerceptionBox;
        public GameObject uieFamilyBox;
        public GameObject uieFamilyPortrait;
        public GameObject uieGodPower;
        public GameObject uieInternationalView;
        public GameObject uieSeperatorLine;
        public GameObject uieSubsettlement;
        public GameObject uieTradeRoute;
        public GameObject uieTraitLarge;

        /// <summary>
        /// The row prefabs. Rows with a click handler are clicked anywhere on them: their root is the button.
        /// </summary>
        public void makeTemplates()
        {
            templates = new GameObject("Templates");
            templates.transform.SetParent(transform);
            templates.SetActive(false);
            textLine = template(typeof(Text), "textLine");
            textLineNarrow = template(typeof(Text), "textLineNarrow");
            uieSeperatorLine = template(typeof(Image), "uieSeperatorLine");
            uieTextOnly = template(typeof(Text), "uieTextOnly");
            uieDivider = template(typeof(UIE_Divider), "uieDivider");
            uieKeybinds = row(typeof(UIE_Keybind), "uieKeybinds", "bClick");
            uieHeroViewer = row(typeof(UIE_HeroViewer), "uieHeroViewer", "bGoTo");
            uieChallengeBox = template(typeof(UIE_Challenge), "uieChallengeBox");
            uieChallengeBoxMini = template(typeof(UIE_Challenge), "uieChallengeBoxMini");
            uieChallengePerceptionBox = row(typeof(UIE_ChallengePerception), "uieChallengePerceptionBox", "clickGOTO");
            uiePersonView = row(typeof(UIE_PersonFromFamily), "uiePersonView", "bCast");
            uieAgentCreate = row(typeof(UIE_AgentSelect), "uieAgentCreate", "bCast");
            uieTrait = template(typeof(UIE_Trait), "uieTrait");
            uieTraitLarge = row(typeof(UIE_Trait), "uieTraitLarge", "bOnClick");
            uieThreat = row(typeof(UIE_Threat), "uieThreat", "bClick");
            uiePropertyBox = template(typeof(UIE_Property), "uiePropertyBox");
            uieModifierViewer = row(typeof(UIE_ModifierViewer), "uieModifierViewer", "click");
            uieANPerception = template(typeof(UIE_ANPerception), "uieANPerception");
            uieActionPerception = template(typeof(UIE_ActionPerception), "uieActionPerception");
            uieTradeRoute = row(typeof(UIE_TradeRoute), "uieTradeRoute", "goTo");
            uieSubsettlement = template(typeof(UIE_Subsettlement), "uieSubsettlement");
            uieInternationalView = template(typeof(UIE_InternationalRelation), "uieInternationalView");
            uieGodPower = row(typeof(UIE_GodPower), "uieGodPower", "bCast");
            uieFamilyBox = template(typeof(UIE_FamilyBox), "uieFamilyBox");
            uieAlert = row(typeof(UIE_Alert), "uieAlert", "bClick");

            uieFamilyPortrait = template(typeof(UIE_FamilyPortrait), "uieFamilyPortrait");
            UIE_FamilyPortrait portrait = uieFamilyPortrait.GetComponent<UIE_FamilyPortrait>();
            wire(portrait.bAgent, portrait, "onClick");
            wire(portrait.bSpouse, portrait, "onClickS");
            // A portrait is a face: the button reads as the person's name, and the spouse beside it shows
            // only once addSpouse gives one.
            portrait.bAgent.transform.Find("Text").gameObject.SetActive(false);
            portrait.name.transform.SetParent(portrait.bAgent.transform);
            portrait.bSpouse.transform.Find("Text").gameObject.SetActive(false);
            portrait.bSpouse.transform.SetParent(portrait.spouseObj.transform);
            portrait.spouseBack.transform.SetParent(portrait.spouseObj.transform);
            portrait.spouseObj.SetActive(false);

            uieAgentRoster = template(typeof(UIE_AgentRoster), "uieAgentRoster");
            UIE_AgentRoster roster = uieAgentRoster.GetComponent<UIE_AgentRoster>();
            wire(roster.bAgent, roster, "doSelectAgent");
            wire(roster.bFight, roster, "doAgentBattle");
            wire(roster.bLevelUp, roster, "doLevelUp");
        }

        /// <summary>
        /// An array of a view's images lengthened to the count its code indexes, the new ones named on from the last.
        /// </summary>
        private Image[] longer(Image[] parts, string name, Transform parent, int length)
        {
            Image[] all = new Image[length];
            for (int i = 0; i < length; i++)
            {
                all[i] = i < parts.Length ? parts[i] : (Image)part(typeof(Image), name + (i + 1), parent, length, new Dictionary<Type, Component>());
            }
            return all;
        }

        private GameObject template(Type type, string name)
        {
            return view(type, name, templates.transform, 3).gameObject;
        }

        private GameObject row(Type type, string name, string handler)
        {
            Component component = view(type, name, templates.transform, 3);
            Button button = component.GetComponent<Button>();
            if (button == null)
            {
                button = component.gameObject.AddComponent<Button>();
            }
            wire(button, component, handler);
            return component.gameObject;
        }

        /// <summary>
        /// Points a button at a view's handler, as a prefab's click event does; Instantiate re-points it at the clone.
        /// </summary>
        public void wire(Button button, Component view, string handler)
        {
            button.onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), view, handler));
        }

        public T view<T>(Transform parent) where T : Component
        {
            return (T)view(typeof(T), typeof(T).Name, parent, 3);
        }

        /// <summary>
        /// Builds a view as its prefab holds it: a GameObject under parent carrying the component, and a child
        /// named after each UI field the component wires (Text, Image, Button with its label, InputField, Toggle,
        /// Scrollbar, RectTransform areas, GameObjects; arrays of arrayLength). World and UIMaster fields point
        /// at the live ones. In a panel (a UI* class), a field holding another of the game's panels or rows gets
        /// that view built the same way, once in the tree, so two panels that show one side panel share it;
        /// elsewhere such fields, like the popup a row points back at, are set by the code. A field named button
        /// is the view's own root.
        /// </summary>
        public Component view(Type type, string name, Transform parent, int arrayLength)
        {
            return view(type, name, parent, arrayLength, new Dictionary<Type, Component>());
        }

        private Component view(Type type, string name, Transform parent, int arrayLength, Dictionary<Type, Component> built)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent);
            Component component = go.AddComponent(type);
            built[type] = component;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = f.FieldType;
                if (f.GetValue(component) != null)
                {
                    continue;
                }
                if (t == typeof(World))
                {
                    f.SetValue(component, world);
                }
                else if (t == typeof(UIMaster))
                {
                    f.SetValue(component, world.ui);
                }
                else if (t == typeof(Button) && f.Name == "button")
                {
                    f.SetValue(component, go.AddComponent<Button>());
                }
                else if (isView(t) && !isView(type))
                {
                    continue;
                }
                else if (t.IsArray && isPart(t.GetElementType()))
                {
                    Array parts = Array.CreateInstance(t.GetElementType(), arrayLength);
                    for (int i = 0; i < arrayLength; i++)
                    {
                        parts.SetValue(part(t.GetElementType(), childName(type, f.Name) + (i + 1), go.transform, arrayLength, built), i);
                    }
                    f.SetValue(component, parts);
                }
                else if (isPart(t))
                {
                    if (fixedLabels.ContainsKey(type.Name + "." + f.Name))
                    {
                        string[] label = fixedLabels[type.Name + "." + f.Name];
                        GameObject fixedLabel = new GameObject(label[0]);
                        fixedLabel.transform.SetParent(go.transform);
                        fixedLabel.AddComponent<Text>().text = label[1];
                    }
                    f.SetValue(component, part(t, childName(type, f.Name), go.transform, arrayLength, built));
                }
            }
            return component;
        }

        /// <summary>
        /// The panels' hover code knows some children by their object's name, not their field's.
        /// </summary>
        private static Dictionary<string, string> hoverNames = new Dictionary<string, string>
        {
            { "UITopLeft.enthrallments", "TextEnthrallments" },
            { "UITopLeft.agents", "TextAgents" },
            { "UITopLeft.sealText", "TextSeals" },
            { "UITopLeft.sealProgressText", "TextProgress" },
            { "UITopLeft.titleText", "TextPower" },
            { "UITopRight.worldPanicValue", "TextPanic" },
            { "UITopRight.victoryText", "textVictory" },
            { "UILeftUnit.personPortrait", "UnitPortrait" },
            { "UILeftUnit.itemsFore", "ItemFore" },
            { "UILeftUnit.minionsFore", "MinionFore" },
            { "UILeftUnit.textProfile", "tStatProfile" },
            { "UILeftUnit.textMenace", "tStatMenace" },
            { "UILeftUnit.textHomeLocation", "tHomeLocation" },
            { "UILeftUnit.textSanity", "tStatWill" },
            { "UILeftUnit.textStatAttack", "tStatAttack" },
            { "UILeftUnit.textStatDefence", "tStatDef" },
            { "UILeftUnit.textStatMight", "tStatMight" },
            { "UILeftUnit.textStatLore", "tStatLore" },
            { "UILeftUnit.textStatIntrigue", "tStatIntrigue" },
            { "UILeftUnit.textStatCommand", "tStatCommand" },
            { "UISidePerson.itemsFore", "ItemFore" },
            { "UILeftLocation.rulerPortrait", "RulerPortrait" },
            { "UILeftLocation.heirPortrait", "HeirPortrait" },
            { "UILeftLocation.stat_defence", "tStatDefence" },
            { "UILeftLocation.stat_food", "tStatFood" },
            { "UILeftLocation.stat_pop", "tStatPop" },
            { "UILeftLocation.stat_habitability", "tStatHabitability" },
            { "UILeftLocation.stat_infiltration", "tInfiltration" },
            { "UILeftLocation.stat_shadow", "tShadow" },
            { "UILeftLocation.stat_treasury", "tStatTreasury" },
            { "UILeftLocation.stat_temperature", "tStatTemp" },
            { "UILeftLocation.stat_prosperity", "tStatProsperity" },
            { "UILeftLocation.stat_security", "tStatSec" },
        };

        /// <summary>
        /// The fixed labels beside the views' figures; the panels' hover code also knows them by name.
        /// </summary>
        private static Dictionary<string, string[]> fixedLabels = new Dictionary<string, string[]>
        {
            { "UILeftUnit.textHp", new[] { "tFixedHp", "HP" } },
            { "UILeftUnit.textSanity", new[] { "tFixedWillpower", "Sanity" } },
            { "UILeftUnit.textProfile", new[] { "tFixedProfile", "Profile" } },
            { "UILeftUnit.textMenace", new[] { "tFixedMenace", "Menace" } },
            { "UILeftUnit.textStatMight", new[] { "tFixedMight", "Might" } },
            { "UILeftUnit.textStatLore", new[] { "tFixedLore", "Lore" } },
            { "UILeftUnit.textStatIntrigue", new[] { "tFixedIntrigue", "Intrigue" } },
            { "UILeftUnit.textStatCommand", new[] { "tFixedCommand", "Command" } },
            { "UILeftUnit.textStatAttack", new[] { "tFixedAttack", "Attack" } },
            { "UILeftUnit.textStatDefence", new[] { "tFixedDef", "Defence" } },
            { "UILeftUnit.textStatGold", new[] { "tFixedGold", "Gold" } },
            { "UILeftUnit.textHomeLocation", new[] { "tFixedHome", "Home" } },
            { "UILeftLocation.stat_food", new[] { "tFixedFood", "Food" } },
            { "UILeftLocation.stat_pop", new[] { "tFixedPop", "Population" } },
            { "UILeftLocation.stat_defence", new[] { "tFixedDefence", "Defence" } },
            { "UILeftLocation.stat_prosperity", new[] { "tFixedProsperity", "Prosperity" } },
            { "UILeftLocation.stat_security", new[] { "tFixedSec", "Security" } },
            { "UILeftLocation.stat_habitability", new[] { "tFixedHabitability", "Habitability" } },
            { "UILeftLocation.stat_shadow", new[] { "tFixedEnshadowment", "Shadow" } },
            { "UILeftLocation.stat_infiltration", new[] { "tFixedInfiltration", "Infiltration" } },
            { "UILeftLocation.stat_terrain", new[] { "tFixedTerrain", "Terrain" } },
            { "UILeftLocation.stat_treasury", new[] { "tFixedTreasury", "Treasury" } },
            { "UILeftLocation.stat_temperature", new[] { "tFixedTemp", "Temperature" } },
            { "PopupBattleArmy.col_catts", new[] { "tFixedAttCommanders", "Attacking Commanders" } },
            { "PopupBattleArmy.col_cdefs", new[] { "tFixedDefCommanders", "Defending Commanders" } },
            { "PopupBattleArmy.col_atts", new[] { "tFixedAttackers", "Attackers" } },
            { "PopupBattleArmy.col_defs", new[] { "tFixedDefenders", "Defenders" } },
            { "PopupAgentCreation.statMight", new[] { "tFixedMight", "Might" } },
            { "PopupAgentCreation.statLore", new[] { "tFixedLore", "Lore" } },
            { "PopupAgentCreation.statIntr", new[] { "tFixedIntrigue", "Intrigue" } },
            { "PopupAgentCreation.statCommand", new[] { "tFixedCommand", "Command" } },
        };

        private static string childName(Type type, string field)
        {
            string key = type.Name + "." + field;
            return hoverNames.ContainsKey(key) ? hoverNames[key] : field;
        }

        private static bool isPart(Type t)
        {
            return t == typeof(GameObject) || t == typeof(RectTransform) || typeof(Graphic).IsAssignableFrom(t)
                || typeof(Selectable).IsAssignableFrom(t) || isView(t);
        }

        /// <summary>
        /// The game's own panels and rows.
        /// </summary>
        private static bool isView(Type t)
        {
            return typeof(MonoBehaviour).IsAssignableFrom(t) && t.Name.StartsWith("UI");
        }

        private object part(Type t, string name, Transform parent, int arrayLength, Dictionary<Type, Component> built)
        {
            if (t == typeof(Button))
            {
                return button(parent, name, words(name));
            }
            if (isView(t))
            {
                if (built.ContainsKey(t))
                {
                    return built[t];
                }
                return view(t, name, parent, arrayLength, built);
            }
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent);
            if (t == typeof(GameObject))
            {
                return child;
            }
            if (t == typeof(RectTransform))
            {
                return child.transform;
            }
            if (t == typeof(TMP_Text))
            {
                t = typeof(TextMeshProUGUI);
            }
            return child.AddComponent(t);
        }

        /// <summary>
        /// A button with its image and a label reading label.
        /// </summary>
        public Button button(Transform parent, string name, string label)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent);
            Button button = go.AddComponent<Button>();
            button.image = go.AddComponent<Image>();
            GameObject text = new GameObject("Text");
            text.transform.SetParent(go.transform);
            text.AddComponent<Text>().text = label;
            return button;
        }

        /// <summary>
        /// The label a button field's name gives: bDismissAll reads "Dismiss All".
        /// </summary>
        private static string words(string name)
        {
            if (name.Length > 1 && name[0] == 'b' && char.IsUpper(name[1]))
            {
                name = name.Substring(1);
            }
            string label = char.ToUpper(name[0]).ToString();
            for (int i = 1; i < name.Length; i++)
            {
                if (char.IsUpper(name[i]))
                {
                    label += " ";
                }
                label += name[i];
            }
            return label;
        }
    }
}
