/*
 * Targeting mode for creating an agent from an abstraction: only hex locations that pass the
 * abstraction's validTarget can be chosen, and a click there creates the agent.
 */
namespace Assets
{
    namespace Code
    {
        public class Sel_CreateAgent : Selector
        {
            public World world;
            public UAE_Abstraction agentAbstraction;
            public Sel_CreateAgent(World world, UAE_Abstraction abstr)
            {
                this.agentAbstraction = abstr;
                this.world = world;
            }

            public override string getName()
            {
                return "Enthralling: " + agentAbstraction.getName();
            }
            public override string getDesc()
            {
                return agentAbstraction.getRestrictions();
            }
            public override void onClick(Hex targetHex, Unit targettedUnit)
            {
                // The unit argument is ignored; only the clicked hex's location matters.
                if (targetHex != null && targetHex.location != null && agentAbstraction.validTarget(targetHex.location))
                {
                    agentAbstraction.createAgent(targetHex.location);
                }
                // Reset on every click, valid or not, which ends the mode.
                world.selector = null;
            }

            public override void cancel()
            {
                world.selector = null;
            }
            public override bool canTarget(Unit u)
            {
                // Units are never targets for this mode.
                return false;
            }
            public override bool canTarget(Hex hex)
            {
                // Hexes with no location are rejected before validTarget is called.
                if (hex.location == null)
                    return false;
                return agentAbstraction.validTarget(hex.location);
            }
        }
    }
}
