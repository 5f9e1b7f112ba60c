/*
 * Defines a challenge that is always valid, letting any unit holding skill points spend one.
 * validFor requires skillPoints above 0, and complete decrements the count before calling
 * spendSkillPoint on the unit. A flat bonus of 200 on top of the base utility gives it a high
 * rating whenever it is available.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_LevelUp : Challenge
    {
        public Ch_LevelUp(Location loc) : base(loc)
        {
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
            return "Complete Training";
        }

        public override string getDesc()
        {
            return "Return home to spend a skill point to gain a new trait, or to increase an existing one.";
        }


        public override double getProfile()
        {
            return 40;
        }



        public override double getUtility(UA ua, List<ReasonMsg> reasons)
        {

            double val;
            double final = base.getUtility(ua,reasons);

            // Adds a fixed bonus of 200, so a base utility of 30 becomes 230.
            val = 200;
            final += val;
            if(reasons != null)
            {
                reasons.Add(new ReasonMsg("Base", val));
            }

            return final;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Base", 1));
            }
            // Progress is a flat 1 per turn regardless of stats.
            return 1;

        }




        public override double getComplexity()
        {
            return 10;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.levelUp;
        }

        public override int isGoodTernary()
        {
            return 1;
        }
        public override bool validFor(UA ua)
        {
            // Units without a spare skill point cannot take this challenge.
            return (ua.person.skillPoints > 0);
        }

        public override void complete(UA u)
        {
            // The point is removed before spendSkillPoint is called, so that call sees the reduced
            // count.
            u.person.skillPoints--;
            u.spendSkillPoint();
        }

        public override bool valid()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { };
        }
        public override int[] buildNegativeTags()

        {
            return new int[] { };
        }
    }
}
