/*
 * Defines an INTRIGUE challenge, tied to one market subsettlement, that spends gold to refresh
 * that market's stock. valid requires the market to be infiltrated, and validFor requires the
 * agent to hold at least the restock cost. complete deducts the cost and calls restock on each of
 * the market's buy-item challenges.
 */
using System; 
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_ForceRestock : Challenge
    {
        public Ch_ForceRestock(Location loc, Sub_Market sub) : base(loc)
        {
            this.sub = sub;
        }

        /// <summary>
        /// The market whose buy challenges get restocked. The constructor sets it, and getName,
        /// valid and complete all read it.
        /// </summary>
        public Sub_Market sub; 

        public override string getName()
        {
            return "Force Restock " + sub.getName(); 
        }

        public override string getCastFlavour()
        {
            return "The law has its uses, at times.";
        }

        public override string getDesc()
        {
            return "Bribe guards to find 'irregularities' with the merchandise on sale at this market, to force the merchant to change the wares available. The greater prosperity is above 100%, the more likely it is that rare items might come on sale"; 
        }

        public override string getRestriction()
        {
            return "Requires " + map.param.ch_forceRestockCost.ToString() + " <b>gold</b> and the market to be infiltrated"; 
        }

        public override double getProfile()
        {
            return 30; 
        }

        public override double getMenace()
        {
            return 20; 
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.market; 
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.INTRIGUE; 
        }

        public override bool validFor(UA ua) 
        {
            // The gold check is made only here. An agent holding exactly the cost qualifies and
            // has 0 gold left after completion.
            return ua.person.gold >= map.param.ch_forceRestockCost; 
        }

        public override bool valid()
        {
            return sub.infiltrated; 
        }

        public override int isGoodTernary()
        {
            return -1; 
        }

        public override int getCompletionMenace()
        {
            return 2; 
        }

        public override int getCompletionProfile()
        {
            return 0; 
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Stat: Intrigue", Math.Max(1, unit.getStatIntrigue())));

            return Math.Max(1, unit.getStatIntrigue());
        }

        public override double getComplexity()
        {
            return 10; 
        }

        public override void complete(UA u)
        {
            // The cost is subtracted before restocking and is not checked again here, so this
            // depends on validFor having held.
            u.person.gold -= map.param.ch_forceRestockCost; 
            // Every Ch_BuyItem in sub.buyChallenges is restocked. If that list is empty, the gold
            // is still spent.
            foreach (Ch_BuyItem cb in sub.buyChallenges)
            {
                cb.restock(); 
            }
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
