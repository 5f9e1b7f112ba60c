/*
 * Task held by an agent commanding in a BattleArmy. It does nothing during a turn, and it ends
 * when the battle is done, when the unit is not a UA, or when the unit is listed in neither
 * attComs nor defComs.
 */
using System;

namespace Assets.Code
{
    public class Task_CommandingBattle : Task
    {
        public BattleArmy battle;
        public Task_CommandingBattle(BattleArmy b)
        {
            battle = b;
        }
        public override string getShort()
        {
            return "Commanding Battle ("+battle.attackers.Count+" vs "+battle.defenders.Count+")";
        }
        public override string getLong()
        {
            return "This army is in a battle";
        }
        public override void turnTick(Unit unit)
        {
            if(battle.done == true) { unit.task = null; return; }
            if(unit is UA)
            {
                if(battle.attComs.Contains(unit as UA) == false && battle.defComs.Contains(unit as UA) == false)
                {
                    unit.task = null;
                }
            }
            else
            {
                unit.task = null;
            }
        } 
    }
}
