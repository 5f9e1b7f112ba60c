/*
 * Lets any number of units rest at a settlement. Each completion heals the agent and its
 * non-undead minions by 2 HP, capped at their maximum. getUtility scores the rest from the
 * fraction of HP missing on the agent and, pooled, on its minions, plus a flat base. Units that
 * are not commandable also get a bonus that grows with the challenges done since their last rest.
 */
using Assets.Code;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_Rest_InOrcCamp : Challenge
    {
        public Ch_Rest_InOrcCamp(Location loc) : base(loc)
        {
        }

        public override double getMenace()
        {
            return 0;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.OTHER;
        }

        public override string getName()
        {
            return "Rest and Resupply";
        }

        public override string getDesc()
        {
            return "Heals HP on the agent and any non-undead minions (orcs can heal here). This challenge can be performed by multiple units at the same time.";
        }

        public override string getCastFlavour()
        {
            return "The body must rest, the flesh must heal. Both villain and hero alike must take leave from battle to regain their energies, before heading out to fight once again.";
        }

        public override string getRestriction()
        {
            return "Location must be 100% infiltrated";
        }

        public override double getProfile()
        {
            return 20;
        }

        public override double getUtility(UA ua, List<ReasonMsg> reasons)
        {
            // Starts from the base challenge utility and adds the terms below.
            double res = base.getUtility(ua, reasons);

            double remainingHeal = ua.hp;
            // The division is guarded: with maxHp 0 the ratio stays the raw hp. E.g. hp 3 of 10
            // leaves 0.7 missing, times utility_UA_heal.
            if (ua.maxHp > 0) remainingHeal /= ua.maxHp;
            double missingHeal = 1 - remainingHeal;
            missingHeal *= map.param.utility_UA_heal;

            // An undead agent gets no HP term, and the reason line then records 0.
            foreach (int t in ua.getPositiveTags())
            {
                if (t == Tags.UNDEAD) missingHeal = 0;
            }

            res += missingHeal;

            double baseHeal = 15;

            res += baseHeal;

            if (reasons != null)
            {
                reasons.Add(new ReasonMsg("Base", baseHeal));
                reasons.Add(new ReasonMsg("HP Losses", missingHeal));
            }

            //Heal minions
            double remHeal = 0;
            double maxHeal = 0;
            // Minion HP is pooled before taking the ratio; minions at 2/10 and 10/10 give 12/20,
            // so 0.4 is missing.
            foreach (Minion m in ua.minions)
            {
                if (m == null) continue;

                bool cont = false;
                foreach (int t in m.getTags())
                {
                    if (t == Tags.UNDEAD) cont = true;
                }
                if (cont) continue;

                remHeal += m.hp;
                maxHeal += m.getMaxHP();
            }
            // Skipped when there are no non-undead minions, which also avoids dividing by zero.
            if (maxHeal > 0)
            {
                remHeal /= maxHeal;
                missingHeal = 1 - remHeal;
                missingHeal *= map.param.utility_UA_heal;

                res += missingHeal;
                if(reasons != null && missingHeal > 0)
                {
                    reasons.Add(new ReasonMsg("Minion HP Losses", missingHeal));
                }
            }

            if(!ua.isCommandable())
            {
                // E.g. 3 challenges since resting give 60, doubled to 120 at the unit's home
                // location.
                double u = 20 * ua.challengesSinceRest;
                if (locationIndex == ua.homeLocation) u *= 2;
                res += u;

                if(reasons != null)
                {
                    reasons.Add(new ReasonMsg("Challenges Since Resting", u));
                }
            }

            return res;
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }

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
            return 3;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.restAndRearm;
        }

        public override int isGoodTernary()
        {
            return -1;
        }


        public override bool validFor(UA ua)
        {
            // UAEN units pass regardless of infiltration; others need the settlement exactly fully
            // infiltrated, and this reads location.settlement, which valid requires to be
            // non-null.
            if (ua is UAEN) return true;
            return location.settlement.infiltration == 1;
        }

        public override void complete(UA u)
        {
            bool cont = false;
            foreach (int t in u.getPositiveTags())
            {
                if (t == Tags.UNDEAD) cont = true;
            }
            // Only the agent's own tags decide its healing; minions are checked one by one below.
            if (!cont)
            {
                u.hp += 2;
                if (u.hp > u.maxHp)
                {
                    u.hp = u.maxHp;
                }
            }

            foreach (Minion m in u.minions)
            {
                if (m != null)
                {
                    cont = false;
                    foreach (int t in m.getTags())
                    {
                        if (t == Tags.UNDEAD) cont = true;
                    }
                    if (cont) continue;

                    m.hp += 2;
                    if (m.hp > m.getMaxHP())
                    {
                        m.hp = m.getMaxHP();
                    }
                }
            }
        }

        public override bool allowMultipleUsers()
        {
            return true;
        }

        public override bool valid()
        {
            return location.settlement != null;
        }

        public override int[] buildPositiveTags()
        {
            return new int[0];
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { Tags.COMBAT };
        }
    }
}
