/*
 * Defines the power that raises the danger of challenges at a location and adds menace to the
 * nearest Heart of the Forest. Targets need only be within growth distance of a Heart. Having no
 * hearts allows any location, and there is no land or settlement check.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_Vinerva_SerpentineVines : Power
    {
        public P_Vinerva_SerpentineVines(Map map) : base(map)
        {

        }


        override public string getName()
        {
            return "Serpentine Vines";
        }

        override public string getDesc()
        {
            // The danger figure is shown untouched. The menace figure is scaled by difficulty and
            // truncated, matching what cast adds.
            return "Sets the <b>danger</b> of all quests and neutral challenges in this location to " + map.param.power_vinerva_serpentineVinesDangerAdd.ToString() +" (each quest gains danger individually). Adds " + ((int)(map.param.power_vinervaSerpentineVinesMenace * map.difficultyMult_growWithDifficulty)).ToString()+" menace to the nearest Heart of the Forest";
        }

        override public Sprite getIconFore()
        {
            return map.world.iconStore.vinervaSerpentineVines;
        }

        override public bool validTarget(Unit unit)
        {
            return false;
        }

        override public bool validTarget(Location loc)
        {
            var god = map.overmind.god as God_Vinerva;

            if (god != null)
            {
                // With no hearts recorded, every location is valid, including ocean.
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
            return map.param.power_vinervaSerpentineVinesCost;
        }

        override public void cast(Location loc)
        {
            base.cast(loc);

            foreach(Challenge challenge in loc.GetChallenges())
            {
                // Challenges whose isGoodTernary() returns -1 are left unchanged, and all others
                // are affected.
                if(challenge.isGoodTernary() != -1)
                {
                    // addedDanger is assigned, not increased. Casting twice on the same location
                    // leaves each challenge at the same danger value.
                    challenge.addedDanger = map.param.power_vinerva_serpentineVinesDangerAdd;
                }
            }

            // The menace added is power_vinervaSerpentineVinesMenace ×
            // difficultyMult_growWithDifficulty, truncated to an int.
            God_Vinerva.addMenaceToNearestTree(loc, (int)(map.param.power_vinervaSerpentineVinesMenace * map.difficultyMult_growWithDifficulty));
        }
        
        override public string getFlavour()
        {
            return "Lashing and twisting, the vines grow at alarming rate, and snap like serpents, coiling predator-like around those unwise enough to walk the streets which once were paved but are now overgrown with lethal flora.";
        }

        override public string getRestrictionText()
        {   
            return "Must be cast within "+map.param.power_vinerva_growthMaxDist.ToString()+" steps of a Heart of the Forest";
        }
    }
}
