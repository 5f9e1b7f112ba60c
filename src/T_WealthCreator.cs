/*
 * Each turn, grants gold to the holder if their current location, or any neighbouring location,
 * carries a Mammon's influence property. The gain is paid at most once per turn, however many
 * locations carry the property.
 */
namespace Assets.Code
{
    public class T_WealthCreator : Trait
    {
        public T_WealthCreator()
        {
        }

        public override string getName()
        {
            return "Wealth Creator";
        }

        public override string getDesc()
        {
            return "When in a human settlement under Mammon's Influence, gain " + World.staticMap.param.trait_wealthCreatorGain + " <b>gold</b> per turn";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);
            bool influenced = false;
            // The person's own location is checked first, and the scan stops at the first match.
            foreach (Property pr in p.getLocation().properties)
            {
                if (pr is Pr_MammonsInfluence)
                {
                    influenced = true;
                    break;
                }
            }
            if (!influenced)
            {
                // Neighbours are searched only when the own location had no match.
                foreach(Location lx in p.getLocation().getNeighbours())
                {
                    foreach(Property pr in lx.properties)
                    {
                        if (pr is Pr_MammonsInfluence)
                        {
                            influenced = true;
                            // This break leaves only the inner property loop. The remaining
                            // neighbours are still visited, but the flag stays true.
                            break;
                        }
                    }
                }
            }

            if (influenced)
            {
                // The gain is the map parameter in full, added to the person's gold.
                p.gold += p.map.param.trait_wealthCreatorGain;
            }
        }

        public override int[] getTags()
        {
            return new int[] { };
        }
    }
}
