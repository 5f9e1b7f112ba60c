/*
 * A lore challenge, open only to fully aware agents, that makes the location's person fully aware.
 * It also adds 0.5 awareness, capped at 1, to each person at neighbouring locations. valid rules
 * it out under Ophanim takeover, Ophanim control or a dark-empire society, and otherwise needs a
 * person who is not yet fully aware. getUtility rewards the chosen one for warning at a society's
 * capital, and rewards every agent for the awareness it can still spread.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_WarnTheWorld : Challenge
    {
        public Ch_WarnTheWorld(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            return "Warn The World";
        }

        public override double getProfile()
        {
            return 60;
        }

        public override double getMenace()
        {
            return 0;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double ret = base.getUtility(ua, msgs);

            double mod;

            if (ua == map.awarenessManager.getChosenOne())
            {
                Society s = location.soc as Society;
                if (s != null && s.getCapital() == location) // In our capital, should warn the leader most likely
                {
                    mod = map.param.utility_ua_chosenOneWarningCapitals;
                    ret += mod;

                    if (msgs != null)
                    {
                        msgs.Add(new ReasonMsg("Must Warn Leaders", mod));
                    }
                }
            }

            if (location.person() != null)
            {
                // Grows with how unaware and unshadowed the target is and how unshadowed the agent
                // is. With target awareness 0.2 and shadow 0, a data_awarenessDelta of 0.01 and
                // agent shadow 0, this gives 0.8 * 0.01 * 1000 = 8.
                mod = (1 - location.person().awareness) * (1 - location.person().shadow) * map.awarenessManager.data_awarenessDelta * 1000 * (1 - ua.person.shadow);
                ret += mod;

                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Spread Awareness", mod));
                }
            }

            return ret;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Base", 1));
            }

            // Progress is a flat 1 per turn, independent of stats.
            return 1;
        }

        public override double getComplexity()
        {
            return 3;
        }

        public override bool validFor(UA ua)
        {
            // Requires awareness of exactly 1, so an agent at 0.99 is not eligible.
            return ua.person.awareness == 1;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.warnTheWorld;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        public override string getDesc()
        {
            return "Increases the awareness of this noble and nearby nobles. Awareness allows nobles to co-operate to defeat the coming evil";
        }

        public override void complete(UA u)
        {
            if (u.location.person() != null)
            {
                // Sets awareness rather than adding to it, so the local person ends fully aware
                // whatever their level. The awareness hint is popped only when such a person
                // exists.
                u.location.person().awareness = 1;
                map.hintSystem.popHint(HintSystem.hintType.AWARENESS);
            }

            foreach (Location l in u.location.getNeighbours())
            {
                if (l.person() != null)
                {
                    // Neighbours gain half a point, capped at 1: 0.7 becomes 1, and 0.3 becomes
                    // 0.8.
                    l.person().awareness += 0.5f;
                    if (l.person().awareness > 1)
                    {
                        l.person().awareness = 1;
                    }
                }
            }
        }

        public override bool valid()
        {
           SettlementHuman h = location.settlement as SettlementHuman;
            if (h != null && h.ophanimTakeOver) // Local gods can convince themselves they are doing a great thing.
            {
                return false;
            }


            Society s = location.soc as Society;
            if (s != null && (s.isDarkEmpire || s.isOphanimControlled)) // People who have joined the Dark Empire really want this to happen, if they are under direct Ophanim control they will refuse
            {
                return false;
            }


            // Once the person reaches awareness 1, the challenge stops being valid here.
            return (location.person() != null && location.person().awareness < 1);
        }


        public override int[] buildPositiveTags()
        {
            return new int[] { (Tags.COOPERATION) };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { (Tags.DANGER) };
        }
    }
}
