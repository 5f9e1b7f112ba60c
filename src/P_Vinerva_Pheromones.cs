/*
 * Defines the power that releases pheromones on a land location within growth distance of a Heart.
 * It does this by adding a new Pr_Vinerva_Pheromones property at full charge on each cast.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_Vinerva_Pheromones : Power
    {
        public P_Vinerva_Pheromones(Map map) : base(map)
        {

        }


        override public string getName()
        {
            return "Pheromones";
        }

        override public string getDesc()
        {
            // The strength shown is power_vinervaPheromonesStrength truncated to an int, described
            // as the motivation boost at 100% charge.
            return "Causes a cloud of pheromones to be released, which will increase the desirability of all of Vinerva's gifts in the location. They dissipate quickly, but will increase the motivation towards consuming a gift by "+((int)map.param.power_vinervaPheromonesStrength).ToString()+" when at 100%. Can be stacked to increase effectiveness.";
        }

        override public Sprite getIconFore()
        {
            return map.world.iconStore.vinervaPheromones;
        }

        override public bool validTarget(Unit unit)
        {
            return false;
        }

        /// <summary>
        /// There is no shortcut for an empty hearts list, so this power is unusable until at least
        /// one Heart exists. A non-Vinerva god also makes every target invalid.
        /// </summary>
        override public bool validTarget(Location loc)
        {
            if (loc.isOcean)
            {
                return false;
            }

            var god = map.overmind.god as God_Vinerva;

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
            return map.param.power_vinvervaPheromonesCost;
        }

        override public void cast(Location loc)
        {
            base.cast(loc);

            // A fresh property is added on every cast without looking for an existing one.
            // Repeated casts therefore stack separate clouds, each starting at charge 100.
            Pr_Vinerva_Pheromones existing = new Pr_Vinerva_Pheromones(loc);
            existing.charge = 100;

            loc.properties.Add(existing);
        }

        override public string getFlavour()
        {
            return "The human mind is weakly defended. The thickest steel armour and the strongest fortress walls will not defend the thoughts of a king against the whisperings of the Elder Beings, or the toxins and pollutants which the breeze may carry to twist their desires and erode their faculties";
        }

        override public string getRestrictionText()
        {   
            return "Must be cast on land within "+map.param.power_vinerva_growthMaxDist.ToString()+" steps of a Heart of the Forest";
        }
    }
}
