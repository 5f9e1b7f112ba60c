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

        // Relations, war and the turn
        public double currentMilitary;
        public double menace;
        public double maxMilitary;
        public double data_highestAttackThreat;
        public bool cachedGone;
        public Dictionary<int, DipRel> relations = new Dictionary<int, DipRel>();
        public List<SocialGroup> lastTurnNeighbours = new List<SocialGroup>();

        /// <summary>
        /// One DipRel is shared by both sides, keyed by the other side's index. The relation with
        /// itself exists too, and is never at war.
        /// </summary>
        public DipRel getRel(SocialGroup soc)
        {
            if (!relations.ContainsKey(soc.index))
            {
                DipRel rel = new DipRel(map, this, soc);
                relations.Add(soc.index, rel);
                if (soc != this)
                {
                    soc.relations.Add(index, rel);
                }
            }
            return relations[soc.index];
        }
        public bool isGone()
        {
            return cachedGone;
        }
        /// <summary>
        /// A group is gone once it holds no location. Gone is final: the group has then left
        /// map.socialGroups or will on its turn.
        /// </summary>
        public bool checkIsGone()
        {
            if (!cachedGone)
            {
                cachedGone = true;
                foreach (Location l in map.locations)
                {
                    if (l.soc == this)
                    {
                        cachedGone = false;
                        break;
                    }
                }
            }
            return cachedGone;
        }
        public bool isAtWar()
        {
            foreach (DipRel rel in relations.Values)
            {
                if (rel.state == DipRel.dipState.war)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The groups holding a location linked to one of ours, each once.
        /// </summary>
        public List<SocialGroup> getNeighbours()
        {
            List<SocialGroup> neighbours = new List<SocialGroup>();
            foreach (Location l in map.locations)
            {
                if (l.soc != this)
                {
                    continue;
                }
                foreach (Location l2 in l.getNeighbours())
                {
                    if (l2.soc != null && l2.soc != this && !neighbours.Contains(l2.soc))
                    {
                        neighbours.Add(l2.soc);
                    }
                }
            }
            return neighbours;
        }
        /// <summary>
        /// Relations with every other group, as a copy, so callers may declare war or peace while
        /// they walk it.
        /// </summary>
        public List<DipRel> getAllRelations()
        {
            List<DipRel> result = new List<DipRel>();
            foreach (DipRel rel in relations.Values)
            {
                if (rel.other(this) != this)
                {
                    result.Add(rel);
                }
            }
            return result;
        }
        public virtual bool hasNormalDiplomacy()
        {
            return true;
        }
        /// <summary>
        /// Takes the location over; a ruler there changes allegiance, unless The Alliance finds
        /// them too enshadowed to surrender, and then executes them.
        /// </summary>
        public void takeLocationFromOther(SocialGroup soc, Location location)
        {
            location.soc = this;
            Society us = this as Society;
            Person ruler = location.person();
            if (us != null && ruler != null)
            {
                if (us.isAlliance && ruler.shadow > map.param.society_allianceMaxPermissableShadowForCapturedRuler)
                {
                    ruler.die("Executed by " + getName() + " for their enshadowment", true, null);
                }
                else
                {
                    ruler.society.people.Remove(ruler.index);
                    ruler.society = us;
                    us.people.Add(ruler.index);
                }
            }
            map.addMessage(getName() + " takes " + location.getName(true) + " from " + soc.getName(), 0.75, false, location.hex);
        }
        /// <summary>
        /// Each turn: the locations and neighbours as they stand, military from the group's armies,
        /// menace decay, relations with every group, wars that reach their end turn or lose a side
        /// end, and a group holding no location ends its wars and leaves map.socialGroups (so the
        /// map must walk a copy of that list while it ticks the groups).
        /// </summary>
        public virtual void turnTick()
        {
            lastTurnLocs = new List<Location>();
            foreach (Location l in map.locations)
            {
                if (l.soc == this)
                {
                    lastTurnLocs.Add(l);
                }
            }
            lastTurnNeighbours = getNeighbours();

            currentMilitary = 0;
            maxMilitary = 0;
            foreach (Unit u in map.units)
            {
                if (u.society == this && u is UM)
                {
                    currentMilitary += u.hp;
                    maxMilitary += u.maxHp;
                }
            }

            menace *= map.param.socialGroup_menaceDecay;

            foreach (SocialGroup sg in map.socialGroups)
            {
                getRel(sg);
            }

            bool gone = checkIsGone();
            foreach (DipRel rel in getAllRelations())
            {
                if (rel.state == DipRel.dipState.war && (gone || rel.other(this).isGone() || map.turn >= rel.war.turnOfEnd()))
                {
                    map.declarePeace(this, rel.other(this));
                }
            }
            if (gone)
            {
                map.socialGroups.Remove(this);
            }
        }
        public virtual bool hasEnthralled()
        {
            return false;
        }
        /// <summary>
        /// Units of groups we are at war with.
        /// </summary>
        public virtual bool hostileTo(Unit u)
        {
            return u.society != null && getRel(u.society).state == DipRel.dipState.war;
        }
    }
}
