/*
 * Defines the power that plants a Grove of Leper's Succor on a human settlement within growth
 * distance of a Heart of the Forest, as a single Pr_Vinverva_Health property. validTarget refuses
 * a second grove on the same location and any target when no Heart exists. cast adds the property
 * without re-checking.
 */
using UnityEngine;
using System.Linq;

namespace Assets.Code
{
    public class P_Vinerva_Tempt_Health : Power
    {
        public P_Vinerva_Tempt_Health(Map map) : base(map)
        {

        }


        override public string getName()
        {
            return "Grove of Leper's Succor";
        }

        override public string getDesc()
        {
            // The percentage shown is power_vinervaGiftGainHealth. The grove's starting charge in
            // cast comes from a different parameter.
            return "These dark purple plants can cure any illness, healing even those near death within hours. And yet, despite this, every animal avoids eating the leaves, even on pain of starvation. Gives the ruler an action which if taken reduces <b>plague</b> to zero, but at the cost of gaining +"+map.param.power_vinervaGiftGainHealth.ToString()+"% gain of Vinerva's Gift modifier. Motivation reduced by awareness and world panic.";
        }

        override public Sprite getIconFore()
        {
            return map.world.iconStore.vinervaHealth;
        }

        override public bool validTarget(Unit unit)
        {
            return false;
        }

        override public bool validTarget(Location loc)
        {
            // A location already holding a Pr_Vinverva_Health is refused first, keeping one grove
            // per location.
            foreach(Property prop in loc.properties)
            {
                if(prop is Pr_Vinverva_Health)
                {
                    return false;
                }
            }

            if (!(loc.settlement is SettlementHuman))
            {
                return false;
            }

            var god = map.overmind.god as God_Vinerva;

            // Only hearts within power_vinerva_growthMaxDist steps count. With no hearts, the
            // result is false.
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
            // The price is read from power_vinvervaPeaceCost, the same parameter
            // P_Vinerva_Tempt_PeaceLily uses. Changing it changes both powers.
            return map.param.power_vinvervaPeaceCost;
        }

        override public void cast(Location loc)
        {
            base.cast(loc);

            Pr_Vinverva_Health grove = new Pr_Vinverva_Health(loc);
            // The starting charge is power_vinervaGiftGainPeace rather than the fixed 100 used by
            // the other grove powers.
            grove.charge = map.param.power_vinervaGiftGainPeace;

            loc.properties.Add(grove);
        }

        override public string getFlavour()
        {
            return "The plant is undeniably effective, and when in direst need the humans turn to them, but some animal part of their brain, something from millenia long past, tells them to fear this plant. Some consequences, some prices to pay, are worse than any mortal illness, and millions of years ago humanity only survived by risking death rather than accept Her Gifts.";
        }

        override public string getRestrictionText()
        {   
            return "Must be cast on a human settlement without an existing Grove of Leper's Succor, within "+map.param.power_vinerva_growthMaxDist.ToString()+" steps of a Heart of the Forest";
        }
    }
}
