/*
 * Gives a one-off gold grant when the trait is acquired. The per-turn tick adds nothing beyond the
 * base call.
 */
namespace Assets.Code
{
    public class T_WealthBegetsWealth : Trait
    {
        public T_WealthBegetsWealth()
        {
        }

        public override string getName()
        {
            return "Wealth Begets Wealth";
        }

        public override string getDesc()
        {
            return "When this trait is first acquired, gain " + World.staticMap.param.trait_wealthBegetsWealthAmount + " <b>gold</b>";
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
            // The amount is read from the person's map parameters at the moment of acquisition and
            // added to any gold they already hold.
            person.gold += person.map.param.trait_wealthBegetsWealthAmount;
        }

        public override int[] getTags()
        {
            // Tagged as gold, unlike most traits here, which return no tags.
            return new int[] { Tags.GOLD };
        }

    }
}
