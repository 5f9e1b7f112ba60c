using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Society : SocialGroup
    {
        public Society(Map map, Location location) : base(map)
        {
        }
        public bool isOphanimControlled;
        public Person getSovreign()
        {
            throw new NotImplementedException();
        }
        public bool isDarkEmpire;
        public Location getCapital()
        {
            throw new NotImplementedException();
        }
        public bool isAlliance;
        public int capital;
        public virtual string getName()
        {
            throw new NotImplementedException();
        }
        public List<int> people;
        public void triggerCivilWar(List<Location> nearbyShadowLocs = null)
        {
            throw new NotImplementedException();
        }
        public AN actionUnderway;
        public double data_highestInternationalTension;
        public int actionProgress;
        public List<Pr_HumanOutpost> outposts;
        public List<House> houses;
        public List<AN> actions;
        public bool cachedGone;
        public bool checkIsGone()
        {
            throw new NotImplementedException();
        }
        public House houseOrc;
        public List<KillOrder> killOrders;
        public Dictionary<int, AN_RazeSubsettlement> razeActions;
        public SocType socType;
        public virtual bool hasEnthralled()
        {
            throw new NotImplementedException();
        }
        public virtual bool hasNormalDiplomacy()
        {
            throw new NotImplementedException();
        }
        public virtual bool hostileTo(Unit u)
        {
            throw new NotImplementedException();
        }
        public virtual void turnTick()
        {
            throw new NotImplementedException();
        }
    }
}
