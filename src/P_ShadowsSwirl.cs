/*
 * Raises a settlement's shadow by 0.3, clamped to 1.0, for a fixed cost of 2.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_ShadowsSwirl : Power
    {
        public P_ShadowsSwirl(Map map) : base(map) { }

        public override string getName() { return "Shadows Swirl"; }

        public override string getDesc()
        {
            return "Boosts the shadow in selected location by 30%. This progresses you towards victory, with enshadowed locations counting towards you conquered areas. Shadow will spread slowly to neighbouring locations.";
        }

        public override Sprite getIconFore() { return map.world.iconStore.enshadow; }

        public override bool validTarget(Unit unit) { return false; }

        public override bool validTarget(Location loc)
        {
            // Locations without a settlement are refused, and so are settlements already exactly
            // at 1.0. Any lower value passes.
            if (loc.settlement == null || loc.settlement.shadow == 1.0)
            {
                return false;
            }
            return true;
        }

        public override int getCost() { return 2; }

        public override void cast(Location loc)
        {
            base.cast(loc);
            loc.settlement.shadow += 0.3;
            // The clamp is applied after adding: 0.8 becomes 1.1 and is cut back to 1. The cap is
            // therefore never exceeded, and validTarget then refuses that settlement.
            if (loc.settlement.shadow > 1.0)
            {
                loc.settlement.shadow = 1;
            }
        }

        public override string getFlavour() { return "Darkness begins the fall"; }

        public override string getRestrictionText() { return "Must be cast on a settlement with shadow < 100%"; }
    }
}
