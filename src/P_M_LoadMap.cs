/*
 * Offers a free map-generator power whose only effect, after the base Power cast, is to ask the
 * world's prefab store to open the list of saved maps. Every unit and every location is accepted,
 * so where it is cast makes no difference to what it does.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_M_LoadMap : Power
    {
        public God_MapGen god;
        public int mode;
        //anyone, any location
        public P_M_LoadMap(Map map, God_MapGen god, int i) : base(map)
        {
            this.god = god;
            this.mode = i;
        }


        public override string getName()
        {
            return "Load map";
        }

        public override string getDesc()
        {
            return "Loads an already saved map from disk. Do not use on a non-blank map";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.give;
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

            // This method reads no map data itself; choosing and loading a save is left to the
            // list the prefab store opens.
            map.world.prefabStore.popScrollSetMapSaves();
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
