using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public static class GraphicalMap
    {
        public static Hex selectedHex;
        public static Unit selectedUnit;
        public static void checkData()
        {
            throw new NotImplementedException();
        }
        public static void panTo(Hex hex)
        {
            panTo(hex.x, hex.y);
        }
        public static Map map;
        /// <summary>
        /// Centres the view on hex (x, y): the main camera moves over it at its own depth, when the
        /// scene has one, and the view counts as changed.
        /// </summary>
        public static void panTo(int n, int n2)
        {
            lastMapChange++;
            if (Camera.main == null)
            {
                return;
            }
            Vector3 loc = place(n, n2);
            Camera.main.transform.position = new Vector3(loc.x, loc.y, Camera.main.transform.position.z);
        }
        public static void panTo(Location loc)
        {
            panTo(loc.hex);
        }
        /// <summary>
        /// Where the hex lies on the map, one unit between neighbours in a row; odd rows sit half a
        /// hex to the right, and rows are √3/2 apart, so all six neighbours are one unit away.
        /// </summary>
        public static Vector3 getLoc(Hex hex)
        {
            return place(hex.x, hex.y);
        }

        private static Vector3 place(int x, int y)
        {
            return new Vector3(x + 0.5f * (y % 2), 0.866f * y, 0);
        }
        public static long lastMapChange;
        public static void panTo(Unit unit)
        {
            panTo(unit.location.hex);
        }
        public static void checkLoaded()
        {
            throw new NotImplementedException();
        }
        public static void purge()
        {
            throw new NotImplementedException();
        }
        public static World world;
    }
}
