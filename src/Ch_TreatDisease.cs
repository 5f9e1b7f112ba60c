/*
 * A lore challenge, always valid and open to any agent, that cuts plague at the agent's location
 * by 60 on completion. Its profile and menace both scale with the charge of the first Pr_Plague
 * property found at the challenge location, and both fall to 0 when there is none.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_TreatDisease : Challenge
    {
        public Ch_TreatDisease(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            return "Treat Disease";
        }

        public override double getProfile()
        {
            // Returns on the first plague found, so only one Pr_Plague counts. A charge of 50
            // gives profile 20 here and menace 25 below.
            foreach (Property p in location.properties)
            {
                if (p is Pr_Plague)
                {
                    return p.charge * 0.4;
                }
            }

            return 0;
        }

        public override double getMenace()
        {
            foreach (Property p in location.properties)
            {
                if (p is Pr_Plague)
                {
                    return p.charge * 0.5;
                }
            }

            return 0;
        }

        public override int getCompletionProfile()
        {
            return 5;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", System.Math.Max(1, unit.getStatLore())));
            }

            // Floored at 1, so an agent with no lore still makes progress.
            return System.Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 20;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.plagueImmunity;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        public override string getDesc()
        {
            return "Reduces the level of plague at this location by a large degree";
        }

        public override void complete(UA u)
        {
            // Applied to the agent's location as a single-shot change of -60 to the plague
            // property.
            Property.addToPropertySingleShot("Treatment", Property.standardProperties.PLAGUE, -60, u.location);
        }
        public override bool valid()
        {

            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { (Tags.CRUEL), (Tags.DISEASE) };
        }
    }
}
