/*
 * Hunting task for an agent travelling with a UM_CavalryEscort. The timeout and movement match
 * Task_AttackUnit, but the escort must be alive and in the hunter's location at the start of each
 * tick or the task ends. After every successful move the escort is placed onto the hunter's new
 * location. Bodyguards are not checked and no attack reason is attached; on arrival the target is
 * fought or engaged, and the task ends either way.
 */
using System;

namespace Assets.Code
{
    public class Task_AttackUnitWithEscort : Task
    {
        public Unit target;
        public UM_CavalryEscort escort;
        public int turnsRemaining = 0;
        public Task_AttackUnitWithEscort(Unit self, Unit c, UM_CavalryEscort escort)
        {
            turnsRemaining = self.map.getStepDist(self.location, c.location)+5;
            target = c;
            this.escort = escort;
        }
        public override string getShort()
        {
            return "Hunting " + target.getName() + " ("+turnsRemaining.ToString()+" turns left) with escort";
        }
        public override string getLong()
        {
            return "This agent is off to attack [" + target.getName() + "] at " + target.location.getName(true) +", they have "+ turnsRemaining.ToString() + " turns left until they lose the trail. They are escorted by a cavalry detachment, making them near unbeatable in combat";
        }
        public override void turnTick(Unit unit)
        {
            if (target.isDead) { unit.task = null; return; }
            if (target.location.units.Contains(target) == false) { unit.task = null; return;}
            // Stops a unit from hunting itself.
            if(target == unit) { unit.task = null; return; }

            turnsRemaining--;

            if (turnsRemaining <= 0)
            {
                unit.task = null; return;
            }

            // This is checked before moving, so the escort must have kept up on the previous tick
            // for the hunt to go on.
            if(escort.isDead || escort.location != unit.location) { unit.task = null; return; }
            
            if (unit.location != target.location)
            {
                bool k = unit.map.moveTowards(unit, target.location);
                if (k == false)
                {
                    World.log("Move unsuccessful. Cancelling go to challenge");
                    unit.task = null; return;
                }
                // Moves the escort onto the hunter's new location so that the next tick's escort
                // check passes.
                escort.map.adjacentMoveTo(escort, unit.location);
            }
            if (unit.location == target.location)
            {
                    //attack target directly, unless already engaged
                    if ((target.engagedBy == null || target.turnLastEngaged != unit.map.turn) && unit is UA && target is UA)
                    {
                        // Both units must be UA. A commandable target on a manual map is only
                        // marked as engaged; otherwise BattleAgents resolves the fight at once.
                        if ((target as UA).isCommandable() == true)
                        {
                            if (unit.map.automatic)
                            {
                                BattleAgents ab = new BattleAgents(unit as UA, target as UA);
                                ab.automatic();
                            }
                            else
                            {
                                unit.engaging = target;
                                target.engagedBy = unit;
                                unit.turnLastEngaged = unit.map.turn;
                                target.turnLastEngaged = unit.map.turn;
                            }
                        }
                        else
                        {
                            BattleAgents ab = new BattleAgents(unit as UA, target as UA);
                            ab.automatic();
                        }
                    }
                    // Arrival always ends the task, including when no fight could start.
                    unit.task = null; return;
                
            }

        }


    }
}
