using UnityEngine;

namespace Assets.Code
{
    //Task - Goes To a social group (if possible)
    public class Task_GoToSocialGroup : Task
    {        
        public SocialGroup target;

        //Constructor
        public Task_GoToSocialGroup(SocialGroup sg)
        {
            target = sg;            
        }
               
        //Short
        public override string getShort()
        {
            //Its nice and short, not much to say here
            return "Travelling to " + target.getName();
        }

        //Lonng
        public override string getLong()
        {
            return getShort();
        }

        //Turn Tick
        public override void turnTick(Unit unit)
        {            
            // Arrival is checked before isGone, so a unit already inside the target ends cleanly
            // even if the group is gone.
            if (unit.location.soc == target)
            {
                unit.task = null;
                return;
            }

            if(target.isGone())
            {
                unit.task = null;
                return;

            }

            // The path is recomputed every step and index 1 is the next hop. A path shorter than
            // two entries leaves nowhere to move, so the task ends.
            while (unit.movesTaken < unit.getMaxMoves())
            {
                //Find the path to the society
                Location[] locs = unit.location.map.getPathTo(unit.location, target, unit, true);

                //If the path is too short, or doesnt find a path antall
                if (locs == null)
                {
                    unit.task = null;
                    return;
                }

                //In case the pathing function misses this
                if( locs.Length < 2)
                {
                    unit.task = null;
                    return;
                }


                unit.location.map.adjacentMoveTo(unit, locs[1]); //Move to next in path
                unit.movesTaken++;

                // Ends as soon as any location of the target is entered, leaving remaining moves
                // unused.
                if (unit.location.soc == target)
                {
                    unit.task = null;
                    return;
                }

            }
        }

        //Is CURRENTLY Busy?                
        public override bool isBusy()
        {
            return false;
        }


    }
}
