/*
 * A command challenge that turns the plague level of a location into unrest. complete computes the
 * unrest added and saves a message in savedMsg. popCompletionMessage shows that message
 * afterwards, so the popup text reflects the most recent completion.
 */
using Assets.Code;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_SpreadPanic : Challenge
    {
        /// <summary>
        /// Written by complete and read by popCompletionMessage; it stays empty until the first
        /// completion.
        /// </summary>
        String savedMsg = "";

        public Ch_SpreadPanic(Location loc) : base(loc)
        {
        }

        public override double getMenace()
        {
            // Menace is unrest minus 75, so it is negative below 75% unrest; e.g. 100 gives 25.
            return location.getStandardPropertyLevel(Property.standardProperties.UNREST) - 75;
        }

        public override string getName()
        {
            return "Spread Panic";
        }

        public override string getDesc()
        {
            return "Spread panic regarding the plague, increases <b>unrest</b> by 1/" + (map.param.ch_spreadPanic) + " of the existing <b>plague</b> level, triggering a crisis if it reaches 300%";
        }

        public override string getCastFlavour()
        {
            return "Desperation turns to panic when people are whipped up into a frenzy by a forceful speaker. They listen to the lies, eager for anyone to blame for their current situation, and will turn on their leaders with only the gentlest of pushing.";
        }

        public override string getRestriction()
        {
            return "Requires plague to exist here";
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.COMMAND;
        }

        public override double getProfile()
        {
            return 30;
        }

    	public override int getCompletionProfile()
    	{
            return 8;
    	}

    	public override int getCompletionMenace()
        {
            return 3;
        }

    	public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
    	{
    		if (msgs != null)
    		{
    			msgs.Add(new ReasonMsg("Stat: Command", Math.Max(1, unit.getStatCommand())));
    		}

    		return Math.Max(1, unit.getStatCommand());
    	}

    	public override double getComplexity()
    	{
    		return 25;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.spreadPanic;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override void complete(UA u)
        {
            double amount;
            // E.g. plague 150 with ch_spreadPanic 3 adds 50 unrest; a quotient above 100 is capped
            // to 100.
            amount = location.getStandardPropertyLevel(Property.standardProperties.PLAGUE) / (map.param.ch_spreadPanic);
            if (amount > 100) amount = 100;
            // The message shows the amount truncated to a whole percent.
            savedMsg = "Unrest has increased by " + ((int)amount) + "%";

            Property.addToPropertySingleShot(u.getName() + " challenge completion", Property.standardProperties.UNREST, amount, location);
        }

        public override void popCompletionMessage(Unit u)
        {
            // Uses the text saved by the last complete call rather than building it here.
            map.world.prefabStore.popChallengeCompletion(u, this, 0, savedMsg, "");
        }

        public override bool valid()
        {
            return location.getStandardPropertyLevel(Property.standardProperties.PLAGUE) > 0;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.COOPERATION };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
