using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// A place on the map, standing on one hex and holding the hexes of its territory. Its index is
    /// its position in map.locations, which the creator adds it to.
    /// </summary>
    public class Location
    {
        public Settlement settlement;
        public SocialGroup soc;
        public List<Property> properties = new List<Property>();
        public Hex hex;
        public int index;
        public Map map;
        public List<Unit> units = new List<Unit>();
        public string shortName;
        public bool isOcean;
        public List<Link> links = new List<Link>();
        public bool isCoastal;
        public bool isMajor;
        public Province province;
        public List<Hex> territory = new List<Hex>();
        public bool isWatched;
        public string name;
        public bool isForSocieties;
        /// <summary>
        /// What agents and armies can do here, as populateStandardChallenges last built it.
        /// </summary>
        public List<Challenge> challenges = new List<Challenge>();

        public Location(Map map, Hex hex, bool isOcean)
        {
            this.map = map;
            this.hex = hex;
            this.isOcean = isOcean;
            index = map.locations.Count;
        }

        /// <summary>
        /// The ruler of the human settlement here, or null.
        /// </summary>
        public Person person()
        {
            SettlementHuman sh = settlement as SettlementHuman;
            if (sh == null)
            {
                return null;
            }
            return sh.ruler;
        }

        /// <summary>
        /// Charge of the first property of that type here, or 0.
        /// </summary>
        public double getStandardPropertyLevel(Property.standardProperties standardProperties)
        {
            foreach (Property p in properties)
            {
                if (p.getPropType() == standardProperties)
                {
                    return p.charge;
                }
            }
            return 0;
        }

        /// <summary>
        /// The settlement's name when there is one ("the City of X" with the article), else the
        /// location's own name.
        /// </summary>
        public string getName(bool useArticle = false)
        {
            if (settlement == null)
            {
                return name;
            }
            if (useArticle)
            {
                return "the " + settlement.getName();
            }
            return settlement.getName();
        }

        public Location[] getNeighbours()
        {
            Location[] reply = new Location[links.Count];
            for (int i = 0; i < links.Count; i++)
            {
                reply[i] = links[i].other(this);
            }
            return reply;
        }

        /// <summary>
        /// The settlement's shadow; a place without a settlement holds none.
        /// </summary>
        public double getShadow()
        {
            if (settlement == null)
            {
                return 0;
            }
            return settlement.shadow;
        }

        /// <summary>
        /// Each property's pending influences become its change for the turn: summed into
        /// deltaCharge and added to charge, then kept as lastTurnInfluences while a new list
        /// gathers the next turn's. A property left at or below zero goes, unless it holds on at
        /// zero (deleteOnZero false).
        /// </summary>
        public void applyPropertyInfluences()
        {
            foreach (Property p in new List<Property>(properties))
            {
                p.deltaCharge = 0;
                foreach (ReasonMsg r in p.influences)
                {
                    p.deltaCharge += r.value;
                }
                p.charge += p.deltaCharge;
                p.lastTurnInfluences = p.influences;
                p.influences = new List<ReasonMsg>();
                if (p.charge <= 0)
                {
                    if (p.deleteOnZero())
                    {
                        properties.Remove(p);
                        p.endProperty();
                    }
                    else
                    {
                        p.charge = 0;
                    }
                }
            }
        }

        public List<Challenge> GetChallenges()
        {
            return challenges;
        }

        /// <summary>
        /// Rebuilds the list: the settlement's own challenges, its points of interest', those set
        /// by events, the properties', then what each unit here adds.
        /// </summary>
        public void populateStandardChallenges()
        {
            challenges = new List<Challenge>();
            if (settlement != null)
            {
                challenges.AddRange(settlement.getChallenges());
                foreach (Subsettlement sub in settlement.subs)
                {
                    challenges.AddRange(sub.getChallenges());
                }
                challenges.AddRange(settlement.customChallenges);
            }
            foreach (Property p in properties)
            {
                List<Challenge> pChallenges = p.getChallenges();
                if (pChallenges != null)
                {
                    challenges.AddRange(pChallenges);
                }
            }
            foreach (Unit u in units)
            {
                u.addChallenges(this, challenges);
            }
        }

        public Sprite getSprite()
        {
            if (settlement == null)
            {
                return map.world.textureStore.clear;
            }
            return settlement.getSprite();
        }
    }
}
