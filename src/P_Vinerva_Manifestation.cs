/*
 * Defines the power that turns a human settlement steeped in Vinerva's Gift into a Manifestation
 * settlement. The target needs a ruler, a gift property charged to at least the required
 * threshold, and a Heart within growth distance. The distance check is skipped when no hearts
 * exist yet. cast empties the gift charge, ruins the settlement, then rebuilds the location as a
 * Set_VinervaManifestation that keeps the old subsettlements and gains a new Heart.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Assets.Code
{
    public class P_Vinerva_Manifestation : Power
    {
        public P_Vinerva_Manifestation(Map map) : base(map)
        {

        }


        override public string getName()
        {
            return "Manifestation";
        }

        override public string getDesc()
        {
            return "The Goddess arises, growing one of her many bodies, and consuming all life into a new manifestation of her Elder presence. Destroys the settlement and counts as " + map.param.victory_Vinerva.ToString() + " points towards victory in addition to the score gained from destroying the settlement";
        }

        override public Sprite getIconFore()
        {
            return map.world.iconStore.vinervaManifestation;
        }

        override public bool validTarget(Unit unit)
        {
            return false;
        }

        /// <summary>
        /// foundModifier stays false for any location that is not a human settlement. Such
        /// locations are rejected before the heart distance is checked.
        /// </summary>
        override public bool validTarget(Location loc)
        {
            bool foundModifier = false;

            if (loc.settlement is SettlementHuman)
            {

                SettlementHuman settlement = loc.settlement as SettlementHuman;

                // A human settlement with no ruler is refused even if its gift charge is high
                // enough.
                if(settlement.ruler == null)
                {
                    return false;
                }

                foreach (Property p in loc.properties)
                {
                    if (p is PR_Vinerva_GiftAccepted)
                    {
                        // Any one gift property reaching power_vinervaManifestationReqGift is
                        // enough. The restriction text shows this threshold as a percentage.
                        if (p.charge >= map.param.power_vinervaManifestationReqGift)
                        {
                            foundModifier = true;
                            break;
                        }

                    }
                }
            }
            if (!foundModifier)
            {
                return false;
            }

            var god = map.overmind.god as God_Vinerva;

            // If the god is not a God_Vinerva, the method falls through to false. Having no hearts
            // at all makes any qualifying settlement valid.
            if (god != null)
            {
                if (god.hearts.Count == 0)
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
            return map.param.power_vinvervaManifestationCost;
        }

        override public void cast(Location loc)
        {
            base.cast(loc);


            // Every gift property is reset to 0 before the settlement check. The charge is
            // therefore consumed even on the branch below that does nothing.
            foreach (Property prop in loc.properties)
            {
                if (prop is PR_Vinerva_GiftAccepted)
                {
                    prop.charge = 0;
                }
            }

            if (loc.settlement is SettlementHuman)
            {

                SettlementHuman settlement = loc.settlement as SettlementHuman;

                // Subsettlements are read after fallIntoRuin, from whatever settlement the
                // location holds at that point. The null check covers the case where none remains.
                settlement.fallIntoRuin("Destroyed by Vinerva's Manifestation", null);

                List<Subsettlement> subs = new List<Subsettlement>();
                if (loc.settlement != null)
                {
                    subs.AddRange(loc.settlement.subs);
                }

                // The replacement settlement takes over the old subs and then adds a Heart. A
                // location that already had a Heart ends up with two.
                loc.settlement = new Set_VinervaManifestation(loc);
                loc.settlement.subs.AddRange(subs);
                loc.settlement.subs.Add(new Sub_Vinerva_HeartOfForest(loc.settlement));

                // The location's society is cleared, so it no longer belongs to its former
                // society.
                loc.soc = null;
            }
        }

        override public string getFlavour()
        {
            return "The Goddess is vast, a creature larger than even a continent, each of her trees, leaves and petals linked together by some inhuman consciousness able to think and act on scales which even entire civilisations couldn't hope to match. When her power grows and her full rebirth approaches, she manifests herself as vast trees bearing her image, reshaping the natural world into her image, and utterly obliterating the artificial elements";
        }

        override public string getRestrictionText()
        {   
            return "Must be cast on a human settlement with a Vinvera's Gift modifier at least " + map.param.power_vinervaManifestationReqGift.ToString() + "% within "+map.param.power_vinerva_growthMaxDist.ToString()+" steps of a Heart of the Forest";
        }
    }
}
