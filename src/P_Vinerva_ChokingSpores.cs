/*
 * Spreads Choking Spores from a human settlement holding enough Vinerva's Gift to that settlement
 * and all its neighbours, without spending the gift. validTarget needs a ruler, a gift charge of
 * at least power_vinervaChokingSpiresMinGift, no existing Pr_ChokingSporse there, a Vinerva god,
 * and a heart in range or no hearts at all. cast adds the spores and the menace.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_Vinerva_ChokingSpores : Power
    {
        public P_Vinerva_ChokingSpores(Map map) : base(map) { }

        public override string getName() { return "Choking Spores"; }

        public override string getDesc()
        {
            return "If a location has at least "+map.param.power_vinervaChokingSpiresMinGift+ "% Vinerva's Gift, add Choking Spores to it and all surrounding locations, decreasing prosperity by "+(int)(100*(map.param.power_vinervaChokingSporesAmount))+ "% (and thus military capability and gold generation). Does not consume Vinerva's Gift. Adds " + (int)(map.param.power_vinvervaChokingSporesMenace * map.difficultyMult_growWithDifficulty) + " menace to the nearest Heart of the Forest";
        }

        public override Sprite getIconFore() { return map.world.iconStore.vinervaChokingSpores; }

        public override bool validTarget(Unit unit) { return false; }

        public override bool validTarget(Location loc)
        {
            bool foundGift = false;
            if (loc.settlement is SettlementHuman)
            {
                if (((SettlementHuman)loc.settlement).ruler == null)
                {
                    return false;
                }
                // The loop checks every property, so an existing spore blocks the cast wherever
                // it is listed relative to the gift.
                foreach (Property p in loc.properties)
                {
                    if (p is PR_Vinerva_GiftAccepted)
                    {
                        // A gift below the minimum does not count, but the loop keeps scanning for
                        // spores.
                        if(p.charge >= map.param.power_vinervaChokingSpiresMinGift)
                        {
                            foundGift = true;
                        }
                        // continue skips the spore test for the gift property itself.
                        continue;
                    }
                    if (p is Pr_ChokingSporse)
                    {
                        return false;
                    }
                }
            }
            if (!foundGift)
            {
                return false;
            }
            // The distance rule is the same as in Black Forest: with no hearts any distance is
            // accepted, and otherwise one heart must be within power_vinerva_growthMaxDist steps.
            if (map.overmind.god is God_Vinerva)
            {
                if (((God_Vinerva)map.overmind.god).hearts.Count == 0)
                {
                    return true;
                }
                foreach (int i in ((God_Vinerva)map.overmind.god).hearts)
                {
                    if (map.getStepDist(loc, map.locations[i]) <= map.param.power_vinerva_growthMaxDist)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override int getCost() { return map.param.power_vinvervaChokingSporesCost; }

        public override void cast(Location loc)
        {
            base.cast(loc);
            // The target gets spores without any check here, because validTarget has already
            // ensured it has none.
            Pr_ChokingSporse p = new Pr_ChokingSporse(loc);
            loc.properties.Add(p);
            // Every neighbour is covered whether or not it has a settlement, ruler or gift. Only
            // existing spores stop the addition.
            foreach(Location s in loc.getNeighbours())
            {
                // add becomes true when the neighbour already has spores, and then nothing is
                // added, so no neighbour ends up with two.
                bool add = false;
                foreach(Property q in s.properties)
                {
                    if (q is Pr_ChokingSporse)
                    {
                        add = true;
                    }
                }
                if (!add)
                {
                    p = new Pr_ChokingSporse(s);
                    s.properties.Add(p);
                }
            }
            // Menace goes only to the heart nearest the target, with the product truncated to int
            // as in the description.
            God_Vinerva.addMenaceToNearestTree(loc, (int)(map.param.power_vinvervaChokingSporesMenace * map.difficultyMult_growWithDifficulty));
        }

        public override string getFlavour() { return "The air fills with acrid spores, yellowish, choking the air. The population staggers through the reeking clouds, which linger at ground level, coughing as they attempt to continue their lives."; }

        public override string getRestrictionText() { return "Must be cast on a human settlement with a Vinerva's Gift modifier at least " + map.param.power_vinervaChokingSpiresMinGift + "% within "+ map.param.power_vinerva_growthMaxDist+" steps of a Heart of the Forest with no existing Choking Spores"; }
    }
}
