/*
 * Lets a unit pay gold to lower its menace. It is offered only while the unit's menace is above
 * its own minimum, below ch_redressCrimesMax, and the unit carries at least
 * ch_redressCrimesGoldCost. Completion takes one turn of work and applies a fixed menace reduction
 * and gold charge, both read from map parameters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Assets.Code;

namespace Assets.Code
{
    //===========================
    //===========================
    // Ch_RedressCrimes
    //===========================
    //===========================
    public class Ch_RedressCrimes : Challenge
    {



        //============================
        // constructor
        //===========================
        public Ch_RedressCrimes(Location loc) : base(loc)
        {
        }

        //============================
        //============================
        public override double getMenace()
        {
            // Performing this challenge carries a menace value of 50, while getCompletionMenace
            // returns 0.
            return 50;
        }
        //============================
        // Name
        //===========================
        public override string getName()
        {
            return "Redress Crimes";
        }

        //============================
        //============================
        public override string getDesc()
        {
            return "Reduces <b>menace</b> by up to " + map.param.ch_redressCrimesReduction + " at the cost of <b>" + map.param.ch_redressCrimesGoldCost + "</b> gold";
        }

        public override string getRestriction()
        {
            return "Requires <b>menace</b> to be above the unit's minimum and below " + map.param.ch_redressCrimesMax + ", and " + map.param.ch_redressCrimesGoldCost + " <b>gold</b>";
        }
        public override string getCastFlavour()
        {
            return "In cultures without established systems of prisons and jails, other means of paying for ones' crimes are found. Execution of course, for major crimes, but payments of gold to the offended party, or often just to the state, are also common. As long as the crime is not too severe, the guilt can be washed away, in the eyes of the law.";
        }

        //============================
        // Challenge type for AI
        //===========================
        public override challengeStat getChallengeType()
        {
            return challengeStat.OTHER;
        }

        //============================
        // relative difficulty
        //===========================
        public override double getProfile()
        {
            return 40;
        }

        

        //============================
        //===========================
        public override int getCompletionProfile()
        {
            // Completion adds no profile.
            return 0;
        }
        //============================
        //===========================
        public override int getCompletionMenace()
        {
            return 0;
        }

        //============================
        //============================
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Base", 1));
            }
            return 1;
        }
        public override double getComplexity()
        {
            return 1;
        }
        //============================
        //============================

        public override Sprite getSprite()
        {
            return map.world.iconStore.tax;
        }

        //============================
        //============================
        public override int isGoodTernary()
        {
            return 0;
        }

        //============================
        // Must be commandable?
        //===========================
        public override bool validFor(UA ua)
        {
            // All three conditions must hold. Both menace bounds are strict, so menace exactly at
            // the minimum or at the maximum fails. The single & still evaluates both boolean sides
            // and gives the same truth value as &&.
            return ua.menace > ua.inner_menaceMin && ua.menace < map.param.ch_redressCrimesMax &  ua.person.gold >= map.param.ch_redressCrimesGoldCost;
        }

        //============================
        // complete
        //===========================
        public override void complete(UA u)
        {
            // Menace is reduced by the full parameter amount and gold is charged in the same step.
            u.addMenace (-map.param.ch_redressCrimesReduction);
            u.person.addGold (-map.param.ch_redressCrimesGoldCost);
        }

        public override bool valid()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.COOPERATION };
        }
        public override int[] buildNegativeTags()
        {
            return new int[] { Tags.GOLD };
        }

    }
}
