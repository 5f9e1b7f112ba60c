/*
 * Defines a lore challenge at the Dark Empire's capital that crowns the completing agent as leader
 * by giving them four leadership rituals. valid() scans every overmind agent's rituals and allows
 * the challenge only while none holds Rt_DarkCrusade, so at most one agent is crowned at a time.
 * complete charges gold, shows the coronation event and adds the rituals.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_DarkCoronation : Challenge
    {

        public Ch_DarkCoronation(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            return "Dark Coronation";
        }

        public override string getDesc()
        {
            return "Assigns a new agent to be the leader of the Dark Empire, granting them the unique abilities required to command the Dark Empire"
                +" to begin a crusade, or to create a new Dark Empire if this one should be destroyed after the agent is crowned.";
        }
        public override string getRestriction()
        {
            return "Requires no agent to be leading the Dark Empire (for example due to The Monarch dying), can only be used in the Dark Empire's capital. Costs "+map.param.ch_darkCoronationCost+" gold";
        }

        public override string getCastFlavour()
        {
            return "There always must a leader to the Dark Crusade, always one to command the forces to march, and command those who are already broken to throw down their weapons and accept the dominion of the Elder Beings";
        }

        public override double getProfile()
        {
            return 100;
        }

        public override double getMenace()
        {
            return 5000;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.darkCrown;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override bool validFor(UA ua)
        {
            return (ua.person.gold >= map.param.ch_darkCoronationCost);
        }

        public override bool valid()
        {
            // A location with no society, or whose society is not a Society, never qualifies.
            if (location.soc == null) { return false; }
            Society soc = location.soc as Society;
            if (soc != null)
            {
                if (!soc.isDarkEmpire) { return false; }
                // Only the capital offers the coronation; any other location of the Dark Empire
                // fails here.
                if (soc.getCapital() != location) { return false; }

                // complete hands out Rt_DarkCrusade, so holding it marks an agent as the current
                // leader; finding it on any agent blocks a second coronation.
                foreach (Unit u in map.overmind.agents)
                {
                    foreach( Challenge c in u.rituals)
                    {
                        if ( c is Rt_DarkCrusade )
                        {
                            return false;
                        }
                    }
                }

                return true;
            }

            return false;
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
            return 10;
        }

        public override double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs = null)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            }

            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 50;
        }

        override public int getSimplificationLevel()
        {
            return 0;
        }

        public override void complete(UA ua)
        {
            // Gold is deducted before the event lookup, regardless of whether the event is found.
            ua.person.addGold(-map.param.ch_darkCoronationCost);

            string msgID = "anw.darkCoronation";
            // The rituals are added only inside this branch. When the "anw.darkCoronation" event
            // is not registered, no rituals are granted and valid() stays true for a later
            // attempt.
            if (EventManager.events.ContainsKey(msgID))
            {
                EventContext context = EventContext.withUnit(map, ua);
                context.map.world.prefabStore.popEvent(EventManager.events[msgID].data, context);

                // Each ritual is built at the agent's current location and bound to the agent;
                // Rt_DarkCrusade is the one valid() looks for.
                ua.rituals.Add(new Rt_DarkCrusade(ua.location, ua));
                ua.rituals.Add(new Rt_WelcomeDefeat(ua.location, ua));
                ua.rituals.Add(new Rt_DarkEmpire(ua.location, ua));
                ua.rituals.Add(new Rt_MakeAnExample(ua.location, ua));
            }
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.AMBITION, Tags.SHADOW };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
