/*
 * Challenge at an item cache that, on completion, either reports the cache expired, opens the
 * trade screen for a commandable agent, or has any other agent take every item and all the gold.
 * Any agent can take it at any time, and it advances one progress point per turn against a
 * complexity of one.
 */
using UnityEngine;

namespace Assets.Code
{
    public class Ch_AccessCache : Challenge
    {
        public Pr_ItemCache cache;

        public Ch_AccessCache(Location loc, Pr_ItemCache cache) : base(loc)
        {
            this.cache = cache;
        }

        public override string getName()
        {
            return "Access Cache";
        }

        public override string getDesc()
        {
            return "Opens the trade screen with this item cache, allowing you to take or add gold and " +
                   "items from it. " + cache.getContentsDesc();
        }

        public override string getRestriction()
        {
            return "";
        }

        public override double getProfile()
        {
            return 10.0;
        }

        public override double getMenace()
        {
            return 30.0;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.itemCache;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.OTHER;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override bool valid()
        {
            return true;
        }

        public override int isGoodTernary()
        {
            return 0;
        }

        public override int getCompletionMenace()
        {
            return 0;
        }

        public override int getCompletionProfile()
        {
            return 0;
        }

        public override double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs)
        {
            // The same base value is both recorded as the reason and returned, so the progress
            // breakdown matches the total.
            msgs?.Add(new ReasonMsg("Base", 1.0));
            return 1.0;
        }

        public override double getComplexity()
        {
            return 1.0;
        }

        public override void complete(UA u)
        {
            // A charge of exactly zero is treated as an expired cache, and nothing is transferred
            // in that case.
            if (cache.charge == 0.0)
            {
                map.world.prefabStore.popMsg("This cache was empty for too long and is gone, you must form a new one.",
                    false, false);
            }
            else if (u.isCommandable())
            {
                map.world.prefabStore.popItemTrade(u.person, cache, "Swap Items", -1, -1);
            }
            else
            {
                // Non-commandable agents loot automatically: each non-null item goes to the
                // agent's person and every slot is cleared, so the cache ends with no items and
                // zero gold.
                for (var index = 0; index < cache.items.Length; ++index)
                {
                    if (cache.items[index] != null) u.person.gainItem(cache.items[index], false);
                    cache.items[index] = null;
                }
                u.person.gold += cache.gold;
                cache.gold = 0;
                map.addUnifiedMessage(u, null, "Cache Looted",
                    u.getName() + " has looted the item cache at " + u.location.getName(true) +
                    " and taken or destroyed all the items therein", UnifiedMessage.messageType.CACHE_GONE, false);
            }
        }

        /// <summary>
        /// The GOLD tag would let T_ChallengeBooster traits add progress, but
        /// Challenge.getProgressPerTurn skips boosters for OTHER-type challenges like this one.
        /// </summary>
        public override int[] buildPositiveTags()
        {
            return new[] {Tags.GOLD};
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
