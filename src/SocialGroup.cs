using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class SocialGroup
    {
        // Identity and territory
        public Map map;
        public List<Location> lastTurnLocs;
        public int index;
        public Color color;
        public Color color2;
        public string name;
        public int flagSigil;
        public SocialGroup(Map map)
        {
        }
        public virtual string getName()
        {
            throw new NotImplementedException();
        }
        public virtual Hex getCapitalHex()
        {
            throw new NotImplementedException();
        }
        public virtual int[] getTags()
        {
            throw new NotImplementedException();
        }
        public virtual bool isDark()
        {
            throw new NotImplementedException();
        }
        public static Color getViableColor()
        {
            throw new NotImplementedException();
        }
        public void takeLocationFromOther(SocialGroup soc, Location location)
        {
            throw new NotImplementedException();
        }

        // Relations, war and the turn
        public double currentMilitary;
        public double menace;
        public double maxMilitary;
        public double data_highestAttackThreat;
        public Dictionary<int, DipRel> relations;
        public List<SocialGroup> lastTurnNeighbours;
        public DipRel getRel(SocialGroup soc)
        {
            throw new NotImplementedException();
        }
        public bool isGone()
        {
            throw new NotImplementedException();
        }
        public bool isAtWar()
        {
            throw new NotImplementedException();
        }
        public List<SocialGroup> getNeighbours()
        {
            throw new NotImplementedException();
        }
        public List<DipRel> getAllRelations()
        {
            throw new NotImplementedException();
        }
        public virtual bool hasNormalDiplomacy()
        {
            throw new NotImplementedException();
        }
        public virtual void turnTick()
        {
            throw new NotImplementedException();
        }
        public virtual bool hasEnthralled()
        {
            throw new NotImplementedException();
        }
        public virtual bool hostileTo(Unit u)
        {
            throw new NotImplementedException();
        }
    }
}
