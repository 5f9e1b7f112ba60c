/*
 * Task for an army that chases another army and starts or joins a battle once both share a
 * location. Each tick first checks that the target is alive and still listed among its location's
 * units, then spends one turn of the budget. If the two armies already share a location the battle
 * is entered at once. Otherwise the army steps toward the target through map.moveTowards and
 * retries the battle logic right after the move. Every exit that does not lead to a battle clears
 * unit.task.
 */
using System;

namespace Assets.Code
{
    public class Task_AttackArmy : Task
    {
        public UM other;
        public int turnsLeft = 0;
        public Task_AttackArmy(UM c, UM self)
        {
            other = c;
            // The budget is step distance plus five turns of slack. For example, 3 steps gives 8.
            // Because the check is turnsLeft < 0 after the decrement, the eighth tick still acts
            // (it reaches 0) and the ninth cancels (it reaches -1).
            turnsLeft = self.map.getStepDist(c.location, self.location)+5;
        }
        public override string getShort()
        {
            return "Going to Attack " + other.getName()+" ("+turnsLeft.ToString()+")";
        }
        public override string getLong()
        {
            return "This army is off to attack [" + other.getName() + "] at " + other.location.getName(true) + "(" + turnsLeft.ToString() + " turns left)";
        }
        public override void turnTick(Unit unit)
        {
            if (other.isDead) { unit.task = null; return; }
            // A target that has dropped out of its location's unit list counts as gone even if
            // isDead is still false.
            if (other.location.units.Contains(other) == false) { unit.task = null; return;}
            turnsLeft--;
            if (turnsLeft < 0) { unit.task = null; return; }

            if (unit.location == other.location)
            {
                if (unit is UM)
                {
                    //join or create battle
                    if (other.task is Task_InBattle)
                    {
                        Task_InBattle ib = other.task as Task_InBattle;

                        // An attacker already on either side only resumes Task_InBattle, so it is
                        // never added to the battle twice.
                        if (ib.battle.defenders.Contains(unit as UM) || ib.battle.attackers.Contains(unit as UM))
                        {
                            unit.task = new Task_InBattle(ib.battle);
                            return;
                        }
                        else if (ib.battle.attackers.Contains(other))
                        {
                            // The attacker joins the side opposite the target in the target's
                            // existing battle.
                            ib.battle.defenders.Add(unit as UM);
                            unit.task = new Task_InBattle(ib.battle);
                            return;
                        }
                        else if (ib.battle.defenders.Contains(other))
                        {
                            ib.battle.attackers.Add(unit as UM);
                            unit.task = new Task_InBattle(ib.battle);
                            return;
                        }
                    }
                    else
                    {
                            // The target is not fighting yet, so one new BattleArmy is built and
                            // both units get a Task_InBattle over it, which pulls the target into
                            // the fight.
                            BattleArmy ab = new BattleArmy(unit as UM, other as UM);
                        (unit as UM).task = new Task_InBattle(ab);
                        other.task = new Task_InBattle(ab);
                        return;
                    }
                }
                // Reached by a non-UM unit, or when the target's battle lists the target on
                // neither side; the attack then simply ends.
                unit.task = null;
            }
            else
            {
                // A false result from moveTowards means no progress this tick, and the task is
                // dropped instead of waiting.
                bool v = unit.map.moveTowards(unit, other.location);
                if (v == false) { World.log("Move unsuccessful"); unit.task = null; return; }
                // Same join-or-create logic as the co-located branch, so arriving starts the
                // battle on the same tick instead of the next one.
                if (unit.location == other.location)
                {
                    if (unit is UM)
                    {

                        //join or create battle
                        if (other.task is Task_InBattle)
                        {
                            Task_InBattle ib = other.task as Task_InBattle;

                            if (ib.battle.defenders.Contains(unit as UM) || ib.battle.attackers.Contains(unit as UM))
                            {
                                unit.task = new Task_InBattle(ib.battle);
                                return;
                            }
                            else if (ib.battle.attackers.Contains(other))
                            {
                                ib.battle.defenders.Add(unit as UM);
                                unit.task = new Task_InBattle(ib.battle);
                                return;
                            }
                            else if (ib.battle.defenders.Contains(other))
                            {
                                ib.battle.attackers.Add(unit as UM);
                                unit.task = new Task_InBattle(ib.battle);
                                return;
                            }
                        }
                        else
                        {
                                BattleArmy ab = new BattleArmy(unit as UM, other as UM);
                            (unit as UM).task = new Task_InBattle(ab);
                            other.task = new Task_InBattle(ab);
                            return;
                        }
                    }
                    unit.task = null;
                }
            }

        }


    }
}
