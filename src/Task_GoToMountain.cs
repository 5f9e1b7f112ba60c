/*
 * Task for a lured crowd walking to a target location, where it is destroyed. The crowd moves one
 * step on even turns only, and it pauses whenever saveCrowd.claimedBy is standing with it. On each
 * step into a human settlement under or next to Pr_MammonsInfluence, part of that settlement's
 * population is moved into the crowd. On arrival God_Mammon, if it is the map's god, eats the
 * crowd's hp, and the crowd dies regardless. isBusy returns false.
 */
namespace Assets.Code
{
    public class Task_GoToMountain : Task
    {
        public Location target;
        public UM_LuredCrowd crowd;
        public Task_GoToMountain(UM_LuredCrowd us, Location loc)
        {
            target = loc;
            crowd = us;
        }
        public override string getShort()
        {
            return "Called to The Mountain";
        }
        public override string getLong()
        {
            return getShort();
        }
        public override void turnTick(Unit unit)
        {
            // While the claimant stands with the crowd, the tick returns before any movement or
            // arrival handling.
            if (crowd.saveCrowd.claimedBy != null && crowd.saveCrowd.claimedBy.location == crowd.location) return;
            if (unit.location == target)
            {
                if(unit.map.overmind.god is God_Mammon)
                 (unit.map.overmind.god as God_Mammon).eat(crowd.hp, 0);
                // The crowd dies on arrival even when the god is not God_Mammon, in which case
                // nothing is eaten.
                crowd.die(unit.map, "Devoured by Mammon",null);
               
                unit.task = null;
            }
            else
            {

                // Turn parity halves the speed: at most one step every other turn, whatever
                // getMaxMoves allows.
                if (unit.map.turn % 2 == 0)
                {
                    Location[] path = unit.location.map.getPathTo(unit.location, target, unit);
                    if (path == null || path.Length < 2)
                    {
                        unit.task = null;
                        return;
                    }
                    unit.location.map.adjacentMoveTo(unit, path[1]);
                    unit.movesTaken++;
                    //tithe
                    if (unit.location.settlement is SettlementHuman)
                    {
                        bool mammon = false;
                        // The influence can be on the current location or on any neighbour; the
                        // neighbour scan is skipped once a match is found.
                        foreach (Property p in unit.location.properties) { if (p is Pr_MammonsInfluence) { mammon = true; break; } }
                        foreach (Location l in unit.location.getNeighbours())
                        {
                            if (!mammon)
                            {
                                foreach (Property p in l.properties) { if (p is Pr_MammonsInfluence) { mammon = true; break; } }

                            }
                        }
                        // Settlements with population 5 or less are never tithed.
                        if (mammon && (unit.location.settlement as SettlementHuman).population > 5)
                        {
                            // With population 40, a random draw of 0.5 and a parameter of 0.2, ti
                            // is 4, so 4 moves into the crowd. The int cast truncates, and a zero
                            // result is skipped.
                            double ti = ((unit.location.settlement as SettlementHuman).population) * Eleven.random.NextDouble() * unit.map.param.power_callOfTheMountainPercentageSecondaryMax;
                            int tithe = (int)ti;
                            if (tithe > 0)
                            {
                                (unit.location.settlement as SettlementHuman).population -= tithe;
                                crowd.addPopulation(unit.location, tithe);
                                unit.map.addMessage("The crowd moving to the mountain has gained " + tithe + " thousand", 0.2, true, unit.location.hex);
                            }
                        }
                    }

                    if (unit.location == target)
                    {
                        unit.task = null;
                        return;
                    }

                }



                // Catches arrival on an odd turn, when no step was taken this tick.
                if (unit.location == target)
                {
                    unit.task = null;
                }

            }
        }
        /// <summary>
        /// Reports the crowd as not busy while it is on the move.
        /// </summary>
        public override bool isBusy()
        {
            return false;
        }
    }
}
