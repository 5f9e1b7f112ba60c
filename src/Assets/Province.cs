/*
 * Holds one map province: its core hex coordinates, name, index, member location indices, capital
 * and sea flag.
 */
using System.Collections.Generic;

namespace Assets
{
    namespace Code
    {
        public class Province
        {
            public Map map;
            public int coreHexX;
            public int coreHexY;
            /// <summary>
            /// Resolved through map.grid on each access from the stored coordinates, not kept as a
            /// Hex reference.
            /// </summary>
            public Hex coreHex { get { return map.grid[coreHexX][coreHexY]; } }
            public string name;
            public int index;
            public List<int> locations = new List<int>();
            /// <summary>
            /// Stays -1 until a capital is assigned.
            /// </summary>
            public int capital = -1;
            public bool isSea = false;
            public float cr = (float)Eleven.random.NextDouble();
            public float cg = (float)Eleven.random.NextDouble();
            public float cb = (float)Eleven.random.NextDouble();
            public Province(Hex hex)
            {
                map = hex.map;
                coreHexX = hex.x;
                coreHexY = hex.y;
            }
        }
    }
}
