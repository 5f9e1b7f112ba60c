/*
 * Defines the power that plants a Grove of Nectar on a human settlement within growth distance of
 * a Heart of the Forest, as a single Pr_Vinverva_Food property. validTarget prevents a second
 * grove on the same location and requires at least one recorded Heart. cast adds the property with
 * no further checks.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_Vinerva_Tempt_Nectar : Power
    {
        public P_Vinerva_Tempt_Nectar(Map map) : base(map)
        {

        }


        override public string getName()
        {
            return "Grove of Nectar";
        }

        override public string getDesc()
        {
            // The gift percentage shown is power_vinervaGiftGainFood, read only for this text
            // here.
            return "Groves of Nectar can feed entire cities, if the ruler is unwise or desperate enough. Gives the ruler an action which if taken triples food production in this location and reduces hunger to 1%, but at the cost of gaining +"+map.param.power_vinervaGiftGainFood.ToString()+"% gain of Vinerva's Gift modifier. Motivation reduced by awareness and world panic, but sufficient hunger will break anyone's resolve.";
        }

        override public Sprite getIconFore()
        {
            return map.world.iconStore.vinervaNectar;
        }

        override public bool validTarget(Unit unit)
        {
            return false;
        }

        override public bool validTarget(Location loc)
        {
            // An existing Pr_Vinverva_Food makes the location invalid before any other test, so
            // only one Nectar grove exists per location.
            foreach(Property prop in loc.properties)
            {
                if(prop is Pr_Vinverva_Food)
                {
                    return false;
                }
            }

            // Wildernesses, minor settlements and empty locations are refused. Only
            // SettlementHuman qualifies.
            if (!(loc.settlement is SettlementHuman))
            {
                return false;
            }

            var god = map.overmind.god as God_Vinerva;

            // Needs a God_Vinerva with at least one heart within power_vinerva_growthMaxDist
            // steps. An empty list gives false.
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
            return map.param.power_vinvervaNectarCost;
        }

        override public void cast(Location loc)
        {
            base.cast(loc);

            Pr_Vinverva_Food grove = new Pr_Vinverva_Food(loc);
            // The grove always starts at charge 100.
            grove.charge = 100;

            loc.properties.Add(grove);
        }

        override public string getFlavour()
        {
            return "The sweet sticky juices, flowing golden and unctuous, would normally be swarming with ants, wasps, and small crawling animals, a hive of life buzzing to gather up the delicious nectars. Surrounding these groves, however, there is not a sound to be heard.";
        }

        override public string getRestrictionText()
        {   
            return "Must be cast on a human settlement without an existing Grove of Nectar within "+map.param.power_vinerva_growthMaxDist.ToString()+" steps of a Heart of the Forest";
        }
    }
}
