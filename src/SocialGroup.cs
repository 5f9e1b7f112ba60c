using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class SocialGroup
    {
        // Identity and territory
        public Map map;
        public List<Location> lastTurnLocs = new List<Location>();
        /// <summary>
        /// A running count over the game, not a list position: gone groups leave map.socialGroups.
        /// </summary>
        public int index;
        public Color color;
        public Color color2;
        public string name;
        public int flagSigil;
        /// <summary>
        /// Registers the group in map.socialGroups under the next index.
        /// </summary>
        public SocialGroup(Map map)
        {
            this.map = map;
            index = map.socialGroupIndexCount;
            map.socialGroupIndexCount++;
            map.socialGroups.Add(this);
            color = getViableColor();
            color2 = getViableColor();
            flagSigil = Eleven.random.Next(map.world.textureStore.flagSigils.Count);
        }
        public virtual string getName()
        {
            return name;
        }
        public virtual Hex getCapitalHex()
        {
            return null;
        }
        /// <summary>
        /// A group's own tag is its index + 20000.
        /// </summary>
        public virtual int[] getTags()
        {
            return new int[] { index + 20000 };
        }
        public virtual bool isDark()
        {
            return false;
        }
        /// <summary>
        /// A random colour that is neither near black (the dark's colour) nor near white.
        /// </summary>
        public static Color getViableColor()
        {
            float r;
            float g;
            float b;
            do
            {
                r = (float)Eleven.random.NextDouble();
                g = (float)Eleven.random.NextDouble();
                b = (float)Eleven.random.NextDouble();
            } while (r + g + b < 0.6f || r + g + b > 2.4f);
            return new Color(r, g, b);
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
