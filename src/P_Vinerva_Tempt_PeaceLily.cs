/*
 * Defines the power that plants a Grove of Peace Lillies on a human settlement within growth
 * distance of a Heart of the Forest, as a single Pr_Vinverva_Peace property. validTarget refuses a
 * location that already has this grove and refuses every target while no Heart exists. cast adds
 * the property at full charge without re-checking.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_Vinerva_Tempt_PeaceLily : Power
    {
        public P_Vinerva_Tempt_PeaceLily(Map map) : base(map)
        {

        }


        override public string getName()
        {
            return "Grove of Peace Lillies";
        }

        override public string getDesc()
        {
            // The gift percentage shown is power_vinervaGiftGainPeace, which
            // P_Vinerva_Tempt_Health also uses as its grove's starting charge.
            return "Peace Lillies can pacify riots within days, as their poisons degrade the populace's emotional capabilities and sense of self-preservation. Gives the ruler an action which if taken reduces <b>unrest</b> to zero, but at the cost of gaining +"+map.param.power_vinervaGiftGainPeace.ToString()+"% gain of Vinerva's Gift modifier. Motivation reduced by awareness and world panic.";
        }

        override public Sprite getIconFore()
        {
            return map.world.iconStore.vinervaPeace;
        }

        override public bool validTarget(Unit unit)
        {
            return false;
        }

        override public bool validTarget(Location loc)
        {
            // Only one Pr_Vinverva_Peace per location is allowed. This check runs before the
            // settlement and distance tests.
            foreach(Property prop in loc.properties)
            {
                if(prop is Pr_Vinverva_Peace)
                {
                    return false;
                }
            }

            if (!(loc.settlement is SettlementHuman))
            {
                return false;
            }

            var god = map.overmind.god as God_Vinerva;

            // Having no hearts, or a god that is not a God_Vinerva, makes every location invalid.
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
            // This cost parameter is shared with P_Vinerva_Tempt_Health, so changing it changes
            // both powers.
            return map.param.power_vinvervaPeaceCost;
        }

        override public void cast(Location loc)
        {
            base.cast(loc);

            Pr_Vinverva_Peace grove = new Pr_Vinverva_Peace(loc);
            // Charge starts at 100 on every cast.
            grove.charge = 100;

            loc.properties.Add(grove);
        }

        override public string getFlavour()
        {
            return "Peace fills all who eat these white flowers, a sense of tranquility and acceptance. If fed to a population, they would forget their grievances, as long as the feeling lasted. Every King's dream, to turn their people into cattle.";
        }

        override public string getRestrictionText()
        {   
            return "Must be cast on a human settlement without an existing Grove of Peace Lillies, within "+map.param.power_vinerva_growthMaxDist.ToString()+" steps of a Heart of the Forest";
        }
    }
}
