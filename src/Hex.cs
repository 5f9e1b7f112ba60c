using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// One cell of the map grid, map.grid[x][y]. location is the location standing on this cell, if
    /// any; locationIndex is the location whose territory holds it (-1 until territory is
    /// assigned).
    /// </summary>
    public class Hex
    {
        public enum terrainType { ARID, DESERT, DRY, SNOW, ARCTIC, DRYCOLD, GRASS, HIGHLAND, JUNGLE, SWAMP, PLAINS, SEA, TUNDRA, VOLCANO }
        public Location location;
        public int x;
        public int y;
        public Hex.terrainType terrain;
        public float transientTempDelta;
        public bool isMountain;
        public Cloud_Fog cloud;
        public Map map;
        public float purity = 1;
        public int volcanicDamage;
        public bool isForest;
        public bool isHills;
        public SocialGroup owner;
        public int locationIndex = -1;

        public Hex(Map map, int x, int y)
        {
            this.map = map;
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// The climate's temperature plus the temporary shift magic and monsters add.
        /// </summary>
        public double getTemperature()
        {
            return map.tempMap[x][y] + transientTempDelta;
        }

        /// <summary>
        /// 0 at sea. On land it is highest at temperature 0.5 and falls to 0 at 0 or 1; humidity
        /// away from 0.5 costs up to half of it, coasts add map_coastalHabBonus, mountains halve it
        /// and volcanic damage takes its percentage off.
        /// </summary>
        public double getHabilitability()
        {
            if (!map.landmass[x][y])
            {
                return 0;
            }
            double hab = 1 - 2 * Math.Abs(getTemperature() - 0.5);
            hab *= 1 - Math.Abs(map.humidityMap[x][y] - 0.5);
            foreach (int[] n in map.getNeighbours(x, y))
            {
                if (!map.landmass[n[0]][n[1]])
                {
                    hab += map.param.map_coastalHabBonus;
                    break;
                }
            }
            if (isMountain)
            {
                hab *= 0.5;
            }
            if (volcanicDamage > 0)
            {
                hab *= 1 - volcanicDamage / 100.0;
            }
            return Math.Max(0, Math.Min(1, hab));
        }

        /// <summary>
        /// The temporary temperature shift fades back towards 0 by map_tempTemperatureReversion a
        /// turn.
        /// </summary>
        public void turnTick()
        {
            float step = (float)map.param.map_tempTemperatureReversion;
            if (transientTempDelta > step)
            {
                transientTempDelta -= step;
            }
            else if (transientTempDelta < -step)
            {
                transientTempDelta += step;
            }
            else
            {
                transientTempDelta = 0;
            }
        }

        public string getName()
        {
            if (location != null)
            {
                return location.getName();
            }
            return terrain.ToString();
        }
    }
}
