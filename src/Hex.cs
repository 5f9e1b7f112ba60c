using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Hex
    {
        public enum terrainType { ARID, DESERT, DRY, SNOW, ARCTIC, DRYCOLD, GRASS, HIGHLAND, JUNGLE, SWAMP, PLAINS, SEA, TUNDRA, VOLCANO }
        public Location location;
        public int x;
        public int y;
        public Hex.terrainType terrain;
        public double getHabilitability()
        {
            throw new NotImplementedException();
        }
        public float transientTempDelta;
        public bool isMountain;
        public Cloud_Fog cloud;
        public Map map;
        public float purity;
        public int volcanicDamage;
        public double getTemperature()
        {
            throw new NotImplementedException();
        }
        public bool isForest;
        public bool isHills;
        public SocialGroup owner;
        public string getName()
        {
            throw new NotImplementedException();
        }
        public int locationIndex;
    }
}
