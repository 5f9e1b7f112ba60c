/*
 * Offers a Command-based challenge that only the agent returned by getChosenOne may take, at a
 * location whose ruler is aware enough and not yet at preference level 2 toward that agent. Each
 * turn's progress is the agent's Command, floored at 1. Utility grows with how far victory
 * progress outruns the Alliance's relative size, scaled by the target nation's military and how
 * free it and its ruler are of shadow. Completion boosts the ruler's preference under the same key
 * that valid() reads to decide whether to keep offering the challenge.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Code
{
    public class Ch_CO_BuildAlliance : Challenge
    {

        public Ch_CO_BuildAlliance(Location loc) : base(loc)
        {

        }

        public override double getMenace()
        {
            return 0;
        }

        public override string getName()
        {
            return "Build Alliance";
        }

        public override string getDesc()
        {
            return "Personally meet the ruler of a nation to discuss the threat posed by the coming Darkness, to increase their chance to join The Alliance";
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.COMMAND;
        }

        public override double getProfile()
        {
            return 150.0;
        }

        public override int getCompletionProfile()
        {
            return 3;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            // Command is floored at 1, so an agent with zero or negative Command still advances
            // one point per turn.
            if (msgs != null)
                msgs.Add(new ReasonMsg("Stat: Command", System.Math.Max(1, unit.getStatCommand())));

            return System.Math.Max(1, unit.getStatCommand());
        }

        public override double getComplexity()
        {
            return 50;
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double ret = base.getUtility(ua, msgs);

            // Extra utility needs a person at the location and a Society that is not a Dark
            // Empire, not Ophanim-controlled and not already in the Alliance; otherwise only the
            // base utility is returned.
            if(location.person() != null)
            {
                Society s = location.soc as Society;
                if(s != null && !s.isDarkEmpire && !s.isOphanimControlled && !s.isAlliance)
                {
                    double shadow = 0;
                    // Shadow is summed only over human settlements but divided by the count of all
                    // lastTurnLocs, so non-human locations count as zero in the average.
                    foreach(Location l2 in s.lastTurnLocs)
                    {
                        SettlementHuman sh = l2.settlement as SettlementHuman;
                        if (sh != null)
                            shadow += sh.shadow;
                    }

                    if (s.lastTurnLocs.Count > 0)
                        shadow /= s.lastTurnLocs.Count;


                    double percentage = map.data_victoryProgess;
                    double percentDone = map.awarenessManager.data_allianceSizeRelativeToHumanity;
           

                    double utility = percentage;
                    // The bonus exists only while victory progress exceeds the Alliance's relative
                    // size. Example: gap 0.4-0.1=0.3, awareness 0.5 and maxMilitary 20 give 3;
                    // ruler shadow 0.2 gives 2.4; average shadow 0.5 gives 1.2, before
                    // utility_ua_buildAllianceMult.
                    if (percentDone < utility)
                    {
                        double mod = utility - percentDone;

                        mod *= location.person().awareness;
                        mod *= s.maxMilitary;

                        mod *= (1 - location.person().shadow);
                        mod *= (1 - shadow);

                        double modAdd = mod;

                        modAdd *= map.param.utility_ua_buildAllianceMult;

                        ret += modAdd;

                        if (msgs != null)
                            msgs.Add(new ReasonMsg("Potential Ally", modAdd));
                    }
                }
            }

            return ret;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.alliance;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        public override bool validFor(UA ua)
        {
            return ua == map.awarenessManager.getChosenOne();
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }

        public override void complete(UA u)
        {
            Person target = location.person();
            if (target != null)
            {
                // The key is the agent's person index plus 10000, the same key valid() checks, so
                // these boosts feed the test that eventually stops the challenge.
                target.boostPreference(u.person.index + 10000);

                map.addUnifiedMessage(u, target, "Alliance Building", u.getName() + " has visited " + target.getName() + " to discuss the threats facing the world, and the need to build an Alliance to combat the darkness. " + target.getName() + " has gained liking towards " + u.getName() + ", and is more likely to join a future Alliance against you as a result", UnifiedMessage.messageType.ALLIANCE_BUILDING, true);
            }

        }

        public override bool valid()
        {

            Person p = location.person();
            if (p == null)
                return false;

            // Rulers below 0.5 awareness are not approached.
            if (p.awareness < 0.5)
                return false;

            if (map.awarenessManager.getChosenOne() == null)
                return false;

            // The preference toward the chosen one's key must not be negative and must not be
            // exactly 2, so a level of 2 ends availability.
            if (p.getPreferenceLevel(map.awarenessManager.getChosenOne().person.index + 10000) < 0)
                return false;

            if (p.getPreferenceLevel(map.awarenessManager.getChosenOne().person.index + 10000) == 2)
                return false;

            return true;

        }

        public override int[] buildPositiveTags()
        {
            return new int[] { };
        }
        public override int[] buildNegativeTags()
        {
            return new int[] {  };
        }
    }
}
