/*
 * Converts Vinerva's Gift at a human settlement into shadow on its ruler, at 0.01 shadow per point
 * of gift, stopping when the ruler reaches full shadow. validTarget needs a ruler, a
 * PR_Vinerva_GiftAccepted property and a Vinerva god, plus either no hearts at all or one within
 * power_vinerva_growthMaxDist steps. cast moves the gift into shadow and adds menace to the
 * nearest heart.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_Vinerva_BlackForest : Power
    {
        public P_Vinerva_BlackForest(Map map) : base(map) { }

        public override string getName() { return "Black Forest"; }

        public override string getDesc()
        {
            return "Increases the <b>shadow</b> of a ruler in a location with <b>Vinerva's Gift</b>, converting the Gift into Shadow at equal rates, capped at 100% shadow. Adds " + (int)(map.param.power_vinervaBlackForestMenace* map.difficultyMult_growWithDifficulty) +" menace to the nearest Heart of the Forest";
        }

        public override Sprite getIconFore() { return map.world.iconStore.blackForest; }

        public override bool validTarget(Unit unit) { return false; }

        public override bool validTarget(Location loc)
        {
            bool foundGift = false;
            if(loc.settlement is SettlementHuman)
            {
                if(((SettlementHuman)loc.settlement).ruler == null)
                {
                    return false;
                }
                foreach (Property p in loc.properties)
                {
                    if (p is PR_Vinerva_GiftAccepted)
                    {
                        foundGift = true;
                        break;
                    }
                }
            }
            if (!foundGift)
            {
                return false;
            }
            // With any other god the power is never valid. An empty hearts list makes every gifted
            // settlement valid, whatever its distance.
            if(map.overmind.god is God_Vinerva)
            {
                if (((God_Vinerva)map.overmind.god).hearts.Count == 0)
                {
                    return true;
                }
                // Hearts are stored as indices into map.locations.
                foreach(int i in ((God_Vinerva)map.overmind.god).hearts)
                {
                    if(map.getStepDist(loc, map.locations[i]) <= map.param.power_vinerva_growthMaxDist)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override int getCost() { return 0; }

        public override void cast(Location loc)
        {
            base.cast(loc);
            if (loc.settlement is SettlementHuman)
            {
                if (((SettlementHuman)loc.settlement).ruler == null)
                {
                    return;
                }
                double gift = 0;
                // d is the shadow still missing, as a percentage. For example, a ruler at 0.7
                // shadow has d = 30.
                double d = 1.0 - ((SettlementHuman)loc.settlement).ruler.shadow;
                d *= 100;
                PR_Vinerva_GiftAccepted g = null;
                // If there are several gift properties, the last one in the list supplies both
                // gift and g.
                foreach (Property p in loc.properties)
                {
                    if (p is PR_Vinerva_GiftAccepted)
                    {
                        gift = p.charge;
                        g = ((PR_Vinerva_GiftAccepted)p);
                    }
                }
                // Only as much gift as fits is spent. Example with d = 30: a gift of 50 keeps 20
                // charge and transfers 30, taking shadow from 0.7 to 1.0. A gift of 20 is emptied
                // to 0, and shadow rises to 0.9.
                if (gift > d)
                {
                    g.charge = g.charge - d;
                    gift = d;
                }
                else
                {
                    g.charge = 0;
                }
                // This converts back from percent to the 0 to 1 shadow scale.
                gift /= 100;
                ((SettlementHuman)loc.settlement).ruler.shadow += gift;
                // Menace is the parameter times the difficulty multiplier, truncated to int, so 5
                // times 1.5 gives 7.
                God_Vinerva.addMenaceToNearestTree(loc, (int)(map.param.power_vinervaBlackForestMenace * map.difficultyMult_growWithDifficulty));
            }
        }

        public override string getFlavour() { return "The sun seems to be sapped by the dense overgrowth, drowning out all light reaching the forest floor. Even in gaps in the canopy, the sun seems to have been devoured by the ever expanding forests, as they strangle all other life off the planet. The seeds of the fruit which humanity has foolishly eaten grow not just in the ground but also in the soul, and blot out the light in deeper ways than simple absence of sunlight."; }

        public override string getRestrictionText() { return "Must be cast on a human settlement with a ruler, with a Vinvera's Gift modifier within "+map.param.power_vinerva_growthMaxDist+" steps of a Heart of the Forest"; }
    }
}
