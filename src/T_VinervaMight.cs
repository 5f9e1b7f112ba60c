/*
 * Grants a might bonus that shrinks as the trait's level grows, but only while buffTurns is
 * positive. When the buff has run out, the trait gives a -1 might penalty. Each turn tick lowers
 * buffTurns by one, stopping at zero. Nothing in this class raises it.
 */
namespace Assets.Code
{
    public class T_VinervaMight : Trait
    {

        public int buffTurns=0;
        public T_VinervaMight()
        {
        }

        public override string getName()
        {
            return "Vinerva's Gift of Might";
        }

        public override string getDesc()
        {
            // The description calls getMightChange, so it shows the value currently in effect.
            return "While under the influence of Vinerva's Gift, this unit will initially gain significant might increases. Sadly, the effects diminish, but the craving grows ever stronger, until the hero is consumed only by a need for more. (Currently taken " + this.level.ToString() + " times, buff has "+this.buffTurns.ToString() +" turns left, now granting " +this.getMightChange().ToString() + " <b>might</b>)";
        }
        public override void turnTick(Person p)
        {
            base.turnTick(p);
            // The guard stops the count at 0 rather than letting it go negative.
            if (buffTurns> 0)
            {
                buffTurns--;
            }
        }

        public override int getMaxLevel()
        {
            return 5;
        }

        public override int getMightChange()
        {
            if (this.buffTurns <= 0)
            {
                return -1;
            }
            // The table is indexed by level - 1. Levels 1 to 5 give 4, 3, 2, 2 and 1. The entries
            // for levels 6 and 7 lie past the maximum level of 5.
            int[] contexts = { 4, 3, 2, 2, 1, 1, 0 };
            if (this.level - 1 < contexts.Length)
            {
                return contexts[this.level - 1];
            }
            // Any level whose index falls past the table's end gets the same -1 as an expired
            // buff.
            return -1;
        }

        public override int[] getTags()
        {
            return new int[] { Tags.MIGHT };
        }

    }
}
