/*
 * Offers a lore task at a docks location that adds a Pr_MalignCatch property when finished. It is
 * available only while the docks sub-location is infiltrated and neither a Pr_MalignCatch nor a
 * Pr_DeepOneCult is present, so completing it makes it unavailable here. Menace drops to a
 * negative value in heavy shadow and otherwise shrinks as local plague rises.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_MalignCatch : Challenge
    {
        public Sub_Docks sub;

        public Ch_MalignCatch(Location loc, Sub_Docks sewers)
            :base(loc)
        {
            this.sub = sewers;
        }

        public override double getMenace()
        {
            // Shadow above 0.5 gives -50; otherwise menace is half of 100 minus the plague level,
            // so plague 40 gives 30 and plague 0 gives 50.
            if (this.location.getShadow() > .5f)
            {
                return -50;
            }
            else
            {
                return (100 - this.location.getStandardPropertyLevel(Property.standardProperties.PLAGUE)) * .5f;
            }
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override string getName()
        {
            return "Malign Catch";
        }

        public override double getProfile()
        {
            return 50;
        }
        public override int getCompletionMenace()
        {
            return 8;
        }

        public override int getCompletionProfile()
        {
            return 5;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1,unit.getStatLore())));
            }
            // Progress equals lore with a floor of 1, so lore 0 still advances by 1 per turn; the
            // reason entry shows the same floored value.
            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 40;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.malignCatch;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override void complete(UA u)
        {
            
            // The new property is what valid checks for, so this challenge closes here once done.
            Property malign=new Pr_MalignCatch(location);
            location.properties.Add(malign);
        }
        public override bool valid()
        {
            // Either blocking property ends the scan at once; only when neither is present does
            // docks infiltration decide.
            foreach(Property p in location.properties)
            {
                if(p is Pr_MalignCatch)
                {
                    return false;
                }

                if (p is Pr_DeepOneCult)
                {
                    return false;
                }
            }
            return this.sub.infiltrated;
        }

        public override string getDesc()
        {
            return "Alters the aquatic life in this area, mutating them into darker forms. These will constantly slowly increase madness and shadow each turn. Heroes can hold these effects at bay, but will need to constantly work to hold back this umbral tide. Can be used to start a <b>Deep One Cult</b> here.";
        }

        public override string getRestriction()
        {
            return "Requires the Docks to be infiltrated. Cannot start a second malign catch if one already exists or if a Deep One Cult is present in this location.";
        }

        public override string getCastFlavour()
        {
            return "The darkness of the ocean conceals horrors, twisting and squirming deep beneath the waves, where the purifying light of the sun cannot reach. To eat the animals which swim amongst these nightmares is to risk corrupting one's soul, as their malign taint infects all it touches";
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            // Fixed utility, independent of the agent and the location.
            return 50;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.SHADOW, Tags.DISEASE };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
