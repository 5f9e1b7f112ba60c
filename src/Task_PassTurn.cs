/*
 * Holds a unit for a single turn. The first turnTick call clears the task, so the pass ends once
 * that turn's tick runs.
 */
using UnityEngine;

namespace Assets.Code
{
    //Task - Pass this turn   
    public class Task_PassTurn : Task
    {
        public Task_PassTurn()
        {

        }


        //Short & Long descriptions
        public override string getShort()
        {
            return "Passing Turn";
        }

        public override string getLong()
        {
            return "This agent is passing this turn. You can override this by issuing an order";
        }


        //Turn Tick
        public override void turnTick(Unit unit)
        {
            // Clearing the task here is the only way this task ends.
            unit.task = null;
        }
    }
}
