/*
 * Command-based challenge that lowers unrest at its location by 25. Profile is half the unrest
 * level, and menace is that same half scaled down by the location's shadow. It is invalid in
 * societies flagged as a dark empire or as Ophanim-controlled.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// A challenge that lets you reduce unrest in a location
    /// </summary>
    public class Ch_ReduceUnrest : Challenge
    {
        public Ch_ReduceUnrest(Location loc) : base(loc)
        {
        }
        override public double getMenace()
        {
            // Unrest 60 at shadow 0.5 gives (1 - 0.5) * 60 / 2 = 15. A fully shadowed location
            // gives 0 menace.
            return (1 - location.getShadow()) * location.getStandardPropertyLevel(Property.standardProperties.UNREST) / 2;
        }

        override public string getName()
        {
            return "Reduce Unrest";
        }

        override public string getDesc()
        {
            return "Reduces the level of unrest in this location";
        }

        override public challengeStat getChallengeType()
        {
            return challengeStat.COMMAND;
        }
        override public double getProfile()
        {
            return location.getStandardPropertyLevel(Property.standardProperties.UNREST) / 2;
        }
        public override int getCompletionProfile()
        {
            return 3;
        }

        /// <summary>
        /// Command is floored at 1 both in the reason message and in the returned progress.
        /// </summary>
        override public double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs = null)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Stat: Command", System.Math.Max(1, unit.getStatCommand())));
            return (System.Math.Max(1, unit.getStatCommand()));
        }
        
        override public double getComplexity()
        {
            return 15;
        }

        override public Sprite getSprite()
        {
            return map.world.iconStore.reduceUnrest;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        override public int getSimplificationLevel()
        {
            return 0;
        }

        override public void complete(UA u)
        {
            // Applies a one-shot change of -25 to unrest, labelled with the completing unit's
            // name.
            Property.addToPropertySingleShot(u.getName() + " challenge completion", Property.standardProperties.UNREST, -25, location);
        }

        override public bool valid()
        {
            // Locations with no Society owner stay valid. Only the two flagged kinds of society
            // are excluded.
            if (location.soc is Society && ((location.soc as Society).isDarkEmpire || (location.soc as Society).isOphanimControlled ))
                return false;
            else
                return true;
        }

        override public int[] buildPositiveTags()
        {
            return new int[] { };
        }
        override public int[] buildNegativeTags()
        {
            return new int[] { Tags.COMBAT, Tags.DANGER, Tags.DISCORD };
        }
    }
}
