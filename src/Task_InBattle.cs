using System;
using System.Linq;

namespace Assets.Code
{
    //Task - In Battle [NO EDITING]
    public class Task_InBattle : Task
    {
        /// <summary>
        /// The unit keeps this task until the battle is done or it is no longer listed among the
        /// attackers or defenders. Ticking never changes the battle itself.
        /// </summary>
        public BattleArmy battle; //Battle it is taking place in

        //Constructor
        public Task_InBattle(BattleArmy b)
        {
            battle = b; //set up battle
        }

        //Big and Small Description
        public override string getShort()
        {
            //Display No. Of Attakcers and Defenders in Battle
            return "In Battle (" + battle.attackers.Count + " vs " + battle.defenders.Count + ")"; 
        }

        public override string getLong()
        {
            //Generic Long Text
            return "This army is in a battle";
        }


        //Turn Tick
        public override void turnTick(Unit unit)
        {           
            //If battle has ended, just kill this task
            if (battle.done)
            {
                unit.task = null;
                return;
            }

            //Attackers or defenders should ALWAYS be UMs, but just checking it cant be a UA here for some reason & canceling the task 
            if (unit is UM)
            {
                //Double Check this unit is part of the battle
                UM um = (UM)unit;
                if (!battle.attackers.Contains(um) && !battle.defenders.Contains(um))
                {
                    unit.task = null; //End Task
                    return;
                }
            }
            else
            {
                // A non-UM drops the task on its first tick.
                unit.task = null;                
            }
        }


    }
}
