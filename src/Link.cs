/*
 * Connection between two map locations, stored as indices into map.locations and looked up on each
 * access, with a flag for disabling it.
 */
using System;

namespace Assets.Code
{
    public class Link
    {
        public Map map;
        public int ai;
        public int bi;
        public bool disabled = false;

        public Link(Map map, Location la, Location lb)
        {
            this.map = map;
            ai = la.index;
            bi = lb.index;
        }

        public Location a
        {
            get { return map.locations[ai]; }
        }
        public Location b
        {
            get { return map.locations[bi]; }
        }

        /// <summary>
        /// Returns the far end from loc, matched by index; a location at neither end throws.
        /// </summary>
        public Location other(Location loc)
        {
            if (loc.index == ai) return map.locations[bi];
            if (loc.index == bi) return map.locations[ai];
            throw new Exception("Not either of this link's locations");
        }
    }
}
