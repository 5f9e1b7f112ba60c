/*
 * Single-level trait that, on acquisition, gives the person one item drawn by
 * Item.getItemFromPool3 for the person's map. turnTick adds nothing beyond the base.
 */
namespace Assets.Code
{
    public class T_PricelessGifts : Trait
    {
        public T_PricelessGifts()
        {
        }

        public override string getName()
        {
            return "Priceless Gift";
        }

        public override string getDesc()
        {
            return "When this trait is first acquired, gain an artefact level item";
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

            // Runs after base.onAcquire, so the base handling is done before the item is gained.
            person.gainItem(Item.getItemFromPool3(person.map, -1), false);
        }

        public override int[] getTags()
        {
            return new int[]{Tags.GOLD};
        }
    }
}
