/*
 * Defines a lore challenge attached to a Pr_Plague property that adds to the plague at this
 * location. valid() reads the parent plague's charge, and getMenace weighs the current plague
 * level against shadow. complete adds plague as a one-shot standard property on the agent's
 * location.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_CultivateDisease : Challenge
    {
        /// <summary>
        /// The plague property this challenge belongs to; valid() compares its charge against 200.
        /// </summary>
        public Pr_Plague parent;

        public Ch_CultivateDisease(Location loc, Pr_Plague plague) : base(loc)
        {
            parent = plague;
        }

        public override string getName()
        {
            return "Cultivate Disease";
        }

        public override string getCastFlavour()
        {
            return "It can be grown, tended to, nurtured, like a delicate flower in a garden. Or a crop, in a fetid orchard.";
        }

        public override double getProfile()
        {
            return 50;
        }

        /// <summary>
        /// In a location with more than 0.5 shadow the menace is -50. Otherwise it is 0.4 × (150 −
        /// plague level), so plague 50 gives 40 and plague 200 gives -20, and the challenge rates
        /// lower as plague grows.
        /// </summary>
        public override double getMenace()
        {
            if (location.getShadow() > 0.5) 
            {
                return -50;
            }
            return (150- location.getStandardPropertyLevel(Property.standardProperties.PLAGUE))*0.4;
        }

        public override int getCompletionProfile()
        {
            return 5;
        }

        public override int getCompletionMenace()
        {
            return 10;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }
        
        public override double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs = null)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            }

            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 25;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.plague;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override string getDesc()
        {
            return "Increases the <b>plague</b> in this location by " + map.param.ch_plagueIncreaseAmount + ". If a plague exceeds " + map.param.prop_plagueSpreadReq + "% it will start spreading to neighbouring locations";
        }

        public override void complete(UA u)
        {
            // Adds a fixed 40 to the plague standard property, labelled "Treatment", on the
            // agent's current location through a single-shot entry.
            Property.addToPropertySingleShot("Treatment", Property.standardProperties.PLAGUE, 40, u.location);
        }

        public override string getRestriction()
        {
            return "Requires plague level < 200";
        }

        public override bool valid()
        {
            // Uses the parent property's charge: 199 still allows another cultivation, while 200
            // or more ends it.
            return parent.charge < 200;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] {Tags.CRUEL, Tags.DISEASE };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
