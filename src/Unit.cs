using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Unit
    {
        public enum MoveType { DESERT_ONLY, NORMAL, AQUAPHIBIOUS }
        public Unit(Location loc, SocialGroup sg)
        {
        }
        public Person person;
        public Location location;
        public Task task;
        public Map map;
        public virtual string getName()
        {
            throw new NotImplementedException();
        }
        public int hp;
        public SocialGroup society;
        public int maxHp;
        public virtual bool isCommandable()
        {
            throw new NotImplementedException();
        }
        public int homeLocation;
        public bool isDead;
        public List<Ritual> rituals;
        public Unit engagedBy;
        public void addMenace(double menace)
        {
            throw new NotImplementedException();
        }
        public virtual Sprite getPortraitForeground()
        {
            throw new NotImplementedException();
        }
        public double menace;
        public virtual void die(Map map, string v, Person killer = null)
        {
            throw new NotImplementedException();
        }
        public void addProfile(double d)
        {
            throw new NotImplementedException();
        }
        public int turnLastEngaged;
        public virtual Sprite getPortraitBackground()
        {
            throw new NotImplementedException();
        }
        public int movesTaken;
        public double profile;
        public Unit engaging;
        public virtual void turnTickInner(Map map)
        {
            throw new NotImplementedException();
        }
        public double inner_menaceMin;
        public virtual void turnTickAI()
        {
            throw new NotImplementedException();
        }
        public virtual int[] getPositiveTags()
        {
            throw new NotImplementedException();
        }
        public double inner_profileMin;
        public int locIndex;
        public double inner_profile;
        public int getMaxMoves()
        {
            throw new NotImplementedException();
        }
        public int[] getNegativeTags()
        {
            throw new NotImplementedException();
        }
        public double inner_menace;
        public void disband(Map map, string text)
        {
            throw new NotImplementedException();
        }
        public Unit.MoveType moveType;
        public int personID;
        public void setMenace(double d, bool flag)
        {
            throw new NotImplementedException();
        }
        public void setProfile(double d, bool flag)
        {
            throw new NotImplementedException();
        }
        public virtual void turnTick(Map map)
        {
            throw new NotImplementedException();
        }
        public virtual void addChallenges(Location location, List<Challenge> standardChallenges)
        {
            throw new NotImplementedException();
        }
        public virtual bool definesName()
        {
            throw new NotImplementedException();
        }
        public virtual bool definesTitle()
        {
            throw new NotImplementedException();
        }
        public virtual Color getSpecialColor()
        {
            throw new NotImplementedException();
        }
        public virtual string getSpecialRuleDesc()
        {
            throw new NotImplementedException();
        }
        public virtual string getTitle(Person p)
        {
            throw new NotImplementedException();
        }
        public virtual bool hostileTo(Unit other, bool allowRecursion = false)
        {
            throw new NotImplementedException();
        }
        public int lastTurnActionTaken;
        public virtual bool checkForDisband(Map map)
        {
            throw new NotImplementedException();
        }
    }
}
