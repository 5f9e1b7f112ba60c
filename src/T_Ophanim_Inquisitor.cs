/*
 * Single-level trait that each turn, in a human settlement, finds the first Pr_Opha_Doubt at the
 * holder's location with a charge of at least 1. It adds a -3 "Inquisition" influence to that
 * doubt, removes one population, and sends the settlement to ruin if the population reaches zero.
 */
namespace Assets.Code
{
    public class T_Ophanim_Inquisitor : Trait
    {
        public T_Ophanim_Inquisitor()
        {
        }

        public override string getName()
        {
            return "Inquisitor";
        }

        public override string getDesc()
        {
            return "Decreases any existing Ophanim Doubt by 3% per turn while in the same location (net -1% after doubt's usual growth), but costs 1 population per turn";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            // p.unit is dereferenced without a null check, so the holder must have a unit.
            SettlementHuman sh = p.unit.location.settlement as SettlementHuman;

            if (sh != null)
            {
                foreach (Property pr in p.unit.location.properties)
                {
                    Pr_Opha_Doubt d = pr as Pr_Opha_Doubt;

                    // Doubt below 1 charge is ignored, and so is the population cost. The return
                    // after the first match means at most one doubt is influenced per turn.
                    if (d != null && pr.charge >= 1.0)
                    {
                        pr.influences.Add(new ReasonMsg("Inquisition", -3.0));

                        sh.population--;

                        if (sh.population <= 0)
                        {
                            // The holder is passed to fallIntoRuin along with the reason text.
                            sh.fallIntoRuin("Destroyed by the inquisition", p);
                        }

                        return;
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
