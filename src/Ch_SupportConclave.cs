/*
 * A command challenge that lets an agent back a conclave tied to the Pr_Conclave_Opportunity held
 * in sub. It stays valid only while sub.team is not -1 and the location's person is still
 * sub.relevant. Completing it sets sub.team to 1. getUtility adds a bonus while the conclave's
 * charge is under 100.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_SupportConclave : Challenge
    {
        /// <summary>
        /// Shared opportunity whose team field this challenge reads in valid and writes in
        /// complete.
        /// </summary>
        public Pr_Conclave_Opportunity sub;



        public Ch_SupportConclave(Location loc, Pr_Conclave_Opportunity sub) : base(loc)
        {
            this.sub = sub;
            // Positive tags are cooperation spliced with the conclave host's positive tags, taken
            // when the challenge is built.
            internalTagsPos = Eleven.splice(new int[] { Tags.COOPERATION }, sub.conclave.host.getPositiveTags());
        }

        public override string getName()
        {
            return "Support Conclave";
        }

        public override string getDesc()
        {
            return "Causes the <b>Conclave</b> at " + sub.conclave.location.getName(true) + " to increase strength by " + map.param.ch_conclave_gainFromSupport + "% per turn, reducing the risk of it being disrupted";
        }

        public override string getRestriction()
        {
            return "Requires the conclave to not be supported and for " + sub.relevant.getName() + " to be the ruler of " + sub.location.getName(true);
        }

        public override double getProfile()
        {
            return 50;
        }

        public override double getMenace()
        {
            return 0;
        }

        public override string getCastFlavour()
        {
            return "By sword or guile, by ritual or by authority, this place must be ours.";
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.conclave;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.COMMAND;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override bool valid()
        {
            // A team of -1 makes the challenge invalid. So does a change of ruler away from
            // sub.relevant, which means the death or replacement of that person ends it.
            if (sub.team == -1 || sub.location.person() != sub.relevant)
            {
                return false;
            }

            return true;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        public override int getCompletionMenace()
        {
            return 3;
        }

        public override int getCompletionProfile()
        {
            return 5;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Intrigue", System.Math.Max(1, unit.getStatIntrigue())));
                msgs.Add(new ReasonMsg("Stat: Command", System.Math.Max(1, unit.getStatCommand())));
            }

            // Both stats are summed first and then the total is floored at 1. Intrigue 2 and
            // command 3 give 5, while intrigue -1 and command 0 give 1. The messages above floor
            // each stat separately.
            return System.Math.Max(1, unit.getStatIntrigue() + unit.getStatCommand());
        }

        public override double getComplexity()
        {
            return 50;
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double ret = base.getUtility(ua, msgs);

            // Only a conclave with charge below 100 attracts the extra utility. At 100 or more,
            // the base value is returned unchanged.
            if (sub.conclave.charge < 100)
            {
                ret += map.param.ch_conclaveSupport_lowChargeUtility;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Conclave at risk", map.param.ch_conclaveSupport_lowChargeUtility * map.difficultyMult_growWithDifficulty));
                }
            }

            return ret;
        }

        public override void complete(UA u)
        {
            // Marks the opportunity as supported. The value 1 also passes the team check in valid.
            sub.team = 1;
            map.addUnifiedMessage(u, null, "Conclave Supported", u.getName() + " is supporting the conclave of " + sub.location.getName(true) + ". Their diplomatic work will boost the conclave's strength, reducing the risk it is ruined before the host has a chance to complete their work. If " + sub.relevant.getFullName() + " dies or if your agents undermine it from here this effect will be lost", UnifiedMessage.messageType.HERO_UNDERMINES_CONCLAVE, false);
        }
        public override int[] buildPositiveTags()
        {
            return new int[] { (Tags.COOPERATION) };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { (Tags.DISCORD) };
        }
    }
}
