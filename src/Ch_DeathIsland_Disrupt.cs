/*
 * Defines a challenge that sacrifices the completing agent to disrupt every living non-commandable
 * UAG unit. Each target gets a Task_Disrupted lasting as many turns as the agent's level. Progress
 * and complexity are both 1, so it completes on the first turn. validFor requires a level above 0,
 * so the disruption lasts at least one turn.
 */
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_DeathIsland_Disrupt : Challenge
    {
        public Ch_DeathIsland_Disrupt(Location loc) : base(loc)
        {

        }

        public override string getName()
        {
            return "A Gift of Silence";
        }

        public override string getDesc()
        {
            return "Kills your agent, and disrupts all heroes for N turns (interrupting their current task), where N is your agent's level";
        }

        public override string getRestriction()
        {
            return "Requires your agent to be at least level 1";
        }

        public override double getProfile()
        {
            return 0;
        }

        public override double getMenace()
        {
            return 0;
        }

        public override string getCastFlavour()
        {
            return "This death spreads the silence across the world, muting those who act against us, at least for a moment";
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.skull;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.OTHER;
        }

        public override bool validFor(UA ua)
        {
            return ua.person.level > 0;
        }

        public override bool valid()
        {
            return true;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override int getCompletionMenace()
        {
            return 0;
        }

        public override int getCompletionProfile()
        {
            return 0;
        }

        public override double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs = null)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Base", 1));
            }

            return 1;
        }

        public override double getComplexity()
        {
            return 1;
        }

        public override void complete(UA u)
        {
            int disruptDur = u.person.level;

            // All targets are gathered before any task is replaced.
            List<Unit> toEffect = new List<Unit>();

            foreach (Unit e in map.units)
            {
                // The agent itself is skipped; only UAG units that are not commandable and whose
                // person is alive are gathered.
                if (e == u)
                {

                }
                else if (e is UAG && e.isCommandable() == false)
                {
                    if (e.person.isDead) { continue; }

                    toEffect.Add(e);
                    
                }
            }


            foreach (Unit e in toEffect)
            {
                // The current task is replaced outright, so whatever the unit was doing is
                // dropped; an agent at level 3 disrupts each target for 3 turns.
                e.task = new Task_Disrupted(disruptDur);
            }

            // The message is built before the agent dies, using the name and the level captured
            // above.
            msgString = u.getName() + " gives their life to disrupt all heroes for " + disruptDur + " turns";

            // The agent dies last, after the disruption and the message are in place.
            u.die(map, "Slipped into death");
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.COOPERATION };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }

    }
}
