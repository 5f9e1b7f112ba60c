/*
 * Defines the power that plants a Grove of Dragonflower, a Pr_Vinverva_Might property at full
 * charge, on any land location within growth distance of a Heart of the Forest. Unlike the
 * settlement groves, it needs no settlement and does not refuse an existing grove. Repeated casts
 * on one location add separate properties.
 */
using UnityEngine;
using System.Linq;

namespace Assets.Code
{
    public class P_Vinerva_Tempt_Might : Power
    {
        public P_Vinerva_Tempt_Might(Map map) : base(map)
        {

        }


        override public string getName()
        {
            return "Grove of Dragonflower";
        }

        override public string getDesc()
        {
            return "Dragonflowers grant heroes great power when eaten, but are addictive and their effects diminish, which will cause obessive behaviour, causing the hero to spend immense time seeking out the dragonflowers rather than engaging in useful tasks. Desire to eat increases if the hero estimates that the dragon fruit would allow them to fight an enemy agent (check the 'Dangerous Foe' motivation), but decreases with awareness (NOT with world panic, however).";
        }

        override public Sprite getIconFore()
        {
            return map.world.iconStore.vinervaMight;
        }

        override public bool validTarget(Unit unit)
        {
            return false;
        }

        /// <summary>
        /// Ocean is refused. Beyond that, only the distance to a recorded heart matters.
        /// </summary>
        override public bool validTarget(Location loc)
        {
            if (loc.isOcean)
            {
                return false;
            }

            var god = map.overmind.god as God_Vinerva;

            // With no hearts, or a god that is not a God_Vinerva, nothing is valid.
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
            return map.param.power_vinvervaMightCost;
        }

        override public void cast(Location loc)
        {
            base.cast(loc);

            // Each cast adds a new grove at charge 100, because nothing checks for an existing
            // one.
            Pr_Vinverva_Might grove = new Pr_Vinverva_Might(loc);
            grove.charge = 100;

            loc.properties.Add(grove);
        }

        override public string getFlavour()
        {
            return "Dragonfruit fill the eater with vigour and unparalleled life-force, for a while. Eventually, the price must be paid, however, and the body weakens, and the cravings take over. The foolish borrow from tomorrow, at rates they will find they can ill afford.";
        }

        override public string getRestrictionText()
        {   
            return "Must be cast on land within "+map.param.power_vinerva_growthMaxDist.ToString()+" steps of a Heart of the Forest";
        }
    }
}
