/*
 * Lets a commandable agent replay the move event tied to The Entrance by completing a one-turn
 * challenge that carries no menace or profile. complete searches the loaded events for a MOVE
 * event whose id contains moveEntranceEvent and shows the first match to the completing unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Assets.Code
{
    public class Ch_ExploreEntrance : Challenge
    {
        public Ch_ExploreEntrance(Location loc) : base(loc)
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
            return "Explore Entrance";
        }

        public override string getDesc()
        {
            return "Allows you agent to explore The Entrance (re-displays the event which normally occurs when you enter The Entrance's location)";
        }

        public override double getProfile()
        {
            return 0;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            int progress = 1;
            if (msgs != null)
                msgs.Add(new ReasonMsg("Base", 1));
            return progress;
        }

        public override double getComplexity()
        {
            // With progress of 1 per turn and complexity 1, the challenge finishes after one turn
            // of work.
            return 1;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.exploreRuins;
        }

        public override int isGoodTernary()
        {
            return 0;
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }

        public override bool validFor(UA ua)
        {
            // Only commandable agents may take this challenge.
            return ua.isCommandable();
        }

        public override void complete(UA u)
        {
            List<EventManager.ActiveEvent> events = new List<EventManager.ActiveEvent>();
            // The match is on a substring of the id, so any MOVE event whose id contains that text
            // qualifies. The loop stops at the first match, and if no such event is loaded,
            // completing the challenge has no effect.
            foreach (EventManager.ActiveEvent evt in EventManager.events.Values)
            {
                if (evt.type == EventData.Type.MOVE && evt.data.id.Contains("moveEntranceEvent"))
                {
                    
                    EventContext context = EventContext.withUnit(map, u);
                    EventData data = evt.data;
                    map.world.prefabStore.popEvent(data, context);
                    break;
                }
            }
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
            int[] tags = { };
            return tags;
        }
    }
}
