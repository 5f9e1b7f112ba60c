using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Set_City : SettlementHuman
    {
        public Set_City(Location location) : base(location)
        {
        }
        public int getLevel()
        {
            throw new NotImplementedException();
        }
        public static int LEVEL_CITY;
        public static int LEVEL_HAMLET;
        public static int LEVEL_METROPOLE;
        public static int LEVEL_TOWN;
        public static int LEVEL_VILLAGE;
            public override void humanTurnTick()
        {
            throw new NotImplementedException();
        }
    }
}
