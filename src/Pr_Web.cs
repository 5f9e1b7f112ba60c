/*
 * A one-shot trap on a location: on a turn tick it disrupts the first non-commandable UAG found
 * there that is travelling or heading to a challenge, then removes itself.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Pr_Web : Property
    {
        public List<Challenge> challenges = new List<Challenge>();
        public Pr_Web(Location loc) : base(loc)
        {

        }

        public override string getName()
        {
            return "Entangling Web";
        }

        public override void turnTick()
        {
            foreach (Unit u in location.units)
            {
                UAG v = u as UAG;
                if (v != null)
                {
                    // Only units reporting isCommandable false are caught; commandable ones pass
                    // through.
                    if (!u.isCommandable())
                    {
                        // Checks the current task type; units idling or doing other tasks are left
                        // alone.
                        if (v.task is Task_GoToLocation || v.task is Task_GoToPerformChallenge)
                        {
                            // The disruption length is map.param.minion_webspinnerDisruption, the
                            // same value the description shows.
                            u.task = new Task_Disrupted(map.param.minion_webspinnerDisruption);
                            location.properties.Remove(this);
                            map.addMessage(u.getName() + " is tangled in a web", 0.5, true, u.location.hex);
                            // Returning right after removal means one web catches at most one unit
                            // and is gone afterwards.
                            return;
                        }
                    }
                }
            }
        }

        public override string getDesc()
        {
            return "The next hero to walk through this location risks being disrupted for " + map.param.minion_webspinnerDisruption + " turns.";
        }

        public override bool canTriggerCrisis()
        {
            return false;
        }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.web;
        }

        public override standardProperties getPropType()
        {
            return standardProperties.OTHER;
        }
    }
}
