/*
 * Plants a new Ophanim's Faith at a human settlement the player has already infiltrated.
 * validTarget refuses a settlement with zero infiltration and any location that already has a
 * Pr_Opha_Faith. So cast, which adds a fresh faith at charge 1, never stacks a second one through
 * this power.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_Opha_StartFaith : Power
    {
        public P_Opha_StartFaith(Map map) : base(map) { }

        public override string getName() { return "Start Faith"; }

        public override string getDesc()
        {
            return "Starts an Ophanim Faith at a location with 1% charge";
        }

        public override Sprite getIconFore() { return map.world.iconStore.ophanimLight; }

        public override bool validTarget(Unit unit) { return false; }

        public override bool validTarget(Location loc)
        {
            if (loc.settlement is SettlementHuman)
            {
                // Only exactly zero infiltration is refused, and any positive value passes.
                if (loc.settlement.infiltration == 0)
                {
                    return false;
                }
                foreach (Property p in loc.properties)
                {
                    if (p is Pr_Opha_Faith)
                    {
                        return false;
                    }
                }
                return true;
            }
            else { return false; }
        }

        public override int getCost() { return map.param.power_opha_faithCost; }

        public override void cast(Location loc)
        {
            base.cast(loc);
            Pr_Opha_Faith f = new Pr_Opha_Faith(loc);
            // Charge starts at 1. Peace and Order adds to it, and Theocracy and Wait for command
            // need 150 and 100 respectively.
            f.charge = 1;
            loc.properties.Add(f);
        }

        public override string getFlavour() { return "Slowly, the faithful take root, preaching their odd but joyous doctrines, and speaking of promises of safety, salvation and freedom from sin."; }

        public override string getRestrictionText() { return "Must be cast on a human settlement with infiltration > 0%"; }
    }
}
