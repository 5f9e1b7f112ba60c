using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Society : SocialGroup
    {
        // Identity, capital and people
        public bool isOphanimControlled;
        public bool isDarkEmpire;
        public bool isAlliance;
        /// <summary>
        /// Index of the capital location, -1 for none.
        /// </summary>
        public int capital = -1;
        public List<int> people = new List<int>();
        public List<Pr_HumanOutpost> outposts = new List<Pr_HumanOutpost>();
        public List<House> houses = new List<House>();
        public SocType socType = new SocType_Kingdom();
        /// <summary>
        /// A kingdom named after its capital, which may be null (the dark, the wanderers). Every
        /// society gets its noble houses here, since each new person joins one of them.
        /// </summary>
        public Society(Map map, Location location) : base(map)
        {
            if (location != null)
            {
                capital = location.index;
                name = "Kingdom of " + location.shortName;
            }
            for (int i = 0; i < 3; i++)
            {
                House house = new House(map);
                int landmass = -1;
                if (location != null)
                {
                    landmass = map.landmassID[location.hex.x][location.hex.y];
                }
                house.name = TextStore.getLocName(map, landmass);
                house.background = Eleven.random.Next(map.world.textureStore.houseBackgrounds.Count);
                map.houses.Add(house);
                houses.Add(house);
            }
        }
        /// <summary>
        /// The ruler of the capital, or null.
        /// </summary>
        public Person getSovreign()
        {
            Location loc = getCapital();
            if (loc == null)
            {
                return null;
            }
            return loc.person();
        }
        /// <summary>
        /// The capital while this society still holds it, else null.
        /// </summary>
        public Location getCapital()
        {
            if (capital == -1)
            {
                return null;
            }
            Location loc = map.locations[capital];
            if (loc.soc != this)
            {
                return null;
            }
            return loc;
        }
        public override Hex getCapitalHex()
        {
            Location loc = getCapital();
            if (loc == null)
            {
                return null;
            }
            return loc.hex;
        }
        public override string getName()
        {
            return name;
        }

        // Actions, relations and the turn
        public AN actionUnderway;
        public double data_highestInternationalTension;
        public int actionProgress;
        public List<AN> actions;
        public bool cachedGone;
        public List<KillOrder> killOrders;
        public Dictionary<int, AN_RazeSubsettlement> razeActions;
        public void triggerCivilWar(List<Location> nearbyShadowLocs = null)
        {
            throw new NotImplementedException();
        }
        public bool checkIsGone()
        {
            throw new NotImplementedException();
        }
        public override bool hasEnthralled()
        {
            throw new NotImplementedException();
        }
        public override bool hasNormalDiplomacy()
        {
            throw new NotImplementedException();
        }
        public override bool hostileTo(Unit u)
        {
            throw new NotImplementedException();
        }
        public override void turnTick()
        {
            throw new NotImplementedException();
        }
    }
}
