/*
 * Might-based challenge that lets a hero take a tenth of an orc plunder cache's gold. It is valid
 * while the cache holds more than 10 gold, and its utility grows with the size of the cache.
 * Completion moves the truncated tenth from the cache to the unit's person and posts a map message
 * at the unit's hex.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_Orcs_StealPlunder : Challenge
    {
        /// <summary>
        /// Plunder cache at this location. Completion reduces its gold in place.
        /// </summary>
        public Pr_OrcPlunder cache;

        public Ch_Orcs_StealPlunder(Location loc, Pr_OrcPlunder cache) : base(loc)
        {
            this.cache = cache;
        }

        override public string getName()
        {
            return "Steal Orc Plunder";
        }

        override public string getDesc()
        {
            return "Takes 10% of the orc plunder for this hero";
        }

        public override string getRestriction()
        {
            return "";
        }
        override public double getProfile()
        {
            return 80;
        }
        override public double getMenace()
        {
            return 30;
        }

        override public Sprite getSprite()
        {
            return map.world.iconStore.itemCache;
        }

        override public challengeStat getChallengeType()
        {
            return challengeStat.MIGHT;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        override public bool valid()
        {
            // Needs more than 10 gold, so each completion takes at least 1 after truncation; 11
            // gold gives 1.
            return cache.gold>10;
        }

        override public int isGoodTernary()
        {
            return 1;
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs = null)
        {
            double utility = base.getUtility(ua, msgs);
            // Utility rises linearly with the gold held; 200 gold with a multiplier of 0.1 adds
            // 20. The reason line is added whenever messages are collected.
            double extraValue = cache.gold * map.param.ch_stealOrcPlunderUtilityMult;
            utility += extraValue;
            if(msgs != null)
                msgs.Add(new ReasonMsg("Amount of gold", extraValue));
            return utility;
        }
        override public int getCompletionMenace()
        {
            return 0;
        }

        public override int getCompletionProfile()
        {
            return 0;
        }

        /// <summary>
        /// The reason line shows raw Might, while the return value is floored at 1. With Might 0,
        /// the line reads 0 but progress is 1.
        /// </summary>
        override public double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs = null)
        {
            if(msgs != null)
                msgs.Add(new ReasonMsg("Stat: Might", unit.getStatMight()));
            return (System.Math.Max(1, unit.getStatMight()));
        }

        public override int getInherentDanger()
        {
            return map.param.ch_stealOrcPlunderDanger;
        }

        override public double getComplexity()
        {
            return 20;
        }

        override public void complete(UA u)
        {
            // The gain is truncated to an int: 155 gold gives 15, leaving 140 in the cache.
            int gain = (int)(0.1*cache.gold);
            cache.gold -= gain;
            u.person.gold += gain;
            map.addMessage(u.getName() + " loots orc plunder", 0.5, false, u.location.hex);
        }

        override public int[] buildPositiveTags()
        {
            return new int[] { Tags.GOLD };
        }
        override public int[] buildNegativeTags()
        {
            return new int[] { Tags.ORC };
        }
    }
}
