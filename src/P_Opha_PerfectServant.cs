/*
 * Turns a non-commandable hero from a city perfected by Ophanim into a player agent. validTarget
 * checks, in order: the agent cap, the remaining enthrallments, that the unit is an uncommanded
 * UAG without T_ChosenOne, and that its home settlement is human with ophanimTakeOver set. cast
 * marks the agent corrupted, registers it with the overmind and spends one enthrallment.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_Opha_PerfectServant : Power
    {

        public P_Opha_PerfectServant(Map map) : base(map) { }

        public override string getName() { return "Perfect Servant"; }

        public override string getDesc()
        {
            return "Takes control of a hero whose city has been perfected by Ophanim";
        }

        public override string getFlavour() { return "The mind slowly grows blank, filled with nothing but the God's voice. Speaking in a language no human could pronounce, yet entirely intelligible, it commands without consideration that any might disobey."; }

        public override string getRestrictionText() { return "Must target a hero whose city is perfected by Ophanim. Requires a recruitment point and a free agent slot"; }

        public override Sprite getIconFore() { return map.world.iconStore.ophanimPerfectServant; }

        public override bool validTarget(Unit unit)
        {
            // When nEnthralled has reached the cap, no hero is valid, whatever the target.
            if (map.overmind.nEnthralled >= map.overmind.getAgentCap())
            {
                return false;
            }
            if (map.overmind.availableEnthrallments <= 0)
            {
                return false;
            }
            if (unit is UAG && !unit.isCommandable())
            {
                foreach(Trait t in ((UAG)unit).person.traits)
                {
                    if (t is T_ChosenOne)
                    {
                        return false;
                    }
                }

                // homeLocation is used as an index into map.locations.
                Location home = map.locations[((UAG)unit).homeLocation];
                if(home.settlement is SettlementHuman && ((SettlementHuman)home.settlement).ophanimTakeOver)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        public override bool validTarget(Location loc) { return false; }

        public override int getCost() { return map.param.power_opha_perfectServantCost; }

        public override void cast(Unit u)
        {
            base.cast(u);
            if(u is UAG)
            {
                UAG agent = (UAG)u;
                // cast does not repeat validTarget's checks, so it relies on being called only on
                // a target that validTarget accepted.
                agent.corrupted = true;
                
                map.overmind.agents.Add(agent);
                map.overmind.availableEnthrallments--;
                // Clearing the task drops whatever the hero was doing and leaves it idle for its
                // new controller.
                agent.task = null;
            }
        }
    }
}
