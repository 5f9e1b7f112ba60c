/*
 * Drives one roster button for an agent or an army. setTo fills the portrait and the level-up and
 * fight buttons and dims busy units. It stores the unit and UI used by the click handlers. Those
 * handlers select and pan to the unit, open a battle popup and clear the engagement, or open the
 * level-up popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_AgentRoster : MonoBehaviour
    {
        public Button bAgent;
        public Button bLevelUp;
        public Button bFight;
        public Unit agent;
        public UIMaster ui;

        public void setTo(World world, UA agent)
        {
            bAgent.image.sprite = agent.getPortraitForeground();

            // Level-up shows only with unspent skill points and traits still available to pick.
            bLevelUp.gameObject.SetActive(agent.person.skillPoints > 0 && agent.person.cachedOutOfTraits == false);
            // Fight shows only when an engager exists and the engagement happened on the current
            // turn.
            bFight.gameObject.SetActive(agent.engagedBy != null && agent.turnLastEngaged == agent.map.turn);
            ui = world.ui;

            this.agent = agent;

            

            // Units with a task are shown at 25% opacity, idle ones at full.
            if(agent.task != null)
            {
                bAgent.image.color = new Color(1, 1, 1, 0.25f);
            }
            else
            {
                bAgent.image.color = new Color(1, 1, 1, 1);
            }
        }


        public void setTo(World world, UM army)
        {
            agent = army;
            
            bAgent.image.sprite = agent.getPortraitForeground();
            // An army may have no person, so that is checked before reading skill points.
            bLevelUp.gameObject.SetActive(agent.person != null && agent.person.skillPoints > 0 && agent.person.cachedOutOfTraits == false);
            bFight.gameObject.SetActive(agent.engagedBy != null && agent.turnLastEngaged == agent.map.turn);
            ui = world.ui;

            if (agent.task != null)
            {
                bAgent.image.color = new Color(1, 1, 1, 0.25f);
            }
            else
            {
                bAgent.image.color = new Color(1, 1, 1, 1);
            }
        }

        public void doSelectAgent()
        {
            if(agent.isDead)
            {
                return;
            }

            // Selection is global state, so the map pans to the unit's hex and the UI is refreshed
            // afterwards.
            GraphicalMap.selectedUnit = agent;
            GraphicalMap.panTo(agent.location.hex.x, agent.location.hex.y);
            ui.checkData();
        }

        public void doAgentBattle()
        {
            if (agent == null)
            {
                return;
            }

            if(agent.isDead)
            {
                return;
            }

            if (agent.engagedBy == null)
            {
                return;
            }

            // A battle popup opens only when both engager and engaged are UA. Otherwise the
            // engagement is just cleared.
            UA left = agent.engagedBy as UA;
            if (left != null)
            {
                UA right = agent as UA;
                if (right != null)
                {
                    BattleAgents ba = new BattleAgents(left, right);
                    this.ui.world.prefabStore.popBattle(ba);
                }
            }

            // Both links are cleared, so the Fight button condition fails on the next refresh.
            if (agent.engagedBy != null)
            {
                agent.engagedBy.engaging = null;
                agent.engagedBy = null;
            }

            this.ui.checkData();
        }

        public void doLevelUp()
        {
            if (agent.isDead)
            {
                return;
            }

            // Armies are not UA, so pressing level-up for one does nothing.
            UA ua = agent as UA;

            if (ua != null)
            {
                this.ui.world.prefabStore.popAgentLevelUp(ua);
            }
        }
    }
}
