/*
 * A human settlement named after its location that sorts itself into one of five levels by
 * comparing its population against the thresholds in map.param.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// A Settlement class representing a city, the seat of a major location.
namespace Assets.Code
{
    /// <summary>
    /// Starts with its palace, library and market, and docks when the location is coastal.
    /// </summary>
    public class Set_City : SettlementHuman
    {
        /// <summary>
        /// Levels rise with population, from 1 for a hamlet to 5 for a metropole; getLevel returns
        /// one of these.
        /// </summary>
        public static int LEVEL_METROPOLE = 5;
        public static int LEVEL_CITY = 4;
        public static int LEVEL_TOWN = 3;
        public static int LEVEL_VILLAGE = 2;
        public static int LEVEL_HAMLET = 1;

        public Set_City(Location location) : base(location)
        {
            this.name = "City of " + location.shortName;
            this.isHuman = true;
            this.subs.Add(new Sub_City(this));
            this.subs.Add(new Sub_Library(this));
            this.subs.Add(new Sub_Market(this));
            if (location.isCoastal)
            {
                this.subs.Add(new Sub_Docks(this));
            }
        }

        /// <summary>
        /// Tests the thresholds from highest down and returns the first one met, so they must
        /// descend. With village 100 and town 500, a population of 300 gives LEVEL_VILLAGE, and
        /// anything below 100 gives LEVEL_HAMLET.
        /// </summary>
        public int getLevel()
        {
            if (this.population >= map.param.city_level_metropole)
            {
                return LEVEL_METROPOLE;
            }
            else if (this.population >= map.param.city_level_city)
            {
                return LEVEL_CITY;
            }
            else if (this.population >= map.param.city_level_town)
            {
                return LEVEL_TOWN;
            }
            else if (this.population >= map.param.city_level_village)
            {
                return LEVEL_VILLAGE;
            }
            else
            {
                return LEVEL_HAMLET;
            }
        }

        public override void humanTurnTick()
        {
        }

        public override Sprite getSprite()
        {
            // Every city shows this same sprite, whatever its level.
            return location.map.world.textureStore.loc_city_venice;
        }
    }
}
