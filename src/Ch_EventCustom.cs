/*
 * Wraps a challenge defined by user-created event data. The constructor copies in the name,
 * description, ternary, profile, menace, attraction, complexity, image key and outcome event id,
 * and the overrides mostly hand those values back. On completion it shows the outcome event for
 * the completing unit and then removes itself from the settlement's custom challenge list, so each
 * instance is completed once. Progress is one point per turn, so the turns needed equal the custom
 * complexity.
 */
using System;
using System.Collections.Generic;


namespace Assets.Code
{
    //these are for user-created challenges for custom events
    public class Ch_EventCustom : Challenge
    {
        public String customName;
        public String customDesc;
        public string outcome;
        public int tern;
        public int customAttraction;
        public int customProfile;
        public int customMenace;
        public string customImage;
        public int customComplexity;
        /// <summary>
        /// tern is returned unchanged by isGoodTernary, and profile and menace become the
        /// completion values. The in-progress profile stays fixed at 50 whatever is passed here.
        /// </summary>
        public Ch_EventCustom(Location loc, string nm, string desc, int tern, int profile, int menace, int attraction, int complexity, string image, string outcomeEvent) : base(loc)
        {
            this.customName = nm;
            this.customDesc = desc;
            this.tern = tern;
            this.customProfile = profile;
            this.customMenace = menace;
            this.customImage = image;
            this.customAttraction = attraction;
            this.outcome = outcomeEvent;
            this.customComplexity = complexity;
        }

        public override String getDesc()
        {
            return customDesc;
        }

        public override String getRestriction()
        {
            return "";
        }

        public override double getMenace()
        {
            return customAttraction;
        }

        public override bool hasStandardCompletionMessage()
        {
            return false;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.OTHER;
        }

        public override String getName()
        {
            return customName;
        }

        public override double getProfile()
        {
            return 50;
        }

        public override int getCompletionMenace()
        {
            return customMenace;
        }

        public override int getCompletionProfile()
        {
            return customProfile;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Base", 1));
            return 1;
        }

        public override double getComplexity()
        {
            return customComplexity;
        }

        public override UnityEngine.Sprite getSprite()
        {
            // customImage is used as a key into EventManager.loadedModImages.
            return EventManager.loadedModImages[customImage];
        }

        public override int isGoodTernary()
        {
            return tern;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override void complete(UA u)
        {
            // The outcome id is looked up in EventManager.events, and the event is shown with a
            // context built around the completing unit.
            EventContext context = EventContext.withUnit(map, u);
            map.world.prefabStore.popEvent(EventManager.events[outcome].data, context);
            // The removal uses the completing unit's current location, so the challenge is taken
            // out of that settlement's customChallenges list.
            u.location.settlement.customChallenges.Remove(this);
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
