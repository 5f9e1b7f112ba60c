/*
 * Defines a COMMAND challenge that turns the current positive reasons for unrest into a one-time
 * unrest boost. complete walks the agent's location properties and sums ch_fuelFireGain times each
 * positive influence of the unrest property. It caps the total at 100, reports it in msgString and
 * applies it as a single-shot unrest change. Menace and profile both read the current unrest
 * level.
 */
using System; 
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_FuelTheFire : Challenge
    {
        public Ch_FuelTheFire(Location loc)
            : base(loc)
        {
        }

        /// <summary>
        /// Menace is unrest minus 75, so it is negative below 75. Unrest 50 gives -25, and unrest
        /// 200 gives 125.
        /// </summary>
        public override double getMenace()
        {
            return location.getStandardPropertyLevel(Property.standardProperties.UNREST)-75;
        }

        public override string getName()
        {
            return "Fuel the Fire";
        }

        public override string getDesc()
        {
            return "If <b>unrest</b> has any reasons for increasing (as seen in detailed view), increase <b>unrest</b> by "+ map.param.ch_fuelFireGain.ToString() + "X the sum of these (max 100%). This can trigger a crisis if <b>unrest</b> reaches 300%";
        }

        public override string getRestriction()
        {
            return "Requires existing unrest to have reasons to increase";
        }

        public override string getCastFlavour()
        {
            return "The demagogue stands amongst the crowd, looking down on them from the upturned barrel, " +
                "and whips them into a fury, reminding them of all the injustices and all the ills they are faced with. " +
                "The force of their character and strength of their charisma erodes all hope of rational debate, discussion or reflection. " +
                "Now is the time only for the strongest of emotions, the most instinctive of responses.";
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.COMMAND; 
        }
        public override double getProfile()
        {
            // Profile is half the unrest level, so unrest 80 gives 40.
            return location.getStandardPropertyLevel(Property.standardProperties.UNREST)/2;
        }

        public override int getCompletionProfile()
        {
            return 4;
        }

        public override int getCompletionMenace()
        {
            return 7; 
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Stat: Command", Math.Max(1, unit.getStatCommand())));

            return Math.Max(1, unit.getStatCommand());
        }

        public override double getComplexity()
        {
            return 25;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.unrest;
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
            // The sum is built from the influences of each Pr_Unrest property at u.location.
            // Influences of zero or below are skipped, so reasons pushing unrest down do not
            // reduce the rise.
            int increase = 0; 
            foreach (Property p in u.location.properties)
            {
                if (p is Pr_Unrest)
                {
                    //Loop through each reason for unrest to increase, 
                    foreach (ReasonMsg unrestReason in p.influences)
                    {
                        if (unrestReason.value > 0)
                        {
                            // Each term is truncated to an int on its own. With gain 2, influences
                            // of 3.4 and 1.7 give 6 + 3 = 9 rather than 10.
                            increase += (int)(map.param.ch_fuelFireGain * unrestReason.value);
                        }
                    }
                }
            }
            // The total is capped at 100, so a raw sum of 140 becomes 100. With no positive
            // influence, increase stays 0 and the change adds nothing.
            if (increase > 100)
            {
                increase = 100; 
            }
            // msgString is set from the capped value, so the completion message matches what is
            // applied.
            msgString = "Unrest has increased by " + increase.ToString() + "%"; 
            Property.addToPropertySingleShot(u.getName() + " challenge completion", Property.standardProperties.UNREST, increase, location);

        }
        public override bool valid()
        {
            // valid only checks that unrest is above 0; the test for positive influences happens
            // at completion.
            return location.getStandardPropertyLevel(Property.standardProperties.UNREST) > 0; 
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.DISCORD };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { Tags.COOPERATION };
        }
    }
}
