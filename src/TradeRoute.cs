/*
 * A trade route is an ordered list of locations, with a flag that spreads Mammon's influence along
 * it and a raiding cooldown. On each turnTick it first places the influence, then lowers the
 * cooldown toward zero.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class TradeRoute
    {
        public bool mammon = false;

        public List<Location> path = new List<Location>();

        /// <summary>
        /// This drops by one per turnTick and stops at zero.
        /// </summary>
        public int raidingCooldown = 0;

        public TradeRoute(List<Location> locs)
        {
            // The check runs after the assignment, so a null list throws at construction. An empty
            // list is accepted, but start and end would then throw an index error.
            path = locs;
            if (this.path == null)
                throw new Exception("Null trade route path assigned");
        }
        public Location start()
        {
            return path[0];
        }
        public Location end()
        {
            // For a route A→B→C, start returns A and end returns C.
            return path[path.Count - 1];
        }


        public void turnTick(Map map)
        {
            placeMammon();
            if (raidingCooldown > 0)
            {
                raidingCooldown--;
            }
        }

        public void placeMammon()
        {
            if (mammon)
            {
                foreach(var loc in path)
                {
                    // This method adds at most one Pr_MammonsInfluence to each location. A
                    // location that already has one, from any route, is skipped.
                    bool found = false;
                    foreach(var p in loc.properties)
                    {
                        if(p is Pr_MammonsInfluence)
                        {
                            found = true;
                            break;
                        }
                    }
                    if(!found)
                    {
                        var mam = new Pr_MammonsInfluence(loc, this);
                        loc.properties.Add(mam);
                    }
                }
            }
        }

    }
}
