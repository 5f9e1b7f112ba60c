/*
 * Abstract base for these agents: new persons are embedded in the society, corrupted ones become
 * commandable, and deaths after map burn-in add to the fallen-hero panic.
 */
using UnityEngine;

namespace Assets.Code
{
    public abstract class UAG : UA
    {
        public UAG(Location loc, Society sg) : base(loc, sg)
        {
            // Only the constructor that creates a new person embeds it; the overload taking an
            // existing person skips this.
            person.embedIntoSociety();
        }
        public UAG(Location loc, Society sg, Person p) : base(loc, sg, p)
        {
        }

        public override bool isCommandable()
        {
            if (corrupted)
            {
                return true;
            }
            return base.isCommandable();
        }

        public override void die(Map map, string v, Person killer = null)
        {
            base.die(map, v, killer);
            // Deaths before burn-in completes leave the panic unchanged.
            if (map.burnInComplete)
            {
                map.overmind.panicHeroesFallen += map.param.panic_fallenHero;
            }
        }
    }
}
