/*
 * Heals war devastation at a human settlement that already holds Ophanim's Faith, and grows that
 * faith. validTarget requires a devastation level at or above power_opha_orderDevastationReq and
 * also a Pr_Opha_Faith property. cast applies a one-shot devastation reduction and then adds
 * power_opha_orderFaithGrow to the faith charge.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_Opha_PeaceAndOrder : Power
    {
        public P_Opha_PeaceAndOrder(Map map) : base(map) { }

        public override string getName() { return "Peace and Order"; }

        public override string getDesc()
        {
            return "Increases the level of an existing <b>Ophanim's Faith</b> in a location by " + map.param.power_opha_orderFaithGrow + "%, by healing the <b>devastation</b> caused by war (up to " + map.param.power_opha_orderDevastationHeal + "%), converting the people to the cause of their new benefactor";
        }

        public override Sprite getIconFore() { return map.world.iconStore.ophanimPeaceAndOrder; }

        public override bool validTarget(Unit unit) { return false; }

        public override bool validTarget(Location loc)
        {
            if (loc.settlement is SettlementHuman)
            {
                // When devastation is below the threshold, the faith check is skipped entirely.
                if (loc.getStandardPropertyLevel(Property.standardProperties.DEVASTATION) < map.param.power_opha_orderDevastationReq)
                {
                    return false;
                }
                else
                {
                    foreach (Property p in loc.properties)
                    {
                        if (p is Pr_Opha_Faith)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            else { return false; }
        }

        public override int getCost() { return map.param.power_opha_orderCost; }

        public override void cast(Location loc)
        {
            base.cast(loc);
            // The heal amount is negated, so the single-shot change lowers devastation rather than
            // raising it.
            Property.addToPropertySingleShot("Ophanim's Grace", Property.standardProperties.DEVASTATION, -map.param.power_opha_orderDevastationHeal, loc);
            // Every Pr_Opha_Faith on the location is raised, so a location holding two would grow
            // both. No upper limit is put on charge in this method.
            foreach (Property p in loc.properties)
            {
                if (p is Pr_Opha_Faith)
                {
                    p.charge += map.param.power_opha_orderFaithGrow;
                }
            }
        }

        public override string getFlavour() { return "The power of the Light to rebuild and reknit the damage buildings its unmatched, and the people watch the miracle in wonder and awe, as the faithful usher in a golden age for all to partake in"; }

        public override string getRestrictionText() { return "Requires an existing Ophanim Faith modifier and <b>devastation</b> > " + map.param.power_opha_orderDevastationReq + "%"; }
    }
}
