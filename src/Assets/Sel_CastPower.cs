/*
 * Targeting mode for casting a power: it reports the power's name and restrictions, and on click
 * casts at a valid unit or, failing that, at the clicked hex's location.
 */
namespace Assets
{
    namespace Code
    {
        public class Sel_CastPower : Selector
        {
            public World world;
            public Power power;
            public Sel_CastPower(World world, Power power)
            {
                this.power = power;
                this.world = world;
            }

            public override string getName()
            {
                return "Casting: " + power.getName();
            }
            public override string getDesc()
            {
                return power.getRestrictionText();
            }
            public override void onClick(Hex targetHex, Unit targettedUnit)
            {
                // A valid unit target takes priority; the hex's location is tried only if the unit
                // is absent or invalid.
                if(targettedUnit!=null&&power.validTarget(targettedUnit))
                {
                    power.cast(targettedUnit);
                }
                else
                if (targetHex != null && targetHex.location != null && power.validTarget(targetHex.location))
                {
                    power.cast(targetHex.location);
                }
                // Cleared whether or not anything was cast, so every click ends this targeting
                // mode.
                world.selector = null;
            }

            public override void cancel()
            {
                world.selector = null;
            }
            public override bool canTarget(Unit u)
            {
                return power.validTarget(u);
            }
            public override bool canTarget(Hex hex)
            {
                // Hexes without a location are never targetable, which also keeps validTarget from
                // receiving null.
                if (hex.location == null)
                    return false;
                return power.validTarget(hex.location);
            }
        }
    }
}
