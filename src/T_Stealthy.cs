/*
 * Each turn, lowers the profile of the holder's UA in proportion to its intrigue stat. Holders
 * without a UA unit are unaffected.
 */
namespace Assets.Code
{
    public class T_Stealthy : Trait
    {
        public T_Stealthy()
        {
        }

        public override string getName()
        {
            return "Stealthy";
        }

        public override string getDesc()
        {
            // The description reads the rate from World.staticMap, while turnTick reads it from
            // the person's own map.
            return "Loses " + World.staticMap.param.trait_stealthyProfilePerIntriguePoint + " profile per point of intrigue every turn";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);
            if (p.unit is UA) 
            {
                UA ua=p.unit as UA;
                // Example: intrigue 3 with a rate of 0.5 gives a change of 1.5, which is
                // subtracted from profile. An intrigue of 0 gives no change.
                double change = ua.getStatIntrigue() * p.map.param.trait_stealthyProfilePerIntriguePoint;
                ua.addProfile(-change);
            }
        }

        public override int[] getTags()
        {
            return new int[] { };
        }
    }
}
