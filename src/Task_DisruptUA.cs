/*
 * Task for an agent that travels to another agent and disrupts it. When the target is found
 * performing a finite challenge with enough progress, that progress is cut by ua_disruptLoss. The
 * disrupter then records the turn, sends a message built with
 * Task_AttackUnit.describeAttackReason, gains challengesSinceRest, and loses a quarter of its HP.
 * Every tick the task runs also adds disruptionExhaustion.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Task_DisruptUA : Task
    {
        public UA other;
        public int turnsLeft;
        public List<ReasonMsg> reasons = new List<ReasonMsg>();
        public Task_DisruptUA(UA us, UA them)
        {
            other = them;
            // The budget is distance plus ten, and the test below is < 0, so a 2-step trip gives
            // 12 and cancels on the thirteenth tick.
            turnsLeft = us.map.getStepDist(us.location, them.location) + 10;
        }
        public override string getShort()
        {
            return "Going to Disrupt " + other.getName() ;
        }
        public override string getLong()
        {
            return "This agent is off to disrupt " + other.getName() + ". Turns left "+ turnsLeft;
        }
        public override void turnTick(Unit unit)
        {
            if (other.isDead) { unit.task = null; return; }
            if (!(unit is UA)) { unit.task = null; return; }
            if (other.location.units.Contains(other) == false) { unit.task = null; return; }
            // Exhaustion builds on every tick that passes the checks above, including ticks that
            // later time out or fail to move.
            if(unit is UA)
            {
                (unit as UA).disruptionExhaustion++;
            }
            turnsLeft--;
            if (turnsLeft < 0) { unit.task = null; return; }

            if (unit.location == other.location)
            {
                
                    if (other.task is Task_PerformChallenge)
                    {
                        Task_PerformChallenge t = (Task_PerformChallenge)other.task;
                        int loss = unit.map.param.ua_disruptLoss;
                        // With loss 10, progress must be at least 5 (integer division). Progress 7
                        // then drops to -3 and is clamped to 0.
                        if (t.progress >= loss / 2 && t.challenge.isIndefinite() == false)
                        {
                            t.progress -= loss;
                            if (t.progress < 0) t.progress = 0;
                            if (unit is UA)
                            {
                                (unit as UA).person.disruptionTurnLast = (unit as UA).map.turn;
                                // The message is sent only after burnInComplete, but the HP cost
                                // and counters apply either way.
                                if ((unit as UA).map.burnInComplete) (unit as UA).map.addUnifiedMessage((unit as UA), other, "Disruption", (unit as UA).getName() + " has moved to disrupt " + other.getName() + "'s activities. They have waited until " + other.getName() + " is performing a challenge, and disrupted it, causing the loss of up to " + loss + " progress.\nThey themselves lost 25% of their current HP due to the exertion.\n\n"+Task_AttackUnit.describeAttackReason(reasons), UnifiedMessage.messageType.DISRUPTION,false);
                                (unit as UA).challengesSinceRest++;
                                // The unit loses 25% of its HP but never drops below 1: hp 10
                                // becomes 7, and hp 1 stays 1.
                                unit.hp = Math.Max(1,(int)(unit.hp * 0.75));
                            }
                            unit.task = null;
                            return;
                        }
                    }

            }
                // Also reached when the two agents share a location but there is no challenge to
                // disrupt yet; a false result from moveTowards ends the task.
                bool v = unit.map.moveTowards(unit, other.location);
                if (v == false) { World.log("Move unsuccessful"); unit.task = null; return; }
            
        }


    }
}
