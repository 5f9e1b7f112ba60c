/*
 * Single-level trait that lowers security in cities. getSecurityChange returns minus
 * trait_nobleConnectionsSecDecrease when the settlement is a Set_City, and 0 for any other human
 * settlement.
 */
namespace Assets.Code
{
    public class T_NobleConnections : Trait
    {
        public T_NobleConnections()
        {
        }

        public override string getName()
        {
            return "Noble Connections";
        }

        public override string getDesc()
        {
            return "While in a city, that location loses " + World.staticMap.param.trait_nobleConnectionsSecDecrease.ToString() + " <b>security</b>";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override int getSecurityChange(Unit u, SettlementHuman settlementHuman)
        {
            // The unit argument is not consulted; only the settlement's type decides the result.
            if (settlementHuman is Set_City)
            {
                return -World.staticMap.param.trait_nobleConnectionsSecDecrease;
            }
            return 0;
        }

        public override int[] getTags()
        {
            return new int[0];
        }
    }
}
