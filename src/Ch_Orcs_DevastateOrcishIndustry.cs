/*
 * Might-based challenge that cuts orcish industry by 35 at an orc camp. It stays valid only while
 * the location's settlement is a Set_OrcCamp with industry above 40, so one completion from 75
 * lands at 40 and retires it. Menace is half the current industry, and danger comes from a map
 * parameter. The negative tags include one tied to the specific orc group.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// A challenge that allows damaging Orcish industry, weakening the armies it supports
    /// </summary>
    public class Ch_Orcs_DevastateOrcishIndustry : Challenge
    {
        /// <summary>
        /// The orc group this camp belongs to. Only its index is read, to build a per-group
        /// negative tag.
        /// </summary>
        public SG_Orc orcs;

        public Ch_Orcs_DevastateOrcishIndustry(Settlement set, SG_Orc orcs) : base(set.location)
        {
            this.orcs = orcs;
        }

        override public string getName()
        {
            return "Devastate Orcish Industry";
        }

        override public string getDesc()
        {
            return "Damages the orc industry in this location, reducing it by 35, reducing the effectiveness of the armies which depend on this orc settlement for support.";
        }

        public override string getRestriction()
        {
            return "Requires an orc camp with industry > 40%";
        }

        public override int getInherentDanger()
        {
            return map.param.ch_devastateOrcIndustryDanger;
        }
        override public double getProfile()
        {
            return 40;
        }
        override public double getMenace()
        {
            return location.getStandardPropertyLevel(Property.standardProperties.ORCISH_INDUSTRY) / 2;
        }

        override public Sprite getSprite()
        {
            return map.world.iconStore.orcishIndustry;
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
            // The comparison is strictly greater than 40, so industry of exactly 40 makes the
            // challenge invalid.
            return (location.settlement is Set_OrcCamp && location.getStandardPropertyLevel(Property.standardProperties.ORCISH_INDUSTRY)>40);
        }

        override public int isGoodTernary()
        {
            return 1;
        }

        override public int getCompletionMenace()
        {
            return 0;
        }
        public override int getCompletionProfile()
        {
            return 3;
        }

        /// <summary>
        /// Progress starts from Might. A result below 1 is raised by one, so Might 0 becomes 1, and
        /// only that branch adds the Base reason line.
        /// </summary>
        override public double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs = null)
        {
            int result = 0;
            result += (unit.getStatMight());
            if(msgs != null)
                msgs.Add(new ReasonMsg("Stat: Might", unit.getStatMight()));
            if (result < 1)
            {
                result++;
                if(msgs != null)
                    msgs.Add(new ReasonMsg("Base", 1));
            }
            return result;
        }
        override public double getComplexity()
        {
            return 40;
        }
        
        override public void complete(UA u)
        {
            // Applies a one-shot change of -35 to orcish industry at this location, labelled as
            // the unit's assault.
            Property.addToPropertySingleShot(u.getName()+" assault",Property.standardProperties.ORCISH_INDUSTRY, -35, location);
        }

        override public int[] buildPositiveTags()
        {
            return new int[] {Tags.DANGER};
        }
        override public int[] buildNegativeTags()
        {
            return new int[] { Tags.ORC };
        }
        /// <summary>
        /// Overrides the built tags with the shared orc tag plus the orc group's index offset by
        /// 20000. For example, index 3 gives 20003, so each group gets a distinct tag.
        /// </summary>
        public override int[] getNegativeTags()
        {
            return new int[] { Tags.ORC, orcs.index + 20000 };
        }
    }
}
