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
        /// <summary>
        /// Ruins take the settlement's place, keeping its shadow and the points of interest that
        /// survive ruin. The location's properties go too, except those that survive ruin or are
        /// not removed by it. The location's owner is left as the caller set it.
        /// </summary>
        public virtual void fallIntoRuin(string v = null, object killer = null)
        {
            World.log(getName() + " falls into ruin: " + v);
            Set_CityRuins ruins = new Set_CityRuins(location);
            ruins.shadow = shadow;
            foreach (Subsettlement sub in subs)
            {
                if (sub.survivesRuin())
                {
                    sub.settlement = ruins;
                    ruins.subs.Add(sub);
                }
            }
            foreach (Property p in new List<Property>(location.properties))
            {
                if (p.removedOnRuin() && !p.survivesRuin())
                {
                    location.properties.Remove(p);
                }
            }
            location.settlement = ruins;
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
        /// <summary>
        /// The action under way advances and completes once it has had its turns; then the points
        /// of interest tick, infiltration is recounted and shadow flows in.
        /// </summary>
        public virtual void turnTick()
        {
            if (actionUnderway != null)
            {
                actionProgress++;
                if (actionProgress >= actionUnderway.getTurnsRequired())
                {
                    Action done = actionUnderway;
                    actionUnderway = null;
                    actionProgress = 0;
                    done.complete();
                }
            }

            foreach (Subsettlement sub in new List<Subsettlement>(subs))
            {
                sub.turnTick();
            }

            // Infiltration is the share of the points of interest that can be infiltrated and
            // are; a settlement marked infiltrated as a whole counts as fully infiltrated.
            int nInfiltratable = 0;
            int nInfiltrated = 0;
            foreach (Subsettlement sub in subs)
            {
                if (sub.canBeInfiltrated())
                {
                    nInfiltratable++;
                    if (sub.infiltrated)
                    {
                        nInfiltrated++;
                    }
                }
            }
            if (isInfiltrated)
            {
                infiltration = 1;
            }
            else if (nInfiltratable > 0)
            {
                infiltration = (double)nInfiltrated / nInfiltratable;
            }
            else
            {
                infiltration = 0;
            }

            shadow = Math.Min(1, shadow + computeShadowGain(null));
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
        /// <summary>
        /// Shadow flows in from each linked settlement that spreads it (FULL_FLOW) and holds more,
        /// and from a ruler who holds more, at set_shadowSpreadSpeed times the difference. An
        /// infiltrated settlement takes it faster (by up to double), and a ward slows it, stopping
        /// it at 100. A settlement that denies shadow takes none, nor does any while the tutorial
        /// holds spread back.
        /// </summary>
        public double computeShadowGain(List<ReasonMsg> reasons)
        {
            if (shadowPolicy == shadowResponse.DENY)
            {
                if (reasons != null)
                    reasons.Add(new ReasonMsg("Denies shadow", -1024));
                return 0;
            }
            if (map.tutorial && !map.tutorialManager.allowShadowSpread())
            {
                return 0;
            }

            double mult = (1 + infiltration) * Math.Max(0, 1 - location.getStandardPropertyLevel(Property.standardProperties.WARD) / 100);
            double gain = 0;
            foreach (Location n in location.getNeighbours())
            {
                if (n.settlement == null || n.settlement.shadowPolicy != shadowResponse.FULL_FLOW)
                {
                    continue;
                }
                if (n.settlement.shadow > shadow)
                {
                    double g = (n.settlement.shadow - shadow) * map.param.set_shadowSpreadSpeed * mult;
                    gain += g;
                    if (reasons != null)
                        reasons.Add(new ReasonMsg(n.getName(), g));
                }
            }
            Person ruler = location.person();
            if (ruler != null && ruler.shadow > shadow)
            {
                double g = (ruler.shadow - shadow) * map.param.set_shadowSpreadSpeed * mult;
                gain += g;
                if (reasons != null)
                    reasons.Add(new ReasonMsg("Ruler " + ruler.getName(), g));
            }
            if (reasons != null && infiltration > 0)
                reasons.Add(new ReasonMsg("Infiltrated: spread multiplied by " + Eleven.toMaxLen(1 + infiltration, 4), -1024));
            if (reasons != null && location.getStandardPropertyLevel(Property.standardProperties.WARD) > 0)
                reasons.Add(new ReasonMsg("Warded: spread slowed", -1024));
            return gain;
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
