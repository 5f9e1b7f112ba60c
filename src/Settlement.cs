using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Settlement
    {
        public enum shadowResponse { FULL_FLOW, RECEIVE_ONLY, DENY, DENOUNCE }
        public Settlement(Location loc)
        {
        }
        public Location location;
        public double shadow;
        public List<Subsettlement> subs;
        public Map map;
        public double infiltration;
        public double defences;
        public virtual void fallIntoRuin(string v = null, object killer = null)
        {
            throw new NotImplementedException();
        }
        public string name;
        public int getSecurity(List<ReasonMsg> reasons = null)
        {
            throw new NotImplementedException();
        }
        public Settlement.shadowResponse shadowPolicy;
        public List<Action> actions;
        public Action actionUnderway;
        public bool isHuman;
        public virtual void turnTick()
        {
            throw new NotImplementedException();
        }
        public bool isInfiltrated;
        public int actionProgress;
        public virtual string getName()
        {
            throw new NotImplementedException();
        }
        public double getDefence()
        {
            throw new NotImplementedException();
        }
        public List<Ch_EventCustom> customChallenges;
        public virtual double getMaxDefence()
        {
            throw new NotImplementedException();
        }
        public int locationIndex;
        public void addDefence(double d)
        {
            throw new NotImplementedException();
        }
        public virtual List<Action> getLocalActions()
        {
            throw new NotImplementedException();
        }
        public double computeShadowGain(List<ReasonMsg> reasons)
        {
            throw new NotImplementedException();
        }
        public virtual List<Challenge> getChallenges()
        {
            throw new NotImplementedException();
        }
        public virtual void populateLocalActions()
        {
            throw new NotImplementedException();
        }
        public void setDefence(int n)
        {
            throw new NotImplementedException();
        }
        public virtual int getInnerSecurity(List<ReasonMsg> reasons)
        {
            throw new NotImplementedException();
        }
        public virtual Sprite getSprite()
        {
            throw new NotImplementedException();
        }
    }
}
