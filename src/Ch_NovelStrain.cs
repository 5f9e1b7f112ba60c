/*
 * Lore task tied to a Pr_Plague that, when finished, halves every plague-immunity property at the
 * agent's location and at each neighbouring location. It stays available while its parent plague
 * has charge above zero. Menace is -50 in heavy shadow and otherwise falls as plague grows.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_NovelStrain : Challenge
    {
        public Pr_Plague parent;
        public Ch_NovelStrain(Location loc, Pr_Plague plague)
            :base(loc)
        {
            parent = plague;
        }

        public override string getName()
        {
            return "Novel Strain";
        }

        public override string getCastFlavour()
        {
            return "The disease mutates, and grows new forms, to spread anew to those who have already survived its precedessor malady. It is remorseless and relentless, testing the weakenesses of human biology until finally it takes its victim.";
        }

        public override double getProfile()
        {
            return 50;
        }

        public override double getMenace()
        {
            // Shadow above 0.5 gives -50; otherwise menace is (150 minus plague) times 0.4, so
            // plague 50 gives 40 and plague 150 gives 0.
            if (this.location.getShadow() > .5f)
            {
                return -50;
            }
            else
            {
                return (150 - this.location.getStandardPropertyLevel(Property.standardProperties.PLAGUE)) * .4;
            }
        }

        public override int getCompletionProfile()
        {
            return 5;
        }

        public override int getCompletionMenace()
        {
            return 5;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            }
            // Lore with a floor of 1; the reason entry records the floored value.
            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 30;
        }


        public override bool validFor(UA ua)
        {
            return true;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.plague;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override string getDesc()
        {
            return "Halves the <b>plague immunity</b> in this and surrounding locations, allowing <b>plague</b> to continue to grow. If a plague reaches "+ map.param.prop_plagueSpreadReq.ToString() + "% it will start spreading to neighbouring locations";
        }

        public override void complete(UA u)
        {
            // Uses the completing unit's location and its neighbours, not the challenge's stored
            // location. Each immunity property found is halved (charge 80 becomes 40), and other
            // properties are untouched.
            foreach (Property p in u.location.properties)
            {
                if (p.getPropType() == Property.standardProperties.PLAGUE_IMMUNITY)
                {
                    p.charge /= 2;
                }
            }
            foreach (Location l in u.location.getNeighbours())
            {
                foreach (Property p in l.properties)
                {
                    if (p.getPropType() == Property.standardProperties.PLAGUE_IMMUNITY)
                    {
                        p.charge /= 2;
                    }
                }
            }
        }

        public override string getRestriction()
        {
            return "Requires plague";
        }

        public override bool valid()
        {
            // Valid while the parent plague has any charge; at 0 or below, the task is
            // unavailable.
            return parent.charge > 0;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.CRUEL,Tags.DISEASE };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] {  };
        }
    }
}
