/*
 * Intrigue-based challenge that deletes a fleeting servant property from its location. It is
 * always valid and open to every unit, and its profile and menace come from map parameters.
 * Completion scans the location's properties for the first Pr_FleetingServant and removes it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// Allows removing a fleeting servant on the location
    /// </summary>
    public class Ch_PurgeFleetingServant : Challenge
    {
        public Ch_PurgeFleetingServant(Location loc) : base(loc)
        {
        }
        override public string getName()
        {
            return "Purge Fleeting Servant";
        }

        override public string getDesc()
        {
            return "Removes the Fleeting Servant in this location";
        }

        override public double getProfile()
        {
            return map.param.ch_purgeFleetingServantProfile;
        }
        override public double getMenace()
        {
            return map.param.ch_purgeFleetingServantMenace;
        }
        public override int getCompletionProfile()
        {
            return 5;
        }
        public override int getSimplificationLevel()
        {
            return 0;
        }
        override public challengeStat getChallengeType()
        {
            return challengeStat.INTRIGUE;
        }

        /// <summary>
        /// Intrigue is floored at 1 both in the reason message and in the returned progress.
        /// </summary>
        override public double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs = null)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Stat: Intrigue", System.Math.Max(1, unit.getStatIntrigue())));
            return (System.Math.Max(1, unit.getStatIntrigue()));
        }

        override public double getComplexity()
        {
            return 5;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }
        override public Sprite getSprite()
        {
            return map.world.iconStore.fleetingServant;
        }
        public override int isGoodTernary()
        {
            return 1;
        }

        /// <summary>
        /// Stops at the first Pr_FleetingServant found, so at most one is removed per completion.
        /// If none is present, nothing changes.
        /// </summary>
        override public void complete(UA u)
        {
            Property fs = null;
            foreach (Property pr in location.properties)
            {
                if (pr is Pr_FleetingServant)
                {
                    fs = pr;
                    break;
                }
            }
            // Removal waits until the loop has ended, so the collection is not modified while it
            // is being enumerated.
            if(fs != null)
            {
                location.properties.Remove(fs);
            }            
        }

        override public bool valid()
        {
            return true;
        }

        override public int[] buildPositiveTags()
        {
            return new int[] {  };
        }
        override public int[] buildNegativeTags()
        {
            // Opposed to the shadow tag.
            return new int[] { Tags.SHADOW };
        }
    }
}
