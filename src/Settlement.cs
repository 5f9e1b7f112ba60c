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
            location = loc;
            map = loc.map;
            locationIndex = loc.index;
        }
        public Location location;
        public double shadow;
        public List<Subsettlement> subs = new List<Subsettlement>();
        public Map map;
        public double infiltration;
        public double defences;
        public virtual void fallIntoRuin(string v = null, object killer = null)
        {
            throw new NotImplementedException();
        }
        public string name;
        /// <summary>
        /// The inner security, never below 0.
        /// </summary>
        public int getSecurity(List<ReasonMsg> reasons = null)
        {
            return Math.Max(0, getInnerSecurity(reasons));
        }
        public Settlement.shadowResponse shadowPolicy;
        public List<Action> actions = new List<Action>();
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
            return name;
        }
        public double getDefence()
        {
            return defences;
        }
        public List<Ch_EventCustom> customChallenges = new List<Ch_EventCustom>();
        /// <summary>
        /// What the points of interest add.
        /// </summary>
        public virtual double getMaxDefence()
        {
            double defence = 0;
            foreach (Subsettlement s in subs)
            {
                defence += s.getDefenceBonus();
            }
            return defence;
        }
        public int locationIndex;
        /// <summary>
        /// Defences stay between 0 and the maximum.
        /// </summary>
        public void addDefence(double d)
        {
            defences = Math.Max(0, Math.Min(getMaxDefence(), defences + d));
        }
        /// <summary>
        /// The ruler's actions: those populateLocalActions lists, then those the location's
        /// properties offer.
        /// </summary>
        public virtual List<Action> getLocalActions()
        {
            populateLocalActions();
            List<Action> outList = new List<Action>(actions);
            foreach (Property p in location.properties)
            {
                List<Action> pActions = p.getActions();
                if (pActions != null)
                {
                    outList.AddRange(pActions);
                }
            }
            return outList;
        }
        public double computeShadowGain(List<ReasonMsg> reasons)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// The settlement's own challenges; the location adds those of its points of interest.
        /// </summary>
        public virtual List<Challenge> getChallenges()
        {
            return new List<Challenge>();
        }
        public virtual void populateLocalActions()
        {
            actions.Clear();
        }
        public void setDefence(int n)
        {
            defences = n;
        }
        /// <summary>
        /// What the points of interest add.
        /// </summary>
        public virtual int getInnerSecurity(List<ReasonMsg> reasons)
        {
            int score = 0;
            foreach (Subsettlement sub in subs)
            {
                int subSecurity = sub.getSecurityBoost();
                if (subSecurity != 0)
                {
                    score += subSecurity;
                    if (reasons != null)
                        reasons.Add(new ReasonMsg(sub.getName(), subSecurity));
                }
            }
            return score;
        }
        public virtual Sprite getSprite()
        {
            return map.world.textureStore.clear;
        }
    }
}
