/*
 * Task for an agent that walks to another unit and stays with it. Task_AttackUnit looks for units
 * holding this task and fights them before their charge. The guard locks onto the first challenge
 * the target is seen performing. It stops when the target drops or changes that challenge, when
 * the target is itself bodyguarding, when the target dies or vanishes, or when the turn budget
 * runs out.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Task_Bodyguard : Task
    {
        public Unit target;
        public Challenge targetChallenge;
        public int turnsRemaining = 0;
        public List<ReasonMsg> reasonsMessages = new List<ReasonMsg>();
        public Task_Bodyguard(Unit self, Unit c)
        {
            turnsRemaining = self.map.getStepDist(self.location, c.location)+5;
            target = c;
        }
        public override string getShort()
        {
            return "Guarding " + target.getName();
        }
        public override string getLong()
        {
            return "This agent intends to move to protect " + target.getName() + " against attacks";
        }
        public override void turnTick(Unit unit)
        {
            if (target.isDead) { unit.task = null; return; }
            if (target.location.units.Contains(target) == false) { unit.task = null; return;}
            // A target that is guarding someone else ends the task, so guards never form chains.
            if (target.task is Task_Bodyguard) { unit.task = null; return; }
            if(targetChallenge == null && target.task is Task_PerformChallenge)
            {
                targetChallenge = (target.task as Task_PerformChallenge).challenge;
            }
            // A target whose task changes to something other than Task_PerformChallenge, but not
            // null, keeps the guard on duty.
            if(targetChallenge != null && ((target.task is Task_PerformChallenge && (target.task as Task_PerformChallenge).challenge != targetChallenge) || target.task == null))
            {
                unit.task = null; return;
            }
            turnsRemaining--;
            // Expiry adds one to challengesSinceRest for a UA guard. The budget is distance plus
            // five even once the guard has arrived.
            if (turnsRemaining <= 0)
            {
                if (unit is UA)
                {
                    (unit as UA).challengesSinceRest++;
                }
                unit.task = null; return;
            }
            if(unit.location != target.location)
            {
                bool k = unit.map.moveTowards(unit, target.location);
                if (k == false)
                {
                    World.log("Move unsuccessful. Cancelling go to challenge");
                    unit.task = null; return;
                }
            }

        }


    }
}
