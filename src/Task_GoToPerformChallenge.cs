using System;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    //Task - Used To make units go to perform challenges away from their current location
    public class Task_GoToPerformChallenge : Task
    {
        public Challenge challenge; //The Challlenge Being performed


        //Constructor
        public Task_GoToPerformChallenge(Challenge c)
        {
            challenge = c; //Setup Challenge
        }

        //Short and Long Descriptions

        public override string getShort()
        {
            return "Going to perform Challenge " + challenge.getName();
        }

        public override string getLong()
        {
            //Setup Long text
            return "This agent is off to perform challenge [" + challenge.getName() + "] at " + challenge.location.getName(true);
        }

        //Is CURRENTLY Busy?                
        public override bool isBusy()
        {
            return false;
        }

        //Turn Tick
        public override void turnTick(Unit unit)
        {
            //Check challenge exists
            if (!(challenge is Ritual) && !challenge.location.GetChallenges().Contains(challenge))
            {
                // Rituals are exempt from this presence check and from the arrival test below. Any
                // other challenge gone from its location's list cancels the trip.
                World.log("challenge (" + challenge.getName() + ") is gone. Cancelling");
                unit.task = null;
                return;
            }
            
            

            // In automatic mode, every overmind agent not already on an attack task is retargeted
            // at this unit, on every turn it travels toward either end-game challenge.
            if (unit.map.automatic)
            {
                if(challenge is Ch_FulfillTheProphecy || challenge is Ch_ReforgeTheSeals)
                {
                    //Unit at the prophecy watches out for actions to prevent him fulfilling the prophecy, or prevents releasing the dread
                    foreach(Unit unit2 in unit.map.overmind.agents)
                    {
                        UA ua = unit2 as UA;
                        if(ua != null)
                        {
                            if(!(ua.task is Task_AttackUnit))
                            {
                                ua.task = new Task_AttackUnit(ua, unit);
                            }
                        }
                    }
                }
            }

            //Check if we are in the challenge's location
            //If we are, start doing it
            if (challenge is Ritual || unit.location == challenge.location)
            {
                // Rituals start at once wherever the unit stands. claimedBy marks the challenge as
                // taken, and progress begins on the new task's next tick.
                unit.task = new Task_PerformChallenge(challenge);
                challenge.claimedBy = unit;

            }
            else //If not, keep moving
            {

                // Spends the remaining moves this turn. A failed step cancels the task, and
                // arriving mid-turn starts the challenge and forfeits any leftover moves.
                while (unit.movesTaken < unit.getMaxMoves())
                {
                    bool success = unit.map.moveTowards(unit, challenge.location);
                    unit.movesTaken++;

                    if (!success)
                    {
                        //If we couldn't move, cancel this
                        World.log("Move unsuccessful. Cancelling go to challenge");
                        unit.task = null;

                        return;
                    }

                    if  (unit.location == challenge.location)
                    {
                        //Start doing the challenge
                        unit.task = new Task_PerformChallenge(challenge);
                        challenge.claimedBy = unit;

                        return;
                    }

                }
            }
        }
    }
}
