/*
 * Single-level trait that each turn raises the shadow of the human settlement at its holder's
 * location by 0.01, stopping at 1.0. Locations without a human settlement are unaffected.
 */
namespace Assets.Code
{
    public class T_Snake_Enshadower : Trait
    {
        public T_Snake_Enshadower()
        {
        }

        public override string getName()
        {
            return "The Dying Light";
        }

        public override string getDesc()
        {
            return "When in a human settlement, increase <b>shadow</b> by 1% per turn";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);

            Location l = p.getLocation();

            SettlementHuman sh = l.settlement as SettlementHuman;

            if (sh != null)
            {
                // Settlements already at full shadow are skipped. A value of 0.995 would reach
                // 1.005 and is clamped to 1.0.
                if (sh.shadow < 1.0)
                {
                    sh.shadow += 0.01;

                    if (sh.shadow > 1.0)
                    {
                        sh.shadow = 1.0;
                    }
                }
            }
        }

        public override int[] getTags()
        {
            return new int[0];
        }
    }
}
