using System;
using System.Collections.Generic;
using System.Reflection;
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

        public void popMsg(string opposition, bool flag = false, bool flag2 = false)
        {
            PopupMsg popup = view<PopupMsg>(world.ui.transform);
            popup.text.text = opposition;
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            world.ui.addBlocker(popup.gameObject);
        }
        public void popMsgHint(string text, string text2, bool flag)
        {
            PopupMsgHint popup = view<PopupMsgHint>(world.ui.transform);
            popup.text.text = text;
            popup.title.text = text2;
            popup.bDismiss.onClick.AddListener(popup.dismiss);
            popup.bDismissAll.onClick.AddListener(popup.dismissDisableHints);
            world.ui.addBlocker(popup.gameObject);
        }
        public void popEvent(EventData data, EventContext context, string description = null, bool flag = false)
        {
            PopupEvent popup = view<PopupEvent>(world.ui.transform);
            popup.bCompress.onClick.AddListener(popup.compress);
            popup.setTo(data, context, description);
            world.ui.addBlocker(popup.gameObject);
        }
        public GameObject uieKeybinds;
        public void popItemTrade(Person person, ItemTradeInterface person2, string text, int n = 0, int n2 = 0)
        {
            throw new NotImplementedException();
        }
        public void popMsgTutorial(string text, bool flag, bool flag2)
        {
            throw new NotImplementedException();
        }
        public void popMinionDismiss(UA ua, Minion minion = null)
        {
            throw new NotImplementedException();
        }
        public GameObject textLine;
        public GameObject uieChallengeBox;
        public GameObject uieDivider;
        public GameObject uieHeroViewer;
        public GameObject textLineNarrow;
        public MonoBehaviour getScrollSetText(List<string> choices, bool flag, SelectClickReceiver sel, string text, string text2)
        {
            throw new NotImplementedException();
        }
        public GameObject uiePersonView;
        public PopupFamilyView getFamilyView(Person person)
        {
            throw new NotImplementedException();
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
        public PopupInternationalView getInternationalView(Society society)
        {
            throw new NotImplementedException();
        }
        public void popAgentLevelUp(UA ua)
        {
            throw new NotImplementedException();
        }
        public void popBattle(BattleAgents battle)
        {
            throw new NotImplementedException();
        }
        public void popChallengeCompletion(Unit unit, Challenge challenge, int n, string savedMsg, string text)
        {
            throw new NotImplementedException();
        }
        public GameObject uieANPerception;
        public GameObject uieModifierViewer;
        public GameObject uiePropertyBox;
        public GameObject uieTextOnly;
        public GameObject uieThreat;
        public GameObject uieTrait;
        public MonoBehaviour getPlayback(World world, Map staticMap)
        {
            throw new NotImplementedException();
        }
        public void popAlliance(bool flag)
        {
            throw new NotImplementedException();
        }
        public void popBattleArmy(BattleArmy battle)
        {
            throw new NotImplementedException();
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
        public void popMsgGodAwakens()
        {
            throw new NotImplementedException();
        }
        public void popMsgSeal()
        {
            throw new NotImplementedException();
        }
        public void popMsgUnified(UnifiedMessage msg, bool flag)
        {
            throw new NotImplementedException();
        }
        public void popRename(Person person)
        {
            throw new NotImplementedException();
        }
        public void popSaveMap(List<string> list)
        {
            throw new NotImplementedException();
        }
        public void popScrollSetMapSaves()
        {
            throw new NotImplementedException();
        }
        public void popScrollSetSubscribedMods()
        {
            throw new NotImplementedException();
        }
        public void popScrollSetUserMods()
        {
            throw new NotImplementedException();
        }
        public void popTestingWorshopItem(string text, bool flag)
        {
            throw new NotImplementedException();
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
            uieTrait = row(typeof(UIE_Trait), "uieTrait", "bOnClick");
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

            uieAgentRoster = template(typeof(UIE_AgentRoster), "uieAgentRoster");
            UIE_AgentRoster roster = uieAgentRoster.GetComponent<UIE_AgentRoster>();
            wire(roster.bAgent, roster, "doSelectAgent");
            wire(roster.bFight, roster, "doAgentBattle");
            wire(roster.bLevelUp, roster, "doLevelUp");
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
                        parts.SetValue(part(t.GetElementType(), f.Name + (i + 1), go.transform, arrayLength, built), i);
                    }
                    f.SetValue(component, parts);
                }
                else if (isPart(t))
                {
                    f.SetValue(component, part(t, f.Name, go.transform, arrayLength, built));
                }
            }
            return component;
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
