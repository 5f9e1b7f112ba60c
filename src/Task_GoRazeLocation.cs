/*
 * Task for a unit that walks to a location and destroys its settlement. At an enemy or unowned
 * location a UM wears the defences down by hp / 5 + 1 per tick, adding devastation, and ruins the
 * settlement at zero. At its own society's location the ruin happens at once. Travel re-plans the
 * path with getPathTo before every step.
 */
using System;

namespace Assets.Code
{
    public class Task_GoRazeLocation : Task
    {
        public Location target;
        public Task_GoRazeLocation(Location loc)
        {
            target = loc;
        }
        public override string getShort()
        {
            return "Going to raze "+target.getName(true);
        }
        public override string getLong()
        {
            return getShort();
        }
        public override void turnTick(Unit unit)
        {
            if(unit.location == target)
            {
                //wear down the settlement's defences, ruin it once they are gone
                if(target.soc != unit.society)
                {
                    if(unit is UM)
                    {
                        UM um = unit as UM;
                            if (um.location.settlement != null)
                            {
                                // Razing adds devastation 8 per tick, against 3 for
                                // Task_CaptureLocation.
                                Property.addToProperty("Military Action", Property.standardProperties.DEVASTATION, 8, um.location);
                                um.location.settlement.defences -= (um.hp / 5) + 1;
                                if (um.location.settlement.defences <= 0)
                                {
                                    um.location.settlement.defences = 0;
                                // The task is cleared before fallIntoRuin and the ownership is
                                // reset after it.
                                um.task = null;
                                um.location.settlement.fallIntoRuin("Destroyed by " + unit.getName(), unit);
                                um.location.soc = null;
                            }
                        }
                    }
                            else
                            {
                                // A unit that is not a UM cannot raze someone else's settlement,
                                // so the task ends.
                                unit.task = null; return;
                            }
                    }
                    else
                {
                    //razing own settlement!
                    unit.location.soc = null;
                    // Razing one's own location skips the siege and ruins the settlement on
                    // arrival.
                    unit.task = null;
                    unit.location.settlement.fallIntoRuin("Destroyed by " + unit.getName(),unit);
                    return;
                }
                //always end with unit.task = null;
                unit.task = null;
            }
            else
            {
                // Movement starts only if the unit has made no moves yet this turn. It then spends
                // every move, taking path[1] as the next step from the current location at
                // path[0].
                if (unit.movesTaken > 0) return;
                while(unit.movesTaken < unit.getMaxMoves())
                {
                    Location[] path = unit.location.map.getPathTo(unit.location, target, unit);
                    // A missing path, or one with fewer than two entries, ends the task.
                    if (path == null || path.Length < 2)
                    {
                        unit.task = null;
                        return;
                    }
                    unit.location.map.adjacentMoveTo(unit, path[1]);
                    unit.movesTaken++;
                    if(unit.location == target)
                    {
                        return;
                    }
                }
            }
        }
    }
}
