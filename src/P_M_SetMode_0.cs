/*
 * Offers a map-generator power that sets the God_MapGen's current mode to the number it was built
 * with. Its name, description and icon are all derived from that stored number. Casting costs
 * nothing, accepts any target and only writes god.mode, so whatever the generator does next
 * depends on the mode instance cast last.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_M_SetMode_0 : Power
    {
        public God_MapGen god;
        public int mode;
        //anyone, any location
        public P_M_SetMode_0(Map map, God_MapGen god, int i) : base(map)
        {
            this.god = god;
            this.mode = i;
        }

        public override string getName()
        {
            return "Mode: " + this.god.getModeName(mode);
        }

        public override string getDesc()
        {
            return "Sets mode to " + this.god.getModeName(mode);
        }

        public override Sprite getIconFore()
        {
            // The modes that have their own icon are tested in order. Farms serve both the
            // minor-settlement mode and the farm mode, and any other mode value falls back to the
            // take icon.
            if (this.mode == God_MapGen.MODE_ADD_HUMAN_CITY)
                return map.world.iconStore.cityCentre;
            else if (this.mode == God_MapGen.MODE_ADD_HUMAN_MINOR_SETTTLEMENT)
                return map.world.iconStore.farms;
            else if (this.mode == God_MapGen.MODE_ADD_POI_FARMS)
                return map.world.iconStore.farms;
            else if (this.mode == God_MapGen.MODE_ADD_POI_FORT)
                return map.world.iconStore.fort;
            else if (this.mode == God_MapGen.MODE_ADD_POI_HOLY)
                return map.world.iconStore.cathedral;
            else if (this.mode == God_MapGen.MODE_ADD_POI_SEWER)
                return map.world.iconStore.sewers;
            else
                return map.world.iconStore.take ;
        }

        public override bool validTarget(Unit unit)
        {
            return true;
        }

        public override bool validTarget(Location loc)
        {
            return true;
        }

        public override int getCost()
        {
            return 0;
        }

        public override void cast(Location loc)
        {
            base.cast(loc);
            // The mode is overwritten rather than toggled, so casting the same mode twice leaves
            // it set.
            god.mode = mode;
        }

        public override string getFlavour()
        {
            return "";
        }

        public override string getRestrictionText()
        {
            return "";
        }
    }

}
