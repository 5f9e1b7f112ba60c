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
        public int capital;
        public List<int> people;
        public List<Pr_HumanOutpost> outposts;
        public List<House> houses;
        public SocType socType;
        public Society(Map map, Location location) : base(map)
        {
        }
        public Person getSovreign()
        {
            throw new NotImplementedException();
        }
        public Location getCapital()
        {
            throw new NotImplementedException();
        }
        public override string getName()
        {
            throw new NotImplementedException();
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
