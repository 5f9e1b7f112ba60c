/*
 * Defines the power that turns a location's Vinerva's Gift charge into madness and adds menace to
 * the nearest Heart. Any human settlement with a ruler and any gift property (of any charge)
 * within growth distance of a Heart is a valid target. Having no hearts at all also allows any
 * such target. cast depends on that check: it reads the gift property without a null test.
 */
using UnityEngine;
using System.Linq;
using System;

namespace Assets.Code
{
    public class P_Vinerva_Neurotoxins : Power
    {
        public P_Vinerva_Neurotoxins(Map map) : base(map)
        {

        }


        override public string getName()
        {
            return "Neurotoxins";
        }

        override public string getDesc()
        {
            // The percentage shown is power_vinverva_neurotoxinsMult × 100, truncated. The menace
            // shown uses the same difficulty-scaled, truncated value that cast applies.
            return "Converts a location's <b>Vinerva's Gift</b> into " + ((int)(map.param.power_vinverva_neurotoxinsMult * 100)).ToString() + "% increase in <b>madness</b> Adds " +((int)(map.param.power_vinvervaNeurotoxinsMenace * map.difficultyMult_growWithDifficulty)).ToString()+" menace to the nearest Heart of the Forest";
        }

        override public Sprite getIconFore()
        {
            return map.world.iconStore.neurotoxins;
        }

        override public bool validTarget(Unit unit)
        {
            return false;
        }

        override public bool validTarget(Location loc)
        {
            bool foundModifier = false;

            if (loc.settlement is SettlementHuman)
            {

                SettlementHuman settlement = loc.settlement as SettlementHuman;

                if(settlement.ruler == null)
                {
                    return false;
                }

                // Unlike Manifestation, any gift charge qualifies here, including 0.
                foreach (Property p in loc.properties)
                {
                    if (p is PR_Vinerva_GiftAccepted)
                    {
                        foundModifier = true;
                        break;
                    }
                }
            }
            if (!foundModifier)
            {
                return false;
            }

            var god = map.overmind.god as God_Vinerva;

            if (god != null)
            {
                if(god.hearts.Count == 0)
                {
                    return true;
                }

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
            return map.param.power_vinvervaNeurotoxinsCost;
        }

        override public void cast(Location loc)
        {
            base.cast(loc);

            // If several gift properties exist, the last one in the list is used.
            PR_Vinerva_GiftAccepted existingProperty = null;
            foreach (Property prop in loc.properties)
            {
                if (prop is PR_Vinerva_GiftAccepted)
                {
                    existingProperty = prop as PR_Vinerva_GiftAccepted;
                }
            }

            // The charge converted is capped at 300 / mult, so the madness added is at most 300.
            // For example, with mult 2 and charge 200, gained = min(150, 200) = 150, madness rises
            // by 300, and the charge drops to 50.
            double gainedMadness = Math.Min(300.0 / map.param.power_vinverva_neurotoxinsMult, existingProperty.charge);

            Pr_Madness madness = new Pr_Madness(loc);
            Property.addToPropertySingleShot("Vinerva's Gift", Property.standardProperties.MADNESS, gainedMadness* map.param.power_vinverva_neurotoxinsMult, loc);

            existingProperty.charge -= gainedMadness;

            // Leftover charge below 1 is cleared to 0 rather than kept as a fraction.
            if(existingProperty.charge < 1)
            {
                existingProperty.charge = 0;
            }

            // The menace is power_vinvervaNeurotoxinsMenace × difficultyMult_growWithDifficulty,
            // truncated to an int. It goes to the Heart nearest the target.
            God_Vinerva.addMenaceToNearestTree(loc, (int)(map.param.power_vinvervaNeurotoxinsMenace * map.difficultyMult_growWithDifficulty));
        }
        
        override public string getFlavour()
        {
            return "It takes a while for the toxins to develop within the human brain, but once they begin, there is little hope for the victims. Whatever they gained by accepting Vinerva's gifts, they will pay for with their minds.";
        }

        override public string getRestrictionText()
        {   
            return "Must be cast on a human settlement with a Vinvera's Gift modifier within "+map.param.power_vinerva_growthMaxDist.ToString()+" steps of a Heart of the Forest";
        }
    }
}
