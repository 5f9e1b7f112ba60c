/*
 * Defines the power that plants a Grove of Salvation, a Pr_Vinverva_Salvation property at full
 * charge, on land within growth distance of a Heart of the Forest. It needs no settlement and does
 * not check for an existing grove, so casting repeatedly stacks separate properties on one
 * location.
 */
using UnityEngine;
using System.Linq;

namespace Assets.Code
{
    public class P_Vinerva_Tempt_Salvation : Power
    {
        public P_Vinerva_Tempt_Salvation(Map map) : base(map)
        {

        }


        override public string getName()
        {
            return "Grove of Salvation";
        }

        override public string getDesc()
        {
            // The sanity loss shown is power_vinervaGiftSalvationSanityHit, read only for this
            // text here.
            return "Flowers, yellow like the dawn's sun, allow heroes to remove shadow from themselves. If eaten the hero will lose "+map.param.power_vinervaGiftSalvationSanityHit.ToString()+" points of <b>sanity</b>. Desire to eat rises with shadow, but decreases with world panic and awareness, so this power becomes much weaker as time progresses.";
        }

        override public Sprite getIconFore()
        {
            return map.world.iconStore.vinervaSalvation;
        }

        override public bool validTarget(Unit unit)
        {
            return false;
        }

        override public bool validTarget(Location loc)
        {
            if (loc.isOcean)
            {
                return false;
            }

            var god = map.overmind.god as God_Vinerva;

            // Only hearts within power_vinerva_growthMaxDist steps count. With no hearts, or a
            // non-Vinerva god, the result is false.
            if (god != null)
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
            return map.param.power_vinvervaSalvationCost;
        }

        override public void cast(Location loc)
        {
            base.cast(loc);

            // A new grove is added each cast at charge 100, with no existing-grove check.
            Pr_Vinverva_Salvation grove = new Pr_Vinverva_Salvation(loc);
            grove.charge = 100;

            loc.properties.Add(grove);
        }
        
        override public string getFlavour()
        {
            return "They blossom with promise and warmth, and glow even at night, filling the air with a freshness unlike any other. They promise a freedom from sin, and the desire to cleanse oneself is intoxicating, maddening.";
        }

        override public string getRestrictionText()
        {   
            return "Must be cast on land within "+map.param.power_vinerva_growthMaxDist.ToString()+" steps of a Heart of the Forest";
        }
    }
}
