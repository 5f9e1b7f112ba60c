/*
 * Single-level trait that pays out gold once. onAcquire adds the map parameter
 * trait_manOfMeansAmount to the person's gold, and getDesc reads the same parameter through
 * World.staticMap so the text names the amount.
 */
namespace Assets.Code
{
    public class T_ManOfMeans : Trait
    {
        public T_ManOfMeans()
        {
        }

        public override string getName()
        {
            return "Man of Means";
        }

        public override string getDesc()
        {
            return "When this trait is first acquired, gain " + World.staticMap.param.trait_manOfMeansAmount.ToString() + " <b>gold</b>";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);
        }

        public override void onAcquire(Person person)
        {
            base.onAcquire(person);

            // A plain addition with no cap on the resulting gold; turnTick adds nothing beyond the
            // base.
            person.gold += person.map.param.trait_manOfMeansAmount;
        }

        public override int[] getTags()
        {
            return new int[]{Tags.GOLD};
        }
    }
}
