using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Location
    {
        public Location(Map map, Hex hex, bool flag)
        {
        }
        public Settlement settlement;
        public SocialGroup soc;
        public List<Property> properties;
        public Person person()
        {
            throw new NotImplementedException();
        }
        public Hex hex;
        public double getStandardPropertyLevel(Property.standardProperties standardProperties)
        {
            throw new NotImplementedException();
        }
        public int index;
        public Map map;
        public List<Unit> units;
        public string getName(bool useArticle = false)
        {
            throw new NotImplementedException();
        }
        public Location[] getNeighbours()
        {
            throw new NotImplementedException();
        }
        public string shortName;
        public double getShadow()
        {
            throw new NotImplementedException();
        }
        public bool isOcean;
        public List<Challenge> GetChallenges()
        {
            throw new NotImplementedException();
        }
        public List<Link> links;
        public bool isCoastal;
        public bool isMajor;
        public Province province;
        public List<Hex> territory;
        public bool isWatched;
        public string name;
        public Sprite getSprite()
        {
            throw new NotImplementedException();
        }
        public void populateStandardChallenges()
        {
            throw new NotImplementedException();
        }
        public bool isForSocieties;
    }
}
