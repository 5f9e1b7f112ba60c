/*
 * Makes the ruler at a faithful capital city hate combat and danger by setting both preferences to
 * -2. validTarget needs a person at the location, a Set_City that is its society's capital, and a
 * faith charge of at least 100. It also refuses a person who already holds -2 for both, so the
 * power cannot be cast on them again. The power costs nothing.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_Opha_WaitForCommand : Power
    {
        public P_Opha_WaitForCommand(Map map) : base(map) { }

        public override string getName() { return "Wait for command"; }

        public override string getDesc()
        {
            return "Causes a ruler of a faithful nation to utterly despise the concept of going to war, so they do not attack without a crusade being called by Ophanim.";
        }

        public override Sprite getIconFore() { return map.world.iconStore.ophanimWait; }

        public override bool validTarget(Unit unit) { return false; }

        public override bool validTarget(Location loc)
        {
            if(loc.person() == null)
            {
                return false;
            }
            // Only having both preferences at -2 blocks the target. A person with just one of them
            // at -2 can still be targeted and has the other set as well.
            if (loc.person().getPreferenceLevel(Tags.DANGER) == -2 && loc.person().getPreferenceLevel(Tags.COMBAT) == -2)
            {
                return false;
            }
            if (loc.settlement is Set_City && loc.soc is Society && ((Society)loc.soc).getCapital() == loc)
            {
                foreach (Property p in loc.properties)
                {
                    if (p is Pr_Opha_Faith)
                    {
                        if (p.charge >= 100)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            else { return false; }
        }

        public override int getCost() { return 0; }

        public override void cast(Location location)
        {
            base.cast(location);
            // The null check repeats validTarget's first test, because the person is read again at
            // cast time.
            if (location.person() != null)
            {
                location.person().setPreference(Tags.COMBAT, -2);
                location.person().setPreference(Tags.DANGER, -2);
            }
        }

        public override string getFlavour() { return "It is not given to men to choose the time for war. War, the holiest act of worship, comes only when Ophanim commands it"; }

        public override string getRestrictionText() { return "Must be cast on a city with <b>Ophanim's Faith</b> > 100% on a human capital city"; }
    }
}
