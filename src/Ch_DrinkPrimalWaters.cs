/*
 * Offers a challenge at the Primal Font where an agent drinks and gains the T_PrimalWaters trait
 * for a duration taken from the map parameters. validFor gates it on the font's control value and,
 * for some agents, on whether they already have the trait. getUtility makes it attractive only to
 * those without the trait. complete either refreshes an existing trait's duration or adds a new
 * trait. Several agents may work on it at once, each progressing one point per turn against a
 * complexity of 2.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Code
{
    public class Ch_DrinkPrimalWaters : Challenge
    {
        /// <summary>
        /// The font whose control value decides who may drink; assigned once by the constructor.
        /// </summary>
        public Sub_Wonder_PrimalFont font;

        public Ch_DrinkPrimalWaters(Location loc, Sub_Wonder_PrimalFont font) : base(loc)
        {
            this.font = font;
        }
        public override double getMenace()
        {
            return 0;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.OTHER;

        }

        public override string getName()
        {
            return "Drink Primal Waters";
        }

        public override string getRestriction()
        {
            return "Requires an agent or hero who is not currently under the influence of Primal Waters, and for their faction to currently be in control of the Primal Font (control to be at or above 50% for evil, at or below for heroes)";
        }

        public override string getCastFlavour()
        {
            return "As long as it is collected immediately, the water flowing from the bowl's rim has the same potency as that which flows forth from some remnant of creation itself. The water is created constantly within the Font, and when drunk seems to gift some of creation's energies to the drinker, as if they too were overflowing with vitality. It strengthens mind, body and soul for many weeks.";
        }

        public override double getProfile()
        {
            return 40;
        }

        public override double getUtility(UA ua, List<ReasonMsg> reasons)
        {
            double utility = base.getUtility(ua, reasons);

            // A flat 50 is added on top of the base utility only when the agent lacks the trait,
            // so agents already under the effect score just the base value.
            bool alreadyDrank = false;
            foreach (Trait t in ua.person.traits)
            {
                if (t is T_PrimalWaters)
                    alreadyDrank = true;
            }
            if (!alreadyDrank)
            {
                double val = 50;
                utility += val;
                if (reasons != null)
                    reasons.Add(new ReasonMsg("Base", val));
            }
            return utility;
        }

        public override bool allowMultipleUsers()
        {
            return true;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Base", 1));
            return 1;
        }

        public override double getComplexity()
        {
            return 2;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.primalWaters;
        }

        public override int isGoodTernary()
        {
            return 0;
        }

        public override bool validFor(UA ua)
        {
            // Only non-commandable agents are turned away for already having the trait.
            // Commandable ones may drink again, and complete turns that into a refresh of the
            // duration.
            if (!ua.isCommandable())
            {
                foreach (Trait t in ua.person.traits)
                {
                    if (t is T_PrimalWaters)
                        return false;
                }
            }

            // Dark-society or commandable agents need control of at least 50, and everyone else
            // needs at most 50, so at exactly 50 both groups qualify. For example, control 70
            // admits only the first group and control 30 only the second.
            if (ua.society == ua.map.soc_dark || ua.isCommandable())
                return font.control >= 50;

            return font.control <= 50;
        }

        public override void complete(UA u)
        {
            // An existing trait has turnsLeft reset to the full duration and the method returns
            // early, so challengesSinceRest is reset only when the trait is newly added.
            foreach(Trait t in u.person.traits)
            {
                if(t is T_PrimalWaters)
                {
                    (t as T_PrimalWaters).turnsLeft = map.param.ch_primalWatersDur;
                    return;
                }
            }
            u.person.traits.Add(new T_PrimalWaters(map.param.ch_primalWatersDur));
            u.challengesSinceRest = 0;
        }

        public override bool valid()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            int[] tags = { };
            return tags;
        }

        public override int[] buildNegativeTags()
        {
            int[] tags = { Tags.COMBAT};
            return tags;
        }
    }
}
