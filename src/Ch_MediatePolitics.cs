/*
 * Command-based challenge that lowers political instability at its location by 25 on completion.
 * Its menace and profile both equal half the current instability level, so both fall as the
 * challenge succeeds. It is valid everywhere and for every unit.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// A challenge that lets you reduce the level of a political instability in a location
    /// </summary>
    public class Ch_MediatePolitics : Challenge
    {
        public Ch_MediatePolitics(Location loc) : base(loc)
        {
        }
        override public double getMenace()
        {
            // Half the instability level, recomputed on each call; instability 60 gives menace 30.
            return location.getStandardPropertyLevel(Property.standardProperties.POLITICAL_INSTABILITY) / 2;
        }

        override public string getName()
        {
            return "Mediate Politics";
        }

        override public string getDesc()
        {
            return "Reduces the level of <b>political instability</b> in this location";
        }

        override public challengeStat getChallengeType()
        {
            return challengeStat.COMMAND;
        }
        override public double getProfile()
        {
            return location.getStandardPropertyLevel(Property.standardProperties.POLITICAL_INSTABILITY) / 2;
        }
        public override int getCompletionProfile()
        {
            return 3;
        }

        /// <summary>
        /// Progress is Command floored at 1, so weak units still advance. The reason message shows
        /// the floored value.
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
            return map.world.iconStore.diplomacy;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        override public void complete(UA u)
        {
            // Applies a one-shot change of -25 to the location's political instability, labelled
            // with the completing unit's name.
            Property.addToPropertySingleShot(u.getName() + " challenge completion", Property.standardProperties.POLITICAL_INSTABILITY, -25, location);
        }

        override public bool valid()
        {
            return true;
        }

        override public int[] buildPositiveTags()
        {
            return new int[] { Tags.COOPERATION };
        }
        override public int[] buildNegativeTags()
        {
            // Marks the challenge as opposed to combat, danger and discord.
            return new int[] { Tags.COMBAT, Tags.DANGER, Tags.DISCORD };
        }
    }
}
