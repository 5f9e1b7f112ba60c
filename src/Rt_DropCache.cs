/*
 * Creates an item cache at the agent's location and opens a trade screen between the agent's
 * person and that cache, so gold and items can be left for another agent. It is only available to
 * commandable agents holding gold or something in their first three item slots. Progress is a flat
 * 1 per turn against a complexity of 3.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;


namespace Assets.Code
{
    public class Rt_DropCache : Ritual
    {
        public Rt_DropCache(Location loc) : base(loc)
        {

        }

        public override string getName()
        {
            return "Drop Cache";
        }

        public override string getDesc()
        {
            return "Creates an item cache, and opens the trade screen with it, allowing you to add gold and items to it for another agent to pick it up.";

        }

        public override string getRestriction()
        {
            return "Requires you to have something to drop (either gold or items)";
        }

            public override double getProfile()
        {
            return 10;
        }

        public override double getMenace()
        {
            return 30;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.itemCache;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.OTHER;
        }


        public override bool validFor(UA ua)
        {
            // Reads item slots 0 to 2 directly, so the items array must have at least three
            // entries. Gold alone is enough, for example 1 gold with empty slots.
            return ua.isCommandable() && (ua.person.gold > 0 || (ua.person.items[0] != null || ua.person.items[1] != null || ua.person.items[2] != null));
        }

        
        public override bool valid()
        {
            return true;
        }

        public override int isGoodTernary()
        {
            return 0;
        }

        /// <summary>
        /// No menace or profile is added on completion.
        /// </summary>
        public override int getCompletionMenace()
        {
            return 0;
        }

        public override int getCompletionProfile()
        {
            return 0;
        }

        /// <summary>
        /// Stats are ignored, so every agent finishes in exactly 3 turns.
        /// </summary>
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

        public override void complete(UA u)
        {
            // Control is checked again at completion because the trade screen needs a
            // player-controlled agent, and automatic play has no trade screen.
            if (u.isCommandable() && !map.automatic)
            {
                // The cache property is attached to the location before the trade screen opens, so
                // it already exists when the screen uses it.
                Pr_ItemCache prop = new Pr_ItemCache(u.location);
                u.location.properties.Add(prop);
                map.world.prefabStore.popItemTrade(u.person, prop, "Swap Items");
            }
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
