/*
 * A lore ritual cast at a fully infiltrated human settlement that lowers its ruler's preferences
 * for ambition and danger. The constructor stores the casting agent. valid() gates the ritual on
 * that agent's current location: human settlement, infiltration exactly 1, a ruler, and
 * preferences not both already at their extreme. validFor always passes. complete acts on the
 * ruler of the completing unit's location.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class Rt_PreachGospelofCowardice : Ritual
    {
        /// <summary>
        /// The agent that valid() checks. It is set once from the constructor's parent argument.
        /// </summary>
        public UA caster;

        public Rt_PreachGospelofCowardice(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        public override string getName()
        {
            return "Preach Gospel of Cowardice";
        }

        public override string getDesc()
        {
            return "Causes the ruler of this location to decrease their estimation of ambition and danger. This affects their behaviour, by making them more prone to taking cowardly actions.";
        }

        public override string getRestriction()
        {

            return "Requires 100% Infiltration";



        }

        public override string getCastFlavour()
        {
            return "When the world seems at its darkest, leaders who have grown accustomed to peace and easy decisions may fail to adapt, and withdraw in terror, hiding away from the changing times";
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
        /// Progress is lore clamped to at least 1, and the reason message shows the same clamped
        /// value.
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
        /// Always passes. The real gate is valid(), which reads the stored caster.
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
            // Nothing happens if the location no longer holds a human settlement or has no ruler
            // at completion.
            if (u.location.settlement is SettlementHuman sh)
            {
                if (sh.ruler != null)
                {

                    Person p = sh.ruler;

                    p.decreasePreference(Tags.AMBITION);
                    p.decreasePreference(Tags.DANGER);





                }
            }
        }

        public override bool valid()
        {

            if (caster.location.settlement is SettlementHuman sh)
            {
                // Valid while at least one of AMBITION or DANGER is not yet an extreme hate. A
                // ruler who already extremely hates only DANGER still qualifies.
                return sh.infiltration == 1 && sh.ruler != null && (!sh.ruler.extremeHates.Contains(Tags.AMBITION) || !sh.ruler.extremeHates.Contains(Tags.DANGER));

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
