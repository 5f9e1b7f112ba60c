/*
 * Defines the power that plants a Grove of Golden Roses on a human settlement near a Heart of the
 * Forest, as a Pr_Vinverva_Gold property at full charge. validTarget allows only one grove per
 * location and requires an existing Heart within growth distance. cast trusts that check and adds
 * the property without looking again.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_Vinerva_Tempt_Gold : Power
    {
        public P_Vinerva_Tempt_Gold(Map map) : base(map)
        {

        }


        override public string getName()
        {
            return "Grove of Golden Roses";
        }

        override public string getDesc()
        {
            // The gift gain shown is power_vinervaGiftGainGold, which is read only for this text
            // here.
            return "Golden Roses allow rulers to trade human lives for wealth. This provides them an action which will gain <b>gold</b>, but increases <b>lingering resentment</b> and hence <b>unrest</b>, will also increase <b>Vinerva's Gift</b> by +"+map.param.power_vinervaGiftGainGold.ToString()+"%. Motivation will reduce with <b>awareness</b> and <b>world panic</b>, best used on rulers who have a preference for gold, or ones currently without gold reseves.";
        }

        override public Sprite getIconFore()
        {
            return map.world.iconStore.vinervaGold;
        }

        override public bool validTarget(Unit unit)
        {
            return false;
        }

        /// <summary>
        /// The duplicate check comes first. A location already holding a Pr_Vinverva_Gold is
        /// refused whatever its settlement or distance.
        /// </summary>
        override public bool validTarget(Location loc)
        {
            foreach(Property prop in loc.properties)
            {
                if(prop is Pr_Vinverva_Gold)
                {
                    return false;
                }
            }

            // Any settlement type other than SettlementHuman, or no settlement at all, is refused.
            if (!(loc.settlement is SettlementHuman))
            {
                return false;
            }

            var god = map.overmind.god as God_Vinerva;

            // An empty hearts list or a non-Vinerva god gives false. This grove cannot be the
            // first thing planted.
            if(god != null)
            {
                foreach (int heartIndx in god.hearts)
                {
                    if (map.getStepDist(loc, map.locations[heartIndx]) <= map.param.power_vinerva_growthMaxDist)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        override public int getCost()
        {
            return map.param.power_vinvervaGoldCost;
        }

        override public void cast(Location loc)
        {
            base.cast(loc);

            Pr_Vinverva_Gold grove = new Pr_Vinverva_Gold(loc);
            // The grove always starts at charge 100.
            grove.charge = 100;

            loc.properties.Add(grove);
        }

        override public string getFlavour()
        {
            return "The flowers themselves are metallic in appearance, and entrancing, like looking into fire. The human cost is terrible, of course, but what ruler does not have criminals to trade for boundless wealth? The opinion of the friends and the families are of little importance, compared to this bountiful harvest of gold.";
        }

        override public string getRestrictionText()
        {   
            return "Must be cast on a human settlement without an existing Grove of Golden Roses within "+map.param.power_vinerva_growthMaxDist.ToString()+" steps of a Heart of the Forest";
        }
    }
}
