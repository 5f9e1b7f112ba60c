/*
 * Offers a free map-generator power that copies the map generator's buffer of strings into a new
 * list and hands it to the prefab store's save-map popup. Every unit and location is a valid
 * target, so the cast location is irrelevant.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class P_M_SaveMap : Power
    {
        public God_MapGen god;
        public int mode;
        //anyone, any location
        public P_M_SaveMap(Map map, God_MapGen god, int i) : base(map)
        {
            this.god = god;
            this.mode = i;
        }


        public override string getName()
        {
            return "Save map";
        }

        public override string getDesc()
        {
            return "Saves map to disk, in the same location as your saved games";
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

            // Copying into a new list gives the popup its own list object, so adding to or
            // clearing god.buffer afterwards does not change what it received.
            List<string> list = new List<string>();
            list.AddRange(god.buffer);
            map.world.prefabStore.popSaveMap(list);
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
