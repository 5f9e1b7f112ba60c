/*
 * Defines a LORE challenge that sets a settlement's shadow to full once the settlement is
 * completely infiltrated. valid requires a settlement, shadow below 1 and infiltration exactly 1.
 * complete sets shadow to 1, which makes valid false from then on. Menace shrinks as shadow grows
 * and is scaled up by the well of shadows property.
 */
using System; 
using System.Collections.Generic;


namespace Assets.Code
{
    public class Ch_Enshadow : Challenge
    {
        public Ch_Enshadow(Location loc)
            : base(loc)
        {
        }

        public override string getName()
        {
            return "Enshadow";
        }

        public override string getDesc()
        {
            return "Enshadows this location, creating an expanding region of darkness. Nobles will gain <b>shadow</b> if they are in enshadowed locations, and will then not defend themselves against the threats the world faces.";
        }

        public override string getRestriction()
        {
            return "Requires 100% Infiltration";
        }

        public override string getCastFlavour()
        {
            return "The darkness swirls out the shadows, swallowing up houses, streets, cities and provinces. Candles and bonfires seem as distant as the stars at night, and cast as much light."; 
        }

        public override double getProfile()
        {
            return 50;
        }
        /// <summary>
        /// Menace is 50 times the share not yet in shadow, times 1 + wellOfShadows / 100, with that
        /// multiplier capped at 2. With shadow 0.4 and well 50 it is 50 * 0.6 * 1.5 = 45; a well of
        /// 100 or more hits the cap of 2. It reads location.settlement, so it assumes a settlement
        /// exists, as valid requires.
        /// </summary>
        public override double getMenace()
        {
            return 50.0 * (1-location.settlement.shadow) * Math.Min((location.getStandardPropertyLevel(Property.standardProperties.WELL_OF_SHADOWS) / 100.0) + 1, 2);
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.enshadow;
        }
        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }
        public override bool validFor(UA ua)
        {
            return true;
        }
        public override bool valid()
        {
            // Infiltration must equal exactly 1, which is full infiltration. Once shadow reaches 1
            // the challenge is no longer offered.
            return location.settlement != null && location.settlement.shadow < 1 && location.settlement.infiltration == 1;
        }

        public override int isGoodTernary()
        {
            return -1; 
        }

        public override int getCompletionMenace()
        {
            return 5;
        }
        public override int getCompletionProfile()
        {
            return 5;
        }
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));

            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            // Tutorial maps use complexity 10 instead of 25.
            return map.tutorial ? 10 : 25;
        }

        public override void complete(UA u)
        {
            // If there is no settlement at completion, nothing changes.
            if (location.settlement != null)
            {
                location.settlement.shadow = 1;
            }
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.SHADOW };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { Tags.COMBAT }; 
        }
    }
}
