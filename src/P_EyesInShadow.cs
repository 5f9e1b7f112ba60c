/*
 * Power costing 2 that marks one subsettlement of a settlement as infiltrated.
 * validTarget(Location) and cast apply the same test, so a valid target always has a subsettlement
 * for cast to mark; units are never valid targets.
 */
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Infiltrates one point of interest of a settlement that has no infiltration yet, as
    /// P_WhatTheGameBrings does, but at a fixed cost.
    /// </summary>
    public class P_EyesInShadow : Power
    {
        public P_EyesInShadow(Map map) : base(map)
        {
        }

        public override string getName()
        {
            return "Eyes in Shadow";
        }

        public override string getDesc()
        {
            return "Infiltrates a point of interest in the selected settlement, as though one of your agents had done so.";
        }

        public override string getFlavour()
        {
            return "In every town there are those who dream of her, and wake with their eyes changed. They open doors that should stay shut, and speak to those who should not be welcomed.";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.infiltrate;
        }

        public override string getRestrictionText()
        {
            return "Must be cast on a settlement with no infiltration";
        }

        public override int getCost()
        {
            return 2;
        }

        public override bool validTarget(Unit unit)
        {
            return false;
        }

        public override bool validTarget(Location loc)
        {
            // Any non-zero infiltration on the settlement rules it out, as does a location with no
            // settlement.
            if (loc.settlement == null || loc.settlement.infiltration != 0)
            {
                return false;
            }
            foreach (Subsettlement sub in loc.settlement.subs)
            {
                // Subsettlements that cannot be infiltrated, or already are, do not qualify; a
                // settlement with none left is invalid.
                if (sub.canBeInfiltrated() && !sub.infiltrated)
                {
                    return true;
                }
            }
            return false;
        }

        public override void cast(Location loc)
        {
            base.cast(loc);
            foreach (Subsettlement sub in loc.settlement.subs)
            {
                if (sub.canBeInfiltrated() && !sub.infiltrated)
                {
                    sub.infiltrated = true;
                    // Returning after the first match infiltrates only one subsettlement per cast,
                    // the earliest that qualifies in subs order.
                    return;
                }
            }
        }
    }
}
