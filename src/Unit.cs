using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Anything that stands on a location and acts each turn: agents and heroes (UA) and armies
    /// (UM). The constructor does not register the unit; its creator adds it to the location's
    /// and the map's unit lists.
    /// </summary>
    public abstract class Unit
    {
        public enum MoveType { DESERT_ONLY, NORMAL, AQUAPHIBIOUS }

        public Map map;
        public Person person;
        public SocialGroup society;
        public Task task;
        public int homeLocation;
        public int hp;
        public int maxHp;
        public bool isDead;
        public int movesTaken;
        public Unit.MoveType moveType = MoveType.NORMAL;
        public List<Ritual> rituals = new List<Ritual>();
        public Unit engagedBy;
        public Unit engaging;
        public int turnLastEngaged;
        public int lastTurnActionTaken;

        /// <summary>
        /// Raw menace and profile. They never drop below their minimums, which trail the highest
        /// value reached by the lay-low reduction, so laying low can only take back that much.
        /// </summary>
        public double inner_menace;
        public double inner_profile;
        public double inner_menaceMin;
        public double inner_profileMin;

        public int locIndex;

        public Unit(Location loc, SocialGroup sg)
        {
            map = loc.map;
            location = loc;
            society = sg;
            homeLocation = loc.index;
            maxHp = map.param.unit_startingHP;
            hp = maxHp;
        }

        /// <summary>
        /// Stored as an index into map.locations, like a property's location.
        /// </summary>
        public Location location
        {
            get
            {
                return map.locations[locIndex];
            }
            set
            {
                locIndex = value.index;
            }
        }

        public int personID
        {
            get
            {
                return person.index;
            }
        }

        /// <summary>
        /// Menace as others see it: the raw value changed by traits, items and minion traits, and
        /// never below zero.
        /// </summary>
        public double menace
        {
            get
            {
                double v = inner_menace;
                if (person != null)
                {
                    foreach (Trait t in person.traits)
                    {
                        v += t.getMenaceChange(v);
                    }
                    foreach (Item i in person.items)
                    {
                        if (i != null)
                        {
                            v += i.getMenaceChange(v);
                        }
                    }
                }
                UA ua = this as UA;
                if (ua != null)
                {
                    foreach (Minion m in ua.minions)
                    {
                        if (m == null) continue;
                        foreach (MinionTrait mt in m.traits)
                        {
                            v += mt.getMenace(ua, m);
                        }
                    }
                }
                return Math.Max(0, v);
            }
        }

        public double profile
        {
            get
            {
                double v = inner_profile;
                if (person != null)
                {
                    foreach (Trait t in person.traits)
                    {
                        v += t.getProfileChange(v);
                    }
                    foreach (Item i in person.items)
                    {
                        if (i != null)
                        {
                            v += i.getProfileChange(v);
                        }
                    }
                }
                UA ua = this as UA;
                if (ua != null)
                {
                    foreach (Minion m in ua.minions)
                    {
                        if (m == null) continue;
                        foreach (MinionTrait mt in m.traits)
                        {
                            v += mt.getProfile(ua, m);
                        }
                    }
                }
                return Math.Max(0, v);
            }
        }

        public void addMenace(double d)
        {
            setMenace(inner_menace + d, false);
        }

        public void addProfile(double d)
        {
            setProfile(inner_profile + d, false);
        }

        /// <summary>
        /// Without ignoreMin the value stops at the minimum; with it the minimum is lowered to the
        /// new value as well.
        /// </summary>
        public void setMenace(double d, bool ignoreMin)
        {
            if (ignoreMin && inner_menaceMin > d)
            {
                inner_menaceMin = d;
            }
            inner_menace = Math.Max(d, inner_menaceMin);
            inner_menaceMin = Math.Max(inner_menaceMin, inner_menace - map.param.ch_layLowMenaceReduction);
        }

        public void setProfile(double d, bool ignoreMin)
        {
            if (ignoreMin && inner_profileMin > d)
            {
                inner_profileMin = d;
            }
            inner_profile = Math.Max(d, inner_profileMin);
            inner_profileMin = Math.Max(inner_profileMin, inner_profile - map.param.ch_layLowProfileReduction);
        }

        /// <summary>
        /// One step a turn: an army's attack order allows the step distance plus a few turns of
        /// slack, and the refunds (Swift of Foot, With the Wind) each give back that one move.
        /// </summary>
        public int getMaxMoves()
        {
            return 1;
        }

        public virtual string getName()
        {
            return person.getFullName();
        }

        public virtual bool definesName()
        {
            return false;
        }

        public virtual bool definesTitle()
        {
            return false;
        }

        public virtual string getTitle(Person p)
        {
            return "";
        }

        public virtual bool isCommandable()
        {
            return society == map.soc_dark;
        }

        public virtual Sprite getPortraitForeground()
        {
            return person.getPortrait();
        }

        public virtual Sprite getPortraitBackground()
        {
            return person.getBackground();
        }

        public virtual Color getSpecialColor()
        {
            return Color.white;
        }

        public virtual string getSpecialRuleDesc()
        {
            return "";
        }

        public virtual int[] getPositiveTags()
        {
            return new int[0];
        }

        public int[] getNegativeTags()
        {
            return new int[0];
        }

        /// <summary>
        /// Hostile when this unit's society is hostile to the other unit, or, unless recursion is
        /// off, when the other unit is hostile to this one.
        /// </summary>
        public virtual bool hostileTo(Unit other, bool allowRecursion = true)
        {
            if (society.hostileTo(other))
            {
                return true;
            }
            return allowRecursion && other.hostileTo(this, false);
        }

        /// <summary>
        /// A hook through which a unit adds challenges to the location it stands on.
        /// </summary>
        public virtual void addChallenges(Location location, List<Challenge> standardChallenges)
        {
        }

        /// <summary>
        /// A unit whose person has died leaves the map. Creatures (UAE) override this to stay, as
        /// a shadow shares the person of the hero it split from.
        /// </summary>
        public virtual bool checkForDisband(Map map)
        {
            return person != null && person.isDead;
        }

        /// <summary>
        /// Disbanding, then the unit's own step, then its AI if the task leaves it free, then the
        /// task. A unit that dies or disbands on the way does nothing more. movesTaken is left for
        /// the caller to reset, since subclasses read it after this returns.
        /// </summary>
        public virtual void turnTick(Map map)
        {
            if (checkForDisband(map))
            {
                disband(map, "Disbanded");
                return;
            }
            turnTickInner(map);
            if (isDead) return;
            if (task == null || !task.isBusy())
            {
                turnTickAI();
                if (isDead) return;
            }
            if (task != null)
            {
                task.turnTick(this);
            }
        }

        public virtual void turnTickInner(Map map)
        {
        }

        public virtual void turnTickAI()
        {
        }

        /// <summary>
        /// Leaves the map without dying. Several units remove themselves before calling this, so it
        /// may run on a unit already gone.
        /// </summary>
        public void disband(Map map, string text)
        {
            World.log(getName() + " disbands: " + text);
            isDead = true;
            task = null;
            location.units.Remove(this);
            map.units.Remove(this);
        }

        /// <summary>
        /// Runs even when isDead is already set (agent combat marks the loser first). Clearing the
        /// task takes the unit out of any battle on its next round.
        /// </summary>
        public virtual void die(Map map, string v, Person killer = null)
        {
            isDead = true;
            task = null;
            location.units.Remove(this);
            map.units.Remove(this);
            if (person != null)
            {
                foreach (Trait t in person.traits)
                {
                    t.onDeath(this, killer);
                }
                person.die(v, true, killer);
            }
        }
    }
}
