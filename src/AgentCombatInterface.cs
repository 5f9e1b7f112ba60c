/*
 * Contract for an agent combat behaviour: a name, and an attack launched within a BattleAgents
 * fight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public interface AgentCombatInterface
    {
        string getName();
        void launchAttack(BattleAgents agents, UA me, UA them, int dealt, int defBefore);
    }
}
