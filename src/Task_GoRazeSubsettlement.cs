/*
 * Task for a unit that walks to a subsettlement's parent settlement and destroys that
 * subsettlement. At a hostile location a UM wears the defences down, then removes the
 * subsettlement, or ruins the whole settlement if it is the only one. At its own location the
 * subsettlement is removed or the settlement ruined at once. The task checks each tick that the
 * subsettlement still exists and is attached, and travel spends all moves along a freshly planned
 * path.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Task_GoRazeSubsettlement : Task
    {
        public Subsettlement target;
        public Task_GoRazeSubsettlement(Subsettlement loc)
        {
            target = loc;
        }
        public override string getShort()
        {
            return "Going to raze " + target.getName();
        }
        public override string getLong()
        {
            return getShort();
        }
        public override void turnTick(Unit unit)
        {
            //cancel if the subsettlement no longer exists
            if(target.settlement.location.settlement != target.settlement || target.settlement.subs.Contains(target) == false) { unit.task = null; return; }
            // The unit must stand on the parent settlement's location; the subsettlement has no
            // location of its own here.
            if (unit.location == target.settlement.location) 
            {
                //wear down the settlement's defences, then destroy the subsettlement
                if(target.settlement.location.soc != unit.society)
                {
                    if(unit is UM)
                    {
                        UM um = unit as UM;
                            if (um.location.settlement != null)
                            {
                            Property.addToProperty("Military Action", Property.standardProperties.DEVASTATION, 8, um.location);
                            // Same damage rule as razing a location: hp 23 removes 23 / 5 + 1 =
                            // 6... integer division gives 4 + 1 = 5 defence per tick.
                            um.location.settlement.defences -= (um.hp / 5) + 1;
                                if (um.location.settlement.defences <= 0)
                                {
                                    um.location.settlement.defences = 0;
                                // When the target is the only subsettlement left, the whole
                                // settlement falls into ruin rather than being left empty.
                                if (um.location.settlement.subs.Count == 1)
                                {
                                    um.location.soc = null;
                                    um.task = null;
                                    um.location.settlement.fallIntoRuin("Razed by " + um.getName(), null);
                                    return;
                                }
                                // With more than one subsettlement, only the target is removed and
                                // the settlement survives.
                                um.location.settlement.subs.Remove(target);
                                um.task = null;
                                return;
                            }
                        }
                    }
                            else
                            {
                                unit.task = null; return;
                            }
                    }
                    else
                {
                    //razing own settlement!
                    int settsWithDef = 0;
                    // Counts subsettlements that would not survive a ruin and can be infiltrated;
                    // the target itself is included if it qualifies.
                    foreach(Subsettlement sub in target.settlement.subs)
                    {
                        if (sub.survivesRuin()) { continue; }
                        if (sub.canBeInfiltrated()) { settsWithDef++; }
                    }
                    // For example, a count of 2 in a Set_City removes only the target, while a
                    // count of 1, or any settlement that is not a Set_City, ruins the whole
                    // settlement.
                    if (target.settlement is Set_City && settsWithDef > 1)
                    {
                        target.settlement.subs.Remove(target);
                        unit.task = null;
                        return;
                    }
                    unit.task = null;
                    unit.location.settlement.fallIntoRuin("Razed by " + unit.getName(), null);
                    return;
                }
                //always end with unit.task = null;
                unit.task = null;
            }
            else
            {
                // Moves only if none were taken yet this turn, then spends all remaining moves
                // with path[1] as each step.
                if (unit.movesTaken > 0) return;
                while(unit.movesTaken < unit.getMaxMoves())
                {
                    Location[] path = unit.location.map.getPathTo(unit.location, target.settlement.location, unit);
                    if (path == null || path.Length < 2)
                    {
                        unit.task = null;
                        return;
                    }
                    unit.location.map.adjacentMoveTo(unit, path[1]);
                    unit.movesTaken++;
                    if(unit.location == target.settlement.location)
                    {
                        return;
                    }
                }
            }
        }
    }
}
