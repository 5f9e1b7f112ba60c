/*
 * Defines a resting ritual with fixed progress of 1 per turn against complexity 3, open only to
 * units carrying the UNDEAD positive tag while they stand at their home location. Several agents
 * may use it at once, and it carries the COMBAT negative tag. Each completion restores 2 HP to the
 * agent and to each of its undead minions, capped at their maximums. getUtility() weighs lost HP
 * for the agent and its minions, adds a base of 15, and for non-commandable agents adds pressure
 * that grows with challenges done since their last rest.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Assets.Code;

namespace Assets.Code
{
    public class Rt_Vamp_Rest : Ritual
    {

        public Rt_Vamp_Rest(Location loc) : base(loc)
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

        override public string getName()
        {
            return "Rest in Grave";
        }

        override public string getDesc()
        {
            return "Heals HP on the agent and any undead minions";
        }

        override public string getRestriction()
        {
            return "Must be performed in this unit's home location";
        }
        public override string getCastFlavour()
        {
            return "The soil in which one was buried is the only place the dead can feel rest, and they must return to it periodically to reknit their bodies";
        }

        override public double getProfile()
        {
            return 20;
        }

        public override double getUtility(UA ua, List<ReasonMsg> reasons)
        {
            double thisVal = base.getUtility(ua, reasons);

            {
                // Converts HP to a fraction of maximum. Example: 6 of 10 HP gives 0.6, so the lost
                // fraction 0.4 is scaled by map.param.utility_UA_heal.
                double hp = ua.hp;
                if (ua.maxHp > 0)
                    hp /= ua.maxHp;
                double lostHp = 1 - hp;
                lostHp *= map.param.utility_UA_heal;
                thisVal += lostHp;

                double baseVal = 15;
                thisVal += baseVal;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Base", baseVal));
                    // Both reasons are listed even when no HP is lost, in which case the HP value
                    // is 0.
                    reasons.Add(new ReasonMsg("HP Losses", lostHp));
                }
            }
            {
                double totalMinionHp = 0;
                double totalMinionMax = 0;
                // Minion HP is pooled: totals are summed first and then divided once, so large
                // minions count for more than small ones.
                foreach (Minion minion in ua.minions)
                {
                    if (minion == null)
                        continue;
                    totalMinionHp += minion.hp;
                    totalMinionMax += minion.getMaxHP();
                }
                // With no minions, or only null slots, the total maximum is 0 and this whole term
                // is skipped, which avoids a division by zero.
                if (totalMinionMax > 0)
                {
                    totalMinionHp /= totalMinionMax;
                    double lostHp = 1 - totalMinionHp;
                    lostHp *= map.param.utility_UA_heal;
                    thisVal += lostHp;

                    if (reasons != null && lostHp > 0)
                    {
                        reasons.Add(new ReasonMsg("Minion HP Losses", lostHp));
                    }
                }
            }


            if (!(ua.isCommandable()))
            {
                // Example: 3 challenges since resting gives 60, or 120 when this ritual's location
                // is the agent's home.
                double thisChallengeVal = 20 * (ua.challengesSinceRest);
                if (locationIndex == ua.homeLocation)
                    thisChallengeVal *= 2;
                thisVal += thisChallengeVal;
                if (reasons != null)
                {
                    reasons.Add(new ReasonMsg("Challenges Since Resting", thisChallengeVal));
                }
            }

            return thisVal;
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }

        override public double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Base", 1));
            }
            return 1;
        }

        override public double getComplexity()
        {
            return 3;
        }

        override public Sprite getSprite()
        {
            return map.world.iconStore.restAndRearm;
        }


        public override int isGoodTernary()
        {
            return 0;
        }
        override public bool validFor(UA ua)
        {
            foreach (int x in ua.getPositiveTags())
            {
                // Only the UNDEAD tag decides eligibility. Such a unit is accepted only at its
                // home location, and a unit without the tag is always rejected.
                if (x == Tags.UNDEAD)
                    return ua.locIndex == ua.homeLocation;
            }
            return false;

        }

        override public void complete(UA u)
        {
            // Heals a flat 2 HP per completion, clamped to maxHp.
            u.hp += 2;
            if (u.hp > u.maxHp)
                u.hp = u.maxHp;

            foreach (Minion m in u.minions)
            {
                if (m != null)
                {
                    // valid stays true only for minions without the UNDEAD tag, and those are
                    // skipped, so only undead minions are healed.
                    bool valid = true;
                    foreach (int x in m.getTags())
                    {
                        if (x == Tags.UNDEAD)
                            valid = false;
                    }
                    if (valid)
                        continue;
                    m.hp += 2;
                    if (m.hp > m.getMaxHP())
                        m.hp = m.getMaxHP();
                }
            }
        }

        public override bool allowMultipleUsers()
        {
            return true;
        }


        public override bool valid()
        {
            return true;
        }
        override public int[] buildPositiveTags()
        {
            return new int[] { };
        }
        override public int[] buildNegativeTags()
        {
            return new int[] { Tags.COMBAT };
        }
    }

}
