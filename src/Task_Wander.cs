using System;
using System.Collections.Generic;

namespace Assets.Code
{
    //Task - Wander
    public class Task_Wander : Task
    {

        public LinkedList<int> visitBuffer = new LinkedList<int>(); //FIFO linkedlist Buffer. New checked locations get added to end
        public int bufferSize = 16; //How many locations to store instead


        public int wanderDur = 8; //for units without spies, wander around looking for spies instead

        public int wanderTimer = 0;

        public Task_Wander()
        {
        }

        //Short & Long Descriptions
        public override string getShort()
        {
            return "Wandering";
        }

        public override string getLong()
        {
            return "This unit is patrolling their nation and surrounding lands, looking for evidence. If they find any, they will begin to investigate it.";
        }

        //Turn Tick
        public override void turnTick(Unit unit)
        {
        }

        //Is CURRENTLY Busy?                
        public override bool isBusy()
        {
            // Not busy, so the unit stays open to new orders. Ticking changes nothing, so the unit
            // holds this task until something replaces it.
            return false; //Wander
        }
    }
}
