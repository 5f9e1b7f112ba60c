using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class SocialGroup
    {
        public SocialGroup(Map map)
        {
        }
        public DipRel getRel(SocialGroup soc)
        {
            throw new NotImplementedException();
        }
        public double currentMilitary;
        public Map map;
        public virtual string getName()
        {
            throw new NotImplementedException();
        }
        public List<Location> lastTurnLocs;
        public virtual Hex getCapitalHex()
        {
            throw new NotImplementedException();
        }
        public bool isGone()
        {
            throw new NotImplementedException();
        }
        public int index;
        public Color color;
        public double menace;
        public Color color2;
        public double maxMilitary;
        public string name;
        public bool isAtWar()
        {
            throw new NotImplementedException();
        }
        public virtual int[] getTags()
        {
            throw new NotImplementedException();
        }
        public int flagSigil;
        public virtual bool isDark()
        {
            throw new NotImplementedException();
        }
        public List<SocialGroup> getNeighbours()
        {
            throw new NotImplementedException();
        }
        public double data_highestAttackThreat;
        public Dictionary<int, DipRel> relations;
        public List<DipRel> getAllRelations()
        {
            throw new NotImplementedException();
        }
        public bool hasNormalDiplomacy()
        {
            throw new NotImplementedException();
        }
        public List<SocialGroup> lastTurnNeighbours;
        public static Color getViableColor()
        {
            throw new NotImplementedException();
        }
        public void takeLocationFromOther(SocialGroup soc, Location location)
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
