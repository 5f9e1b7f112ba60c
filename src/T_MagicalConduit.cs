/*
 * Each turn, if the holder's unit stands on a location with geomancy above 0, finds that
 * location's geomantic locus. While the locus charge is under 100, it adds a +2 influence to the
 * locus.
 */
namespace Assets.Code
{
    public class T_MagicalConduit : Trait
    {
        public T_MagicalConduit()
        {
        }

        public override string getName()
        {
            return "Magical Conduit";
        }

        public override string getDesc()
        {
            return "While on a geomantic locus, that locus gains 2% charge per turn, allowing more powerful channelling for longer (max 100%)";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);
            if (p.unit!=null &&p.unit.location.getStandardPropertyLevel(Property.standardProperties.GEOMANCY) > 0)
            {
                Property config = null;
                // If several loci are present, the last one in the list is used.
                foreach (Property pr in p.unit.location.properties)
                {
                    if (pr is Pr_GeomanticLocus)
                    {
                        config = pr;
                    }
                }
                // Charge is tested before this turn's influence takes effect, so a charge of 99
                // still receives the +2.
                if (config != null && config.charge < 100)
                {
                    // The trait does not change charge directly. It appends a reason entry to the
                    // locus's influences list.
                    config.influences.Add(new ReasonMsg("Magical Conduit", 2));
                }
            }
        }

        public override int[] getTags()
        {
            return new int[] { };
        }
    }
}
