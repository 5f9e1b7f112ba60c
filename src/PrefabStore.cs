using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class PrefabStore
    {
        public void popMsg(string opposition, bool flag = false, bool flag2 = false)
        {
            throw new NotImplementedException();
        }
        public void popMsgHint(string text, string text2, bool flag)
        {
            throw new NotImplementedException();
        }
        public void popEvent(EventData data, EventContext context, string description = null, bool flag = false)
        {
            throw new NotImplementedException();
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
        public void particleCombat(Hex hex, Hex hex2)
        {
            throw new NotImplementedException();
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
        public void popDefeatBox(string text)
        {
            throw new NotImplementedException();
        }
        public void popKeybinds()
        {
            throw new NotImplementedException();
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
        public void popVictoryBox(string msg, int img)
        {
            throw new NotImplementedException();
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
    }
}
