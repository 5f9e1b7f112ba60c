/*
 * Defines the power that summons an army of Wilderness Spirits on an empty land location within
 * growth distance of a Heart of the Forest, then adds menace to the nearest Heart. The new unit
 * belongs to the map's dark society and is registered with both the map and the location.
 */
using UnityEngine;
using System.Linq;

namespace Assets.Code
{
    public class P_Vinerva_WildernessSpirits : Power
    {
        public P_Vinerva_WildernessSpirits(Map map) : base(map)
        {

        }


        override public string getName()
        {
            return "Wilderness Spirits";
        }

        override public string getDesc()
        {
            // The HP is shown untouched. The menace is scaled by difficulty and truncated, the
            // same value cast adds.
            return "The wilds rise up against the artificial, with this ability creating a non-controllable army of Wilderness Spirits with HP of " + map.param.power_vinervaSpiritOfTheWildernessHP.ToString()+", which will attack all nearby human settlements (avoiding those with shadow >50%). Increases menace of nearest Heart of the Forest by "+((int)(map.param.power_vinervaSpiritOfTheWildernessMenace * map.difficultyMult_growWithDifficulty)).ToString();
        }

        override public Sprite getIconFore()
        {
            return map.world.iconStore.vinervaSpiritOfWild;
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

            // A location is refused when its soc is a Society. A null soc passes, so only
            // unclaimed locations are valid.
            if (loc.soc is Society)
            {
                return false;
            }

            var god = map.overmind.god as God_Vinerva;

            // With no hearts, or a non-Vinerva god, nothing is valid. This power cannot be used
            // before the first Heart.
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
            return map.param.power_vinervaSpiritOfTheWildernessCost;
        }

        override public void cast(Location loc)
        {
            base.cast(loc);

            // The army is owned by map.soc_dark, with power_vinervaSpiritOfTheWildernessHP as its
            // HP.
            var unit = new UM_WildernessSpirits(loc, map.soc_dark, map.param.power_vinervaSpiritOfTheWildernessHP);
            // The unit is added to both map.units and loc.units, and its location is set. This
            // keeps the map's list and the location's list consistent.
            map.units.Add(unit);
            unit.location = loc;
            loc.units.Add(unit);

            // The menace is power_vinervaSpiritOfTheWildernessMenace ×
            // difficultyMult_growWithDifficulty, truncated to an int. It is added to the Heart
            // nearest the target.
            God_Vinerva.addMenaceToNearestTree(loc, (int)(map.param.power_vinervaSpiritOfTheWildernessMenace * map.difficultyMult_growWithDifficulty));

        }
        
        override public string getFlavour()
        {
            return "Finally the growth reaches a culmination with the emergence of the spirits themselves into the world, screetching and howling avatars of nature's anger towards humanity, intent on tearing every brick from every fortress, felling all cathedrals, towers and palaces, and leaving nothing but forest in their wake.";
        }

        override public string getRestrictionText()
        {   
            return "Must be cast within "+map.param.power_vinerva_growthMaxDist.ToString()+" steps of a Heart of the Forest, on an empty location";
        }
    }
}
