/*
 * Adds power_storiesInDreamsAmount madness to any human settlement, as a one-shot property change
 * labelled Stories in Dreams.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_StoriesToldInDreams : Power
    {
        public P_StoriesToldInDreams(Map map) : base(map) { }

        public override string getName() { return "Stories Told In Dreams"; }

        public override string getDesc()
        {
            return "Increases the <b>madness</b> in a location by " + map.param.power_storiesInDreamsAmount +"%";
        }

        public override Sprite getIconFore() { return map.world.iconStore.madness; }

        public override bool validTarget(Unit unit) { return false; }

        /// <summary>
        /// Only the settlement type is checked, not the current madness level, so the power can be
        /// cast on the same place again and again.
        /// </summary>
        public override bool validTarget(Location loc) { return loc.settlement is SettlementHuman; }

        public override int getCost() { return map.param.power_storiesInDreamsCost; }

        public override void cast(Location loc)
        {
            base.cast(loc);
            Property.addToPropertySingleShot("Stories in Dreams", Property.standardProperties.MADNESS, map.param.power_storiesInDreamsAmount, loc);
        }

        public override string getFlavour() { return "Even asleep, the insane stories continue, their disjointed plots and nonsensical characters invading their consciousnesses at all times"; }

        public override string getRestrictionText() { return "Must be cast on a human settlement"; }
    }
}
