/*
 * Open-ended task that keeps a unit moving toward another unit each tick and staying with it, with
 * no turn budget. It ends only when the target dies, leaves its location's unit list, or
 * moveTowards reports failure.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Task_Follow : Task
    {
        public Unit target;
        public List<ReasonMsg> reasonsMessages = new List<ReasonMsg>();
        public Task_Follow(Unit self, Unit c)
        {
            target = c;
        }
        public override string getShort()
        {
            return "Following " + target.getName();
        }
        public override string getLong()
        {
            return "This unit is following " + target.getName();
        }
        public override void turnTick(Unit unit)
        {
            if (target.isDead) { unit.task = null; return; }
            if (!target.location.units.Contains(target)) { unit.task = null; return; }
            // When already together nothing happens, so the follower waits in place until the
            // target moves.
            if (unit.location != target.location)
            {
                bool k = unit.map.moveTowards(unit, target.location);
                if (!k)
                {
                    World.log("Move unsuccessful. Cancelling go to challenge");
                    unit.task = null; return;
                }
            }
        }
    }
}
