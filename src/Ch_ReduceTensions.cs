/*
 * Intrigue-based challenge that raises every sufficiently negative diplomatic relation of a
 * nation. It is valid only for a Society location whose highest international tension is above
 * zero. Menace is that tension times 100, and profile is five per location the society held last
 * turn. Completion walks the society's relations and adds 0.15 to each status below -0.1 whose
 * other side is a Society.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// A challenge that lets you initiate peace talks with enemies, allowing you to reduce international tension
    /// </summary>
    public class Ch_ReduceTensions : Challenge
    {

        public Ch_ReduceTensions(Location loc) : base(loc)
        {
        }

        override public string getName()
        {
            return "Reduce Tensions";
        }
        
        override public double getProfile()
        {
            // Profile grows with nation size: 12 locations in lastTurnLocs give 60. Owners that
            // are not a Society give 0.
            if (location.soc is Society)
                return (location.soc as Society).lastTurnLocs.Count * 5;
            else
                return 0;
        }
        override public double getMenace()
        {
            if (location.soc is Society)
            {
                // Tension 0.3 gives menace 30.
                return (location.soc as Society).data_highestInternationalTension * 100;
            }
            else
                return 0;
        }

        
        
        override public challengeStat getChallengeType()
        {
            return challengeStat.INTRIGUE;
        }

        override public double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs = null)
        {
            if(msgs != null)
                msgs.Add(new ReasonMsg("Stat: Intrigue",System.Math.Max(1, unit.getStatIntrigue())));
            return (System.Math.Max(1, unit.getStatIntrigue()));
        }
        public override int getCompletionProfile()
        {
            return 10;
        }
        override public double getComplexity()
        {
            return 20;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }
        public override string getDesc()
        {
            return "Improves international relationships between this nation and all with negative relationship status";
        }

        override public Sprite getSprite()
        {
            return map.world.iconStore.diplomacy;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        override public void complete(UA u)
        {
            // Reads the relations of the society at the completing unit's location.
            if (u.location.soc is Society)
            {
                foreach (DipRel rel in u.location.soc.relations.Values)
                {
                    // Only statuses below -0.1 change, so values between -0.1 and 0 are left
                    // alone; -0.5 becomes -0.35. The other side must also be a Society.
                    if (rel.status < -0.1 && rel.other(u.location.soc as Society) is Society)
                    {
                        rel.status += 0.15;
                    }
                }
            }
        }

        override public bool valid()
        {
            if(location.soc is Society && (location.soc as Society).data_highestInternationalTension > 0)
                return true;
            return (false);
        }

        override public int[] buildPositiveTags()
        {
            return new int[] { Tags.COOPERATION };
        }
        override public int[] buildNegativeTags()
        {
            return new int[] { Tags.COMBAT, Tags.DANGER, Tags.DISCORD};
        }
    }
}
