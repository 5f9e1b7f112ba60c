/*
 * Keeps a roster of living commandable units in step with the map. Each checkData call gathers
 * those units, compares the list with the one from the previous call, and then either refreshes
 * the existing elements in place or destroys and rebuilds every element under subsetArea.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UILeftAgentRoster : MonoBehaviour
    {
        public UIMaster master;
        public World world;
        public RectTransform subsetArea;

        /// <summary>
        /// Units from the last rebuild, in map order. The element at the same index in
        /// rosterElements shows the same unit.
        /// </summary>
        public List<Unit> prevAgents = new List<Unit>();
        public List<UIE_AgentRoster> rosterElements = new List<UIE_AgentRoster>();

        public void checkData()
        {
            List<Unit> currAgents = new List<Unit>();
            foreach (Unit unit in master.world.map.units)
            {
                if (unit.isDead) { continue; }
                if (unit.isCommandable()) { currAgents.Add(unit); continue; }
            }
            
            // Units are compared by position, so the same units in a new order count as a change
            // and force a full rebuild.
            bool allEqual = true;
            if (prevAgents.Count != currAgents.Count)
            {
                allEqual = false;
            }
            else
            {
                for (int i = 0; i < currAgents.Count; i++)
                {
                    if (currAgents[i] != prevAgents[i]) { allEqual = false; }
                }
            }

            if (allEqual)
            {
                // The membership is unchanged, so each element is refreshed from the unit it
                // already holds.
                foreach (UIE_AgentRoster agent in rosterElements)
                {
                    if (agent.agent is UA ua)
                    {
                        agent.setTo(world, ua);
                    }
                    else if (agent.agent is UM um)
                    {
                        agent.setTo(world, um);
                    }
                }
                return;
            }

            //construct anew
            prevAgents = currAgents;
            rosterElements.Clear();
            foreach (Transform sub in subsetArea)
            {
                // Unity defers Destroy to the end of the frame, so the old children briefly
                // coexist with the new ones.
                Destroy(sub.gameObject);
            }
            foreach (Unit agent in currAgents)
            {
                GameObject newRosterObj = GameObject.Instantiate(master.world.prefabStore.uieAgentRoster, subsetArea);
                UIE_AgentRoster uieAgentRoster = newRosterObj.GetComponent<UIE_AgentRoster>();
                rosterElements.Add(uieAgentRoster);

                // A unit that is neither UA nor UM still gets an element, but setTo is never
                // called for it.
                if (agent is UA ua)
                {
                    uieAgentRoster.setTo(world, ua);
                }
                else if (agent is UM um)
                {
                    uieAgentRoster.setTo(world, um);
                }
            }
        }
    }

}
