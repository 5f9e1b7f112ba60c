/*
 * Runs a challenge at the unit's location turn by turn, adding progress until it reaches the
 * challenge's difficulty-adjusted complexity, then completing it. Each turnTick first drops the
 * task if the challenge is no longer valid, or no longer valid for this agent, and pops any
 * matching hints. It calls onBegin while progress is still zero, then adds progress. UA and UM
 * units take separate paths. The UA path adds staged warnings, danger, menace and profile, XP,
 * trait callbacks and mid-challenge events; the UM path only adds menace. Completion and
 * cancellation both end by setting unit.task to null, and completion also releases
 * challenge.claimedBy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    //Task - used to make Units perform challenges
    public class Task_PerformChallenge : Task
    {
        public Challenge challenge; //Challenge being Performed
        /// <summary>
        /// Compared against getComplexityAfterDifficulty to decide completion. While it is still
        /// exactly 0, turnTick treats the tick as the first one and calls onBegin.
        /// </summary>
        public double progress = 0; //Progress toward completing the challenge

        /// <summary>
        /// Increased only on ticks that don't complete the challenge. The mid-challenge event check
        /// uses it and fires on every tenth such tick.
        /// </summary>
        public int turnsTaken = 0; //Turns taken to perform challenge

        /// <summary>
        /// Moves from 0 to 1 to 2 to 3 for the prophecy and seals warnings, at most one step per
        /// tick. At 0 the intro message is shown, at 1 the 25% message, at 2 the 75% message. At 3
        /// no more messages are shown.
        /// </summary>
        public int alert = 0; //Number of warning messages already shown

        //Constructor
        public Task_PerformChallenge(Challenge c)
        {
            challenge = c; //Setup Challenge
        }


        //Short and Long Descriptions
        public override string getShort()
        {
            return "Challenge " + challenge.getName();
        }

        public override string getLong()
        {
            // For a UA, indefinite challenges never reach the completion branch, so the long text
            // leaves out a progress figure that would never lead anywhere.
            if(challenge.isIndefinite())
            {
                return "This agent is performing challenge [" + challenge.getName() + "] at " + challenge.location.getName(true);
            }
            else

            return "This agent is performing challenge [" + challenge.getName() + "] at " + challenge.location.getName(true) + " Progress: " + progress;
        }

        //TURN TICK
        public override void turnTick(Unit unit)
        {
            //first, check if this challnegne is still valid
            if (!challenge.valid())
            {
                // Only commandable units get the on-screen cancellation message; the log line
                // below is written for every unit.
                if(unit.isCommandable())
                {
                    unit.map.addUnifiedMessage(unit, null, "Task Cancelled", unit.getName() + " cancelled challenge " + challenge.getName() + ": No Longer Valid", UnifiedMessage.messageType.TASK_CANCELLED, false);
                }
                World.log("Challenge gone while performing. (" + challenge.getName() + ") cancelling");
                unit.task = null;
                return;
            }

            //Check challenge validity for this unit only
            if(unit is UA agent)            
            {
                // The general valid() check above can pass while this particular agent no longer
                // qualifies, so a UA is checked again with validFor.
                if(!challenge.validFor(agent))
                {
                    if (unit.isCommandable())
                    {
                        unit.map.addUnifiedMessage(unit, null, "Task Cancelled", unit.getName() + " cancelled challenge " + challenge.getName() + ": No Longer Valid for " + unit.getName(), UnifiedMessage.messageType.TASK_CANCELLED, false);
                    }
                    World.log("Challenge gone while performing. (" + challenge.getName() + ") cancelling");
                    unit.task = null;
                    return;
                }
            }

            //Popup Hints where applicable
            if(challenge is Ch_Infiltrate)
            {
                // Security above 5 at the current settlement requests the high-security hint. The
                // request is made on every tick the condition holds.
                if(unit.location.settlement != null && unit.location.settlement.getSecurity(null) > 5)
                {
                    unit.map.hintSystem.popHint(HintSystem.hintType.HIGH_SEC);
                }
            }
            else if(challenge is Ch_ReleasedFromDeath)
            {
                // A DEATH property level below 50 at the location requests the low-magic hint.
                if(unit.location.getStandardPropertyLevel(Property.standardProperties.DEATH) < 50)
                {
                    unit.map.hintSystem.popHint(HintSystem.hintType.LOW_MAGIC);
                }
            }

            //If first turn
            if (progress == 0)
            {
                //Start Challlenge
                challenge.onBegin(unit);

                // Channelled challenges charge their completion menace and profile to a UA on the
                // first tick. The non-channelled grant at completion is skipped for them.
                if(challenge.isChannelled())
                {
                    UA ua = unit as UA;
                    if (ua != null)
                    {
                        ua.addMenace(challenge.getCompletionMenaceAfterDifficulty());
                        ua.addProfile(challenge.getCompletionProfile());
                    }
                }
            }


            //Confirm we are still at the challenge
            if (challenge is Ritual || unit.location.GetChallenges().Contains(challenge)) 
            {
  
                // UA units take this branch. Anything else falls to the UM branch below, and a
                // unit that is neither gets no progress but keeps the task.
                UA ua = unit as UA; //Heroes Only
                if (ua != null)
                {
                    // Progress is added before the completion check on the same tick. A challenge
                    // whose per-turn progress already meets its complexity therefore completes on
                    // its first tick.
                    progress += challenge.getProgressPerTurn(ua);
                    ua.turnsIdle = 0; //Reset Since This unit has been doing something constructive
                    
                    if (this.challenge is Ch_FulfillTheProphecy)
                    {
                        // The else-if ladder fires each warning once. With getComplexity of 40,
                        // the intro comes on the first tick, the 25% message on the first later
                        // tick with progress of at least 10, and the 75% one at 30 or more. The
                        // thresholds use getComplexity, not the difficulty-adjusted value used for
                        // completion.
                        if(alert == 0)
                        {
                            unit.map.addUnifiedMessage(unit, null, "Prophecy Fulfilling", unit.getName() + " is fulfilling the prophecy, and is performing their fated task of sealing you away, back into the sleep of death, to slumber for millennia more.\n\nThe Chosen One can fulfil the prophecy once world panic rises high enough, and you must defeat them in combat or disrupt them before they can finish this quest, or you will lose the game", UnifiedMessage.messageType.PROPHECY_FULFILLING, true);
                            alert++;
                        }
                        else if (alert == 1 && progress >= (challenge.getComplexity() * 0.25))
                        {
                            unit.map.addUnifiedMessage(unit, null, "Prophecy Fulfilling", unit.getName() + " 25% of the way to fulfilling the prophecy and causing your defeat.\n\nThe Chosen One can fulfil the prophecy once world panic rises high enough, and you must defeat them in combat or disrupt them before they can finish this quest, or you will lose the game", UnifiedMessage.messageType.PROPHECY_FULFILLING, true);
                            alert++;
                        }
                        else if(alert == 2 && progress >= (challenge.getComplexity() * 0.75))
                        {
                            unit.map.addUnifiedMessage(unit, null, "Prophecy Fulfilling", unit.getName() + " 75% of the way to fulfilling the prophecy and causing your defeat.\n\nThe Chosen One can fulfil the prophecy once world panic rises high enough, and you must defeat them in combat or disrupt them before they can finish this quest, or you will lose the game", UnifiedMessage.messageType.PROPHECY_FULFILLING, true);
                            alert++;

                        }
                    }
                    else if(this.challenge is Ch_ReforgeTheSeals)
                    {
                        // Same three-stage ladder as the prophecy warnings, sharing the alert
                        // counter and the same 25% and 75% thresholds.
                        if (alert == 0)
                        {
                            unit.map.addUnifiedMessage(unit, null, "Seals being reforged", unit.getName() + " is reforging the seals which once held you in the sleep of death, and will drive you back from this world if they complete this quest.\n\nAny hero with 100% awareness and low shadow can complete a lore challenge to drive you back from this world once world panic reaches high enough. You must disrupt or kill them before they complete this quest or you will lose the game", UnifiedMessage.messageType.SEALS_REFORGING, true);
                            alert++;
                        }
                        else if (alert == 1 && progress >= (challenge.getComplexity() * 0.25))
                        {
                            unit.map.addUnifiedMessage(unit, null, "Seals being reforged", unit.getName() + " is 25% done reforging the seals which will condemn you to millenia of slumber.\n\nAny hero with 100% awareness and low shadow can complete a lore challenge to drive you back from this world once world panic reaches high enough. You must disrupt or kill them before they complete this quest or you will lose the game", UnifiedMessage.messageType.SEALS_REFORGING, true);
                            alert++;
                        }
                        else if (alert == 2 && progress >= (challenge.getComplexity() * 0.75))
                        {
                            unit.map.addUnifiedMessage(unit, null, "Seals being reforged", unit.getName() + " is 75% done reforging the seals which will condemn you to millenia of slumber.\n\nAny hero with 100% awareness and low shadow can complete a lore challenge to drive you back from this world once world panic reaches high enough. You must disrupt or kill them before they complete this quest or you will lose the game", UnifiedMessage.messageType.SEALS_REFORGING, true);
                            alert++;

                        }
                    }


                    // In automatic mode, every UA among the overmind's agents that is not already
                    // running Task_AttackUnit is retargeted at this unit on every tick. The same
                    // sweep runs in Task_GoToPerformChallenge while the unit travels.
                    if (unit.map.automatic)
                    {
                        if (this.challenge is Ch_FulfillTheProphecy || this.challenge is Ch_ReforgeTheSeals)
                        {
                            //Unit at the prophecy watches out for actions to prevent him fulfilling the prophecy, or prevents releasing the dread
                            foreach (Unit unit2 in unit.map.overmind.agents)
                            {
                                UA ua2 = unit2 as UA;
                                if (ua2 != null)
                                {
                                    if (!(ua2.task is Task_AttackUnit))
                                    {
                                        ua2.task = new Task_AttackUnit(ua2, unit);
                                    }
                                }
                            }
                        }
                    }


                    // The challenge's own per-turn hook runs after progress is added and before
                    // the completion check.
                    challenge.turnTick(ua);
                    // Indefinite challenges never enter this branch, so a UA keeps performing them
                    // until one of the cancellation checks above ends the task.
                    if (!challenge.isIndefinite() &&  progress >= challenge.getComplexityAfterDifficulty()) //If progress exceeds compexity
                    {
                        //Check if were in danger
                        if(!ua.isCommandable() && challenge.getDanger() > 0 && !(ua is UAEN))
                        {
                            // Only non-commandable UA units that are not UAEN face danger, and
                            // only when getDanger is positive. If applyDangerDamage returns true,
                            // the task ends with no completion, rewards or messages, and the claim
                            // is released.
                            if(challenge.applyDangerDamage(ua))
                            {
                                //Unit dies to challenge
                                unit.task = null;
                                challenge.claimedBy = null;
                               
                                return;
                            }
                        }

                        //Complete Challenge
                        unit.task = null; //Stop Performning the challenge
                        // The counter resets on Ch_Rest; every other completion adds one. It
                        // therefore counts the challenges completed since the last rest.
                        if(challenge is Ch_Rest)
                        {
                            ua.challengesSinceRest = 0;
                        }
                        else
                        {
                            ua.challengesSinceRest += 1;
                        }


                        // complete() runs after unit.task has been cleared, and before the claim
                        // is released, menace is granted, XP is awarded and messages are shown.
                        challenge.complete(ua);
                        challenge.claimedBy = null;
                        

                        // Non-channelled challenges grant menace and profile here, because
                        // channelled ones did so on the first tick. Each property at the agent's
                        // location is offered the assignment through interceptMenaceAssignment.
                        // The first one that returns true stops the loop, and the default grant
                        // below is skipped.
                        if(!challenge.isChannelled())
                        {
                            bool hijack = false;
                            foreach(Property p in ua.location.properties)
                            {
                                if(p.interceptMenaceAssignment(ua,challenge,this))
                                {
                                    hijack = true;
                                    break;
                                }
                            }

                            if(!hijack)
                            {
                                ua.addMenace(challenge.getCompletionMenaceAfterDifficulty());
                                ua.addProfile(challenge.getCompletionProfile());
                            }

                            
                        }
                        
                        


                        //Gain XP
                        int XPChange = challenge.getXPGain(ua);
                        unit.person.receiveXP(XPChange);

                        //Display on Screen
                        bool pos = unit.isCommandable() || unit is UAE; //Display on screens for players or allies, or some events



                        // Message weight is 0.75 for commandable units or UAE, 0.20 for Ch_Rest by
                        // other units, and 0.5 otherwise. pos is passed along with it.
                        double weight = 0.5;
                        if(pos)
                        {
                            weight = 0.75;
                        }
                        else if(challenge is Ch_Rest)
                        {
                            weight = 0.20;
                        }

                        unit.map.addMessage(unit.getName() + " completes: " + challenge.getName(), weight, pos, unit.location.hex);
                        World.log(unit.getName() + " completes challenge: " + challenge.getName());


                        // The UA's own completion hook runs after the rewards and the message, and
                        // before the player popups and trait callbacks.
                        ua.completeChallenge(challenge);

                        //If this UA is controlled by the player - run hint popups for completed challeneg
                        if (ua.isCommandable())
                        {
                            //Display Completion Popup
                            if(challenge.hasStandardCompletionMessage()) challenge.popCompletionMessage(ua);

                            //Re-populate challenges to update remaining challenges at each location

                            foreach (Location l in unit.map.locations)
                            {
                                l.populateStandardChallenges();
                            }
                            
                           
                        }

                        //Setup Traits for Complete Challenges
                        foreach(Trait t in ua.person.traits)
                        {
                            // Each trait of the agent's person is notified last, after all other
                            // completion steps.
                            t.completeChallenge(challenge);                           
                        }                        
                    }
                    else //Dont complete challenge
                    {
                        // Only ticks that don't complete the challenge are counted, so the tenth
                        // such tick triggers the first mid-challenge event check.
                        turnsTaken++;

                        //Trigger Mid Challenge Events

                        if(!unit.map.automatic && !challenge.isChannelled())
                        {
                            // A mid-challenge event is tried only when all of these hold: the unit
                            // is commandable, the map is neither automatic nor a tutorial,
                            // opt_evMidCh is on, and the challenge is neither channelled nor a
                            // lay-low or rest challenge. It must also be an unfinished turn that
                            // is a multiple of 10, for example the 10th, 20th or 30th.
                            if (unit.isCommandable() && turnsTaken % 10 == 0 && unit.map.opt_evMidCh && !(challenge is Ch_LayLow || challenge is Ch_LayLowWilderness || challenge is Ch_Rest || challenge is Ch_Rest_InOrcCamp) && !unit.map.tutorial)
                            {
                                //Only should happen to player
                                triggerMidChallengeEvent(unit);
                                unit.map.hintSystem.popHint(HintSystem.hintType.MID_CHALLENGE_EVENTS);
                               
                            }

                        }
                    }
                }
                else //UM
                {

                    UM um = unit as UM;
                    if (um != null)
                    {
                        // A UM completes as soon as progress reaches the difficulty-adjusted
                        // complexity. There are no per-unit validity, warning, danger, profile, XP
                        // or trait steps on this path.
                        progress += challenge.getProgressPerTurn(um);
                        if(progress >= challenge.getComplexityAfterDifficulty())
                        {
                            //Complete
                            unit.task = null;
                            
                            challenge.complete(um);
                            challenge.claimedBy = null;

                            // A UM gains only menace on completion, and no location property can
                            // intercept it.
                            um.addMenace(challenge.getCompletionMenaceAfterDifficulty());

                            if (um.isCommandable())
                            {
                                //Display Completion Popup
                                if(challenge.hasStandardCompletionMessage()) challenge.popCompletionMessage(um);


                                //Re-populate challenges to update remaining challenges at each location

                                foreach (Location l in unit.map.locations)
                                {
                                    l.populateStandardChallenges();
                                }
                            }


                        }
                        else
                        {
                            turnsTaken++;
                        }
                    }
                    
                }

            } 
            else //Quit  the challenge - we WERE at the challenge, but we moved somehow
            {
                // Reached when the location no longer lists a non-Ritual challenge, for example
                // after the unit moved or the challenge was removed.
                if(unit.isCommandable())
                {
                    World.log("Task cancelled " + unit.getName());
                    unit.map.addUnifiedMessage(unit, null, "Task Cancelled", unit.getName() + " cancelled challenge " + challenge.getName() + ": Challenge no longer available", UnifiedMessage.messageType.TASK_CANCELLED, false);
                }
                World.log("Challenge gone while performing. (" + challenge.getName() + ") cancelling");
                unit.task = null;
            }
        }

        /// <summary>
        /// Chooses at most one MIDCHALLENGE event by weighted random draw among those whose
        /// condition holds in a context built around the unit, and pops it. A condition that throws
        /// triggers an error popup and leaves that event out of the draw.
        /// </summary>
        public void triggerMidChallengeEvent(Unit u)
        {
            EventContext ec = EventContext.withUnit(u.map, u);

            EventManager.ActiveEvent eventToTrigger = null;
            // roll first sums the probability of every valid event, then is scaled into a uniform
            // point in [0, total).
            double roll = 0;

            List<EventManager.ActiveEvent> validEvents = new List<EventManager.ActiveEvent>();
            
            foreach(EventManager.ActiveEvent a in EventManager.events.Values)
            {
                if(a.type == EventData.Type.MIDCHALLENGE)
                {
                    //Evaluate
                    try
                    {
                        bool cond = EventRuntime.evaluate(a.conditionalRoot, ec);
                        if (cond)
                        {
                            validEvents.Add(a);
                            roll += a.data.probability;
                        }
                    }
                    catch (Exception e)
                    {
                        // The error is shown rather than rethrown, so one broken condition does
                        // not stop the remaining events from being evaluated.
                        World.staticMap.world.prefabStore.popMsg("Error evaluating condition for event " + a.data.id + "\n" + e.Message);
                    }


                }
            }

            //Roll
            roll *= Eleven.random.NextDouble();
  
            // Subtracting each weight in list order finds the event the point lands in. With
            // weights 2, 1, 1 and a point of 2.5, the first leaves 0.5 and the second brings it to
            // -0.5, so the second event is chosen. With no valid events, eventToTrigger stays
            // null.
            foreach(EventManager.ActiveEvent a in validEvents)
            {
                roll -= a.data.probability;
                if(roll <= 0)
                {
                    eventToTrigger = a;
                    break;
                }
            }


            //Trigger
            if(eventToTrigger != null)
            {
                World.log("Starting mid challenge event " + eventToTrigger.data.id);
                // The event is popped with the same context its condition was evaluated in.
                u.map.world.prefabStore.popEvent(eventToTrigger.data, ec); 
            }




        }

    }
}
