/*
 * Offers a Mammon power that extends Pr_MammonsInfluence along a whole trade route at once.
 * validTarget accepts an uninfluenced location at one end of a trade route whose other end is
 * influenced and whose path is no longer than the god's remaining tilesOfExpansion. cast then
 * picks the shortest such route, marks it as Mammon's and has it place influence. It charges
 * profile and expansion by the route's length. With any god other than God_Mammon no location is
 * valid and cast changes nothing.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_MammonTradeGrow : Power
    {
        public P_MammonTradeGrow(Map map) : base(map)
        { }


        public override string getName()
        {
            return "Grow Influence";
        }

        public override string getDesc()
        {
            // tilesOfExpansion is truncated to int for display. With another god, generic text
            // without the budget is returned.
            God_Mammon mam = this.map.overmind.god as God_Mammon;
            if (mam != null)
            {
                return "Expands your influence along a trade route, you must feast to expand, maximum trade route expansion length currently: "+((int)mam.wealth.tilesOfExpansion)+". Increases the profile of The Mountain by "+this.map.param.god_mammonProfilePerStep+" per step, raising risk of heroes raiding it (profile reduces over time).";
            }
            return "Adds a location and its neighbours to your network, allowing your powers to be employed there. Increases the profile of The Mountain by " + 
                this.map.param.god_mammonProfilePerStep + " per step, raising risk of heroes raiding it(profile reduces over time).";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.mammonsInfluence;
        }

        public override bool validTarget(Unit unit)
        {
            return false;
        }

        public override bool validTarget(Location loc)
        {
            // If the god is not God_Mammon, every location falls through to false.
            God_Mammon mam = this.map.overmind.god as God_Mammon;
            if (mam != null)
            {
                //must be no mammons influence here
                foreach (Property p in loc.properties)
                {
                    // An already influenced location is rejected before any route is searched.
                    if (p is Pr_MammonsInfluence)
                        return false;
                }
                //we need to find a route where this is the start and the end is friendly
                foreach(TradeRoute t in map.tradeManager.routes)
                {
                    // Routes are treated as undirected: loc may be either end, and the opposite
                    // end must carry influence. Length is the path's tile count, so a 4-tile path
                    // passes only with 4 or more expansion left.
                    if (t.start() == loc && t.path.Count<=mam.wealth.tilesOfExpansion)
                    {
                        foreach (Property p in t.end().properties)
                        {
                            if (p is Pr_MammonsInfluence)
                                return true;
                        }
                    }
                    if (t.end() == loc && t.path.Count <= mam.wealth.tilesOfExpansion)
                    {
                        foreach (Property p in t.start().properties)
                        {
                            if (p is Pr_MammonsInfluence)
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        public override int getCost()
        {
            return map.param.power_mammonGrowInfluenceCost; ;
        }

        public override void cast(Location loc)
        {
            base.cast(loc);
            // bestRoute keeps the shortest route that joins loc to an influenced end. Because the
            // comparison is strict, the first route in tradeManager.routes wins among routes of
            // equal length.
            TradeRoute bestRoute = null;
            foreach (TradeRoute t in map.tradeManager.routes)
            {
                if (t.start() == loc)
                {
                    foreach (Property p in t.end().properties)
                    {
                        if (p is Pr_MammonsInfluence)
                        {
                            if (bestRoute == null || t.path.Count<bestRoute.path.Count)
                                bestRoute = t;
                            // This break stops scanning that end's properties once one influence
                            // is found. The loop over routes continues.
                            break;
                        }
                    }
                }
                if (t.end() == loc)
                {
                    foreach (Property p in t.start().properties)
                    {
                        if (p is Pr_MammonsInfluence)
                        {
                            if (bestRoute == null || t.path.Count < bestRoute.path.Count)
                                bestRoute = t;
                            break;
                        }
                    }
                }

            }

            if (bestRoute != null)
            {
                God_Mammon mam = loc.map.overmind.god as God_Mammon;
                if (mam != null)
                {
                    bestRoute.mammon = true;
                    bestRoute.placeMammon();
                    // The cost scales with length: a 3-tile route at 2 profile per step adds 6
                    // profile and removes 3 from tilesOfExpansion.
                    mam.wealth.profile += this.map.param.god_mammonProfilePerStep*bestRoute.path.Count;
                    mam.wealth.tilesOfExpansion -= bestRoute.path.Count;
                }
            }

        }


        public override string getFlavour()
        {
            return "Mammon's influence spreads by word of mouth, as merchants from distant lands speak of the Mountain of Gold, of the treasures and wealth found in there, and as dreams of luxury and decadence take hold in the mind of the listener";
        }

        public override string getRestrictionText()
        {
            return "Must be cast on a human settlement linked by a trade route to a capital city under your influence. You must have consumed worshippers using 'Call of the Mountain' to allow expansion.";
        }
    }
}
