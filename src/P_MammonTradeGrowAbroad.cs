/*
 * Offers a Mammon power for spreading influence to distant settlements, gated only by the god's
 * remaining expansion budget. Every unit is rejected. When the god is God_Mammon, every location
 * is rejected once tilesOfExpansion drops below 1. With any other god, every location passes.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_MammonTradeGrowAbroad : Power
    {
        public P_MammonTradeGrowAbroad(Map map) : base(map)
        { }


        public override string getName()
        {
            return "Grow Influence Abroad";
        }

        public override string getDesc()
        {
            God_Mammon mam = this.map.overmind.god as God_Mammon;
            if (mam != null)
            {
                // Unlike the other grow powers, the remaining count is concatenated without
                // truncating it to int.
                return "Adds a location and its neighbours to your network, allowing your powers to be employed there, limited use ("+ mam.wealth.tilesOfExpansion +" left). Lost if location changes hands. Increases the profile of The Mountain by " + this.map.param.god_mammonProfilePerStep + ", raising risk of heroes raiding it(profile reduces over time). ";
            }
            return "Adds a location and its neighbours to your network, allowing your powers to be employed there. Lost if location changes hands. Increases the profile of The Mountain by " + this.map.param.god_mammonProfilePerStep + ", raising risk of heroes raiding it(profile reduces over time).";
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
            God_Mammon mam = this.map.overmind.god as God_Mammon;
            if (mam != null)
            {
                // A budget between 0 and 1, such as 0.5, already counts as exhausted because the
                // test is "below 1".
                if (mam.wealth.tilesOfExpansion < 1)
                    return false;
            }
            return true;
        }

        public override int getCost()
        {
            // The cost comes from its own parameter, separate from power_mammonGrowInfluenceCost
            // used by the trade-route grow powers.
            return map.param.power_mammonGrowAbroadCost;
        }

        public override void cast(Location loc)
        {
            base.cast(loc);
            
        }

        public override string getFlavour()
        {
            return "By ship, and caravan, through port and market, word of Mammon's wealth spreads, and with it the hunger which powers his influence";
        }

        public override string getRestrictionText()
        {
            return "Must be cast on a human settlement. You must have consumed worshippers using 'Call of the Mountain' to allow expansion.";
        }
    }
}
