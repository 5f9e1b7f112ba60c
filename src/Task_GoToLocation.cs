/*
 * Travel task that spends all of a unit's remaining moves walking toward a location, planning the
 * path again before each step. It ends on arrival, when no path exists, or at once if the unit
 * already stands there. Commandable units fire movement events and hints, and they get an arrival
 * message when the trip took more than one step. isBusy returns false, so a unit travelling this
 * way is not reported as busy.
 */
namespace Assets.Code
{
    public class Task_GoToLocation : Task
    {
        public Location target;
        public int steps = 0;
        public Task_GoToLocation(Location loc)
        {
            target = loc;
        }
        public override string getShort()
        {
            return "Travelling to " + target.getName(true);
        }
        public override string getLong()
        {
            return getShort();
        }
        public override void turnTick(Unit unit)
        {
            if (unit.location == target)
            {
                // A unit that starts on the target still gets the arrival message before the task
                // clears.
                if (unit.isCommandable()) unit.map.addUnifiedMessage(unit, null, "Unit Arrives", unit.getName() + " has reached " + unit.location.getName(true), UnifiedMessage.messageType.UNIT_ARRIVES, false);
                unit.task = null;
            }
            else
            {
                //encourage movement through same-soced areas.

                while (unit.movesTaken < unit.getMaxMoves())
                {
                    // The first attempt passes !isAtWar() as an extra getPathTo flag; if that
                    // finds no path, planning falls back to the plain call.
                    Location[] path = unit.location.map.getPathTo(unit.location, target, unit, !unit.society.isAtWar());
                    if (path == null) path = unit.location.map.getPathTo(unit.location, target, unit);
                    if (path == null || path.Length < 2)
                    {
                        unit.task = null;
                        return;
                    }
                    unit.location.map.adjacentMoveTo(unit,path[1]);
                    unit.movesTaken++;
                    // steps counts every step across all ticks, not just this turn, and decides
                    // whether arrival is announced.
                    steps ++;
                    if (unit.isCommandable())
                    {
                        // The movement event and the hints for Pr_DeepOneCult and Pr_ArcaneSecret
                        // properties fire only for commandable units, at each location stepped
                        // onto.
                        EventManager.onEnthralledUnitMove(unit.location.map, unit);
                        foreach (Property p in unit.location.properties)
                        {
                            if (p is Pr_DeepOneCult) { unit.map.hintSystem.popHint(HintSystem.hintType.DEEP_ONES); }
                            if(p is Pr_ArcaneSecret) unit.map.hintSystem.popHint(HintSystem.hintType.MAGIC);
                        }

                    }
                    if (unit.location == target)
                    {
                        // A trip of exactly one step arrives silently, because steps must exceed
                        // 1.
                        if (steps > 1 && unit.isCommandable()) unit.map.addUnifiedMessage(unit, null, "Unit Arrives", unit.getName() + " has reached " + unit.location.getName(true), UnifiedMessage.messageType.UNIT_ARRIVES, false);
                        unit.task = null;
                        return;
                    }
                }
                // Covers a tick where the loop did not run because all moves were already spent.
                if (unit.location == target)
                {
                    if (steps > 1 && unit.isCommandable()) unit.map.addUnifiedMessage(unit, null, "Unit Arrives", unit.getName() + " has reached " + unit.location.getName(true), UnifiedMessage.messageType.UNIT_ARRIVES, false);
                    unit.task = null;
                }
            }
        }
        public override bool isBusy()
        {
            return false;
        }
    }
}
