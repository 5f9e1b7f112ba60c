/*
 * Defines an intrigue challenge that spends gold to put a Pr_BribedGuards property on the
 * location, with the property's charge set to the configured duration. validFor filters out agents
 * who lack the cost, and getUtility adjusts the score only in automatic play. complete checks the
 * gold again before paying and adding the property.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_BribeGuards : Challenge
    {
        public Ch_BribeGuards(Location loc) : base(loc)
        {

        }

        public override string getName()
        {
            return "Bribe Guards";
        }

        public override string getDesc()
        {
            return "Reduces <b>security</b> by " + map.param.ch_bribeSecurityChange + " for " + map.param.ch_bribeDuration
                + " turns, at the cost of " + map.param.ch_bribeCost +" gold";
        }

        public override string getRestriction()
        {
            return "Requires " + map.param.ch_bribeCost + " gold";
        }

        public override string getCastFlavour()
        {
            return "Money changes hands, and eyes look the other way. Gold is as an effective a key as any thief may ever hope to find.";
        }

        public override double getProfile()
        {
            return 60;
        }

        public override double getMenace()
        {
            return 0;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.bribe;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.INTRIGUE;
        }

        public override bool validFor(UA ua)
        {
            return (ua.person.gold >= map.param.ch_bribeCost);
        }

        public override bool valid()
        {
            return true;
        }

        /// <summary>
        /// Starts from the base score. In automatic mode it subtracts 1000 when the agent's human
        /// settlement already has 0 security. It adds 250 when the auto AI's infiltration target
        /// index equals this challenge's location index.
        /// </summary>
        public override double getUtility(UA ua, List<ReasonMsg> msgs = null)
        {
            double baseScore = base.getUtility(ua, msgs);

            if (map.automatic)
            {
                // The settlement is taken from the agent's location, not this challenge's location
                // field.
                SettlementHuman sh = ua.location.settlement as SettlementHuman;
                if (sh != null)
                {
                    if (sh.getSecurity() == 0) { baseScore -= 1000; }
                    if (map.overmind.autoAI.target_infiltration == locationIndex ) { baseScore += 250; }
                }
            }

            return baseScore;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override int getCompletionMenace()
        {
            return 3;
        }

        public override int getCompletionProfile()
        {
            return 0;
        }

        public override double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs = null)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Intrigue", Math.Max(1, unit.getStatIntrigue())));
            }

            return Math.Max(1, unit.getStatIntrigue());
        }

        public override double getComplexity()
        {
            return 5;
        }

        public override void complete(UA u)
        {
            // Gold can change between starting and finishing, so it is checked again; an agent
            // short of gold gets a message and no property is added.
            if (u.person.gold < map.param.ch_bribeCost)
            {
                map.world.prefabStore.popMsg(u.getName() + " cannot bribe the guards because they do not have at least " + map.param.ch_bribeCost + " gold on hand", false, false);
                return;
            }

            // The check above keeps this direct subtraction from taking gold below zero.
            u.person.gold -= map.param.ch_bribeCost;

            Property p = new Pr_BribedGuards(u.location);
            // The property's charge is set to the configured duration, so ch_bribeDuration 10
            // gives a charge of 10.
            p.charge = u.map.param.ch_bribeDuration;
            u.location.properties.Add(p);
        }

        public override int[] buildPositiveTags()
        {
            return new int[0];
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { Tags.GOLD};
        }
    }
}
