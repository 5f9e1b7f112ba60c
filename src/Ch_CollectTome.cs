/*
 * Defines a one-turn challenge that hands the Laughing Tome to the completing agent through the
 * trade screen. Progress is a flat 1 per turn against a complexity of 1, so any unit finishes on
 * its first turn whatever its stats. complete purges existing tomes and then offers a fresh one
 * from a world-side exchange.
 */
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_CollectTome : Challenge
    {
        public Ch_CollectTome(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            return "Collect Tome";
        }

        
        public override double getProfile()
        {
            return 0;
        }

        public override double getMenace()
        {
            return 0;
        }

        /// <summary>
        /// Stats play no part; progress is always 1.
        /// </summary>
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

        public override int getCompletionProfile()
        {
            return 3;
        }

        public override int getCompletionMenace()
        {
            return 10;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.OTHER;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.i_laughingTome;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override string getDesc()
        {
            return "Collect the Laughing King's Tome from this location, adding it to the unit's inventory";
        }

        public override void complete(UA u)
        {
            // purgeExisting runs before the new tome is created, so the fresh copy made on the
            // next lines cannot be affected by it.
            I_LaughingTome.purgeExisting(map, true);
            // The exchange stands for the world side of the trade and holds only the new tome;
            // popItemTrade lets the agent take it into their inventory.
            ItemToWorldExchange exchange = new ItemToWorldExchange(map);
            exchange.addItemToSet(new I_LaughingTome(map));
            map.world.prefabStore.popItemTrade(u.person,exchange,"Swap Items");
        }

        public override bool valid()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[0];
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
