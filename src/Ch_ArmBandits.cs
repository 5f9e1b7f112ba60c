/*
 * Defines a command challenge that pays gold to raise the added danger of every Combat Banditry
 * challenge offered by bandit properties at this location. validFor only admits agents who can pay
 * the configured cost, and getProfile mirrors the bandit property's charge. complete raises the
 * danger and then deducts the gold.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_ArmBandits : Challenge
    {

        public Ch_ArmBandits(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            return "Arm Bandits";
        }

        public override string getDesc()
        {
            return "Sets the <b>additional danger</b> of the 'Combat Banditry' quest (on top of inherent danger) to " + map.param.ch_armBanditsDangerGain
                + ", at the cost of " + map.param.ch_armBanditsGoldCost + " <b>gold</b>";
        }

        /// <summary>
        /// Profile equals the charge of the first Pr_Bandity property found, or 0 when the location
        /// has none.
        /// </summary>
        public override double getProfile()
        {
            foreach (Property p in location.properties)
            {
                if (p is Pr_Bandity)
                {
                    return p.charge;
                }
            }
            return 0;
        }

        public override double getMenace()
        {
            return 50;
        }

        public override int getCompletionProfile()
        {
            return map.param.ch_armBanditsProfile;
        }

        public override int getCompletionMenace()
        {
            return map.param.ch_armBanditsMenace;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.COMMAND;
        }

        public override double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs = null)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Command", Math.Max(1, unit.getStatCommand())));
            }

            return Math.Max(1, unit.getStatCommand());
        }

        public override double getComplexity()
        {
            return map.param.ch_armBanditsComplexity;
        }

        /// <summary>
        /// The cost is checked here against the agent's gold; complete deducts it without checking
        /// again.
        /// </summary>
        public override bool validFor(UA ua)
        {
            return (ua.person.gold >= map.param.ch_armBanditsGoldCost);
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.banditry;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA u)
        {
            // Every Pr_Bandity property is scanned, and each of its Ch_CombatBanditry challenges
            // gets the new danger.
            foreach (Property p in location.properties)
            {
                if (p is Pr_Bandity)
                {
                    foreach (Challenge c in p.getChallenges())
                    {
                        Ch_CombatBanditry ch = c as Ch_CombatBanditry;
                        if (ch != null)
                        {
                            // Math.Max only raises the danger to the configured gain when it is
                            // currently lower, so repeats do not stack: added danger 2 with a gain
                            // of 5 becomes 5 and stays 5 on later completions.
                            ch.addedDanger = Math.Max(ch.addedDanger, map.param.ch_armBanditsDangerGain);
                        }
                    }
                }
            }

            // The gold is deducted whether or not any bandit challenge was found above.
            u.person.addGold(-map.param.ch_armBanditsGoldCost);
        }

        public override bool valid()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.COMBAT, Tags.CRUEL, Tags.DANGER };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
