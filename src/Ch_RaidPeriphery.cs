/*
 * Defines a might challenge any agent can take up at a location whose settlement is a
 * SettlementHuman. Each turn it progresses by the agent's might, with a floor of 1. On completion
 * it adds 75 devastation through the Raided source and sets the message naming the agent and the
 * location. Profile and menace while in progress are fixed at 30 and 20; the gains on completion
 * come from map parameters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Raids the farms around a minor settlement. The devastation cuts the food it grows, and so
    /// the food it can send to a neighbouring city that relies on it.
    /// </summary>
    public class Ch_RaidPeriphery : Challenge
    {
        public Ch_RaidPeriphery(Location location) : base(location)
        {
        }

        public override string getName()
        {
            return "Raid Periphery";
        }

        public override string getDesc()
        {
            return "Raids the farms and homesteads around this settlement, adding 75 <b>devastation</b>, which reduces the <b>food</b> it produces. A neighbouring city which must import food from here may then go hungry.";
        }

        public override string getCastFlavour()
        {
            return "Barns burn in the night, and the livestock is scattered or slaughtered. Those who till the outlying fields learn to fear the dark, and the markets of the city wait in vain for their carts.";
        }

        public override double getProfile()
        {
            // Profile while the challenge is under way; the completion gain is a separate
            // parameter.
            return 30;
        }

        public override double getMenace()
        {
            return 20;
        }

        public override int getCompletionMenace()
        {
            // Menace added on completion is read from the map parameters, not fixed here.
            return map.param.ch_raidPeripheryMenaceGain;
        }

        public override int getCompletionProfile()
        {
            return map.param.ch_raidPeripheryProfileGain;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.MIGHT;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                // The reason is listed only when a message list is passed, with the same floored
                // value as the return.
                msgs.Add(new ReasonMsg("Stat: Might", Math.Max(1, unit.getStatMight())));
            }
            // Might of 0 or less still yields 1 progress per turn; might 4 yields 4.
            return Math.Max(1, unit.getStatMight());
        }

        public override double getComplexity()
        {
            return 20;
        }

        // Offered in the tutorial too
        public override int getSimplificationLevel()
        {
            return 0;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.raid;
        }

        public override int isGoodTernary()
        {
            // Returns -1, marking the challenge as a harmful one.
            return -1;
        }

        public override bool validFor(UA ua)
        {
            // Every agent can take this challenge; the location is checked in valid.
            return true;
        }

        public override bool valid()
        {
            // Any settlement that is a SettlementHuman qualifies, including derived types.
            return location.settlement is SettlementHuman;
        }

        /// <summary>
        /// Two raids take a location past 100 devastation, one does not.
        /// </summary>
        public override void complete(UA u)
        {
            Property.addToPropertySingleShot("Raided", Property.standardProperties.DEVASTATION, 75, location);
            // msgString is set here after the devastation is added, naming the agent and the
            // raided location.
            msgString = u.getName() + " has raided the outskirts of " + location.getName(true) + ", devastating its farms and reducing the food it produces.";
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.CRUEL, Tags.COMBAT };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
