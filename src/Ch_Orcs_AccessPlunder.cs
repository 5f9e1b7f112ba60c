/*
 * Lets an agent reach a Pr_OrcPlunder cache at a fully infiltrated location. Completion branches
 * three ways: a cache with zero charge only shows a message, a commandable unit opens the
 * item-trade screen with the cache, and any other unit takes everything. Progress is a flat 1 per
 * turn against complexity 1, and completion adds no menace or profile.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_Orcs_AccessPlunder : Challenge
    {
        public Pr_OrcPlunder cache;

        public Ch_Orcs_AccessPlunder(Location loc, Pr_OrcPlunder cache)
            :base(loc)
        {

            this.cache = cache;
        }

        public override string getName()
        {
            return "Take from Plunder";
        }

        public override string getDesc()
        {
            return "Opens the trade screen with the orc plunder, allowing you to take or add gold and items from it.";
        }

        public override string getRestriction()
        {
            return "Requires this location to be 100% infiltrated";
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
            // Anything below full infiltration makes the task unavailable.
            if (location.settlement.infiltration < 1)
            {
                return false;
            }
            else
            {
                return true;
            }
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
            return 1;
        }


        public override void complete(UA u)
        {
            // A charge of 0 is checked first, so neither the trade screen nor looting happens for
            // a cache in that state.
            if (cache.charge == 0)
            {
                map.world.prefabStore.popMsg("This cache was empty for too long and is gone, you must form a new one.",false,false);

            }else if (u.isCommandable())
            {
                map.world.prefabStore.popItemTrade(u.person,cache,  "Swap Items");
            }
            else
            {
                // Every slot is cleared whether or not it held an item. Gold is moved to the agent
                // before the cache total is zeroed, so the cache ends empty.
                for(int i =0;i<cache.items.Length;i++)
                {
                    if (cache.items[i] != null)
                    {
                        u.person.gainItem(cache.items[i]);
                    }

                    cache.items[i]=null;
                }
                u.person.gold += cache.gold;
                cache.gold = 0;
                map.addUnifiedMessage(u,null,"Cache Looted", u.getName() + " has looted the item cache at "+u.location.getName() + " and taken or destroyed all the items therein", UnifiedMessage.messageType.CACHE_GONE);

            }
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.GOLD };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] {  };
        }
    }
}
