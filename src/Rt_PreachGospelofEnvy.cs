/*
 * A lore ritual cast at a fully infiltrated human settlement that raises its ruler's liking for
 * ambition and lowers their liking for co-operation. The constructor stores the casting agent.
 * valid() reads that agent's location for a human settlement, infiltration exactly 1 and a ruler.
 * It stays valid until ambition is an extreme like and co-operation an extreme hate. validFor
 * always passes. complete edits the ruler at the completing unit's location.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class Rt_PreachGospelofEnvy : Ritual
    {
        /// <summary>
        /// The agent checked by valid(). It is assigned from the constructor's parent argument.
        /// </summary>
        public UA caster;

        public Rt_PreachGospelofEnvy(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        public override string getName()
        {
            return "Preach Gospel of Envy";
        }

        public override string getDesc()
        {
            return "Causes the ruler of this location to increase their estimation of ambition and decrease their liking for co-operation. This affects their behaviour, by making them more prone to taking ambitious actions, such as invading neighbours to increase their territory or rebelling against their sovereign by starting a civil war.";
        }

        public override string getCastFlavour()
        {
            return "Others have more. Why should this be allowed to be? How could they be more deserving. Envy festers.";
        }


        public override string getRestriction()
        {

            return "Requires 100% Infiltration";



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
        /// Progress is lore clamped to at least 1, with the clamped value shown in the reason
        /// message.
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
        /// Always passes. valid() holds the real conditions.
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
            // No effect if, at completion, the location has no human settlement or no ruler.
            if (u.location.settlement is SettlementHuman sh)
            {
                if (sh.ruler != null)
                {

                    Person p = sh.ruler;


                    p.boostPreference(Tags.AMBITION);
                    p.decreasePreference(Tags.COOPERATION);





                }
            }
        }

        public override bool valid()
        {

            if (caster.location.settlement is SettlementHuman sh)
            {
                // The two tests use different lists: AMBITION must not be an extreme like, or
                // COOPERATION must not be an extreme hate. Only when both already hold does the
                // ritual become invalid.
                return sh.infiltration == 1 && sh.ruler != null && (!sh.ruler.extremeLikes.Contains(Tags.AMBITION) || !sh.ruler.extremeHates.Contains(Tags.COOPERATION));

            }
            return false;



        }

        public override int[] buildPositiveTags()
        {

            return new int[] { Tags.COMBAT, Tags.AMBITION };



        }

        public override int[] buildNegativeTags()
        {

            return new int[] { Tags.COOPERATION };



        }

    }
}
