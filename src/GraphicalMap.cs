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
            throw new NotImplementedException();
        }
        public static Map map;
        public static void panTo(int n, int n2)
        {
            throw new NotImplementedException();
        }
        public static void panTo(Location loc)
        {
            throw new NotImplementedException();
        }
        public static Vector3 getLoc(Hex hex)
        {
            throw new NotImplementedException();
        }
        public static long lastMapChange;
        public static void panTo(Unit unit)
        {
            throw new NotImplementedException();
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
