/*
 * A lore ritual cast at a fully infiltrated human settlement that raises its ruler's preferences
 * for combat and cruelty. The constructor stores the casting agent. valid() checks that agent's
 * location for a human settlement with infiltration exactly 1, a ruler, and likes not both already
 * extreme. validFor always passes. complete boosts both preferences on the ruler of the completing
 * unit's location.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class Rt_PreachGospelofCruelty : Ritual
    {
        /// <summary>
        /// The agent whose location valid() inspects. It is set from the constructor's parent
        /// argument.
        /// </summary>
        public UA caster;

        public Rt_PreachGospelofCruelty(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        public override string getName()
        {
            return "Preach Gospel of Violence";
        }

        public override string getDesc()
        {
            return "Causes the ruler of this location to increase their estimation of cruelty and combat. This affects their behaviour, by making them more prone to taking cruel or violent actions.";
        }


        public override string getRestriction()
        {

            return "Requires 100% Infiltration";



        }

        public override string getCastFlavour()
        {
            return "The preacher extolls the virtues of power and strength, and the ruler listens, flattered by the words and convinced by the arguments, which seem to follow them into their dreams.";
        }

        public override double getProfile()
        {

            return 0;



        }

        public override double getMenace()
        {

            return 50;



        }

        public override Challenge.challengeStat getChallengeType()
        {

            return Challenge.challengeStat.LORE;



        }

        /// <summary>
        /// Progress is lore clamped to at least 1. Lore 0 gives 1, and the message reports the
        /// clamped value.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            }
            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {

            return 30;



        }

        public override int getCompletionMenace()
        {

            return 3;



        }

        public override int getCompletionProfile()
        {

            return 8;



        }

        /// <summary>
        /// Always passes. Availability is decided by valid() through the stored caster.
        /// </summary>
        public override bool validFor(UA ua)
        {

            return true;



        }

        public override Sprite getSprite()
        {

            return map.world.iconStore.preachSin;



        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA u)
        {
            // If the settlement is no longer human or has no ruler at completion, no preference
            // changes.
            if (u.location.settlement is SettlementHuman sh)
            {
                if (sh.ruler != null)
                {

                    Person p = sh.ruler;


                    p.boostPreference(Tags.COMBAT);
                    p.boostPreference(Tags.CRUEL);





                }
            }
        }

        public override bool valid()
        {

            if (caster.location.settlement is SettlementHuman sh)
            {
                // Valid while CRUEL and COMBAT are not both extreme likes. For example, a ruler
                // who extremely likes CRUEL but not COMBAT can still be preached to.
                return sh.infiltration == 1 && sh.ruler != null && (!sh.ruler.extremeLikes.Contains(Tags.CRUEL) || !sh.ruler.extremeLikes.Contains(Tags.COMBAT));

            }
            return false;



        }

        public override int[] buildPositiveTags()
        {

            return new int[] { Tags.COMBAT, Tags.CRUEL };



        }

        public override int[] buildNegativeTags()
        {

            return new int[] { Tags.COOPERATION };



        }

    }
}
