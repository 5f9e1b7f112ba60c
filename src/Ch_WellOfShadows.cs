/*
 * Defines an agent challenge that is valid only while the given settlement's shadow is above 0.5.
 * An agent works it through its Lore stat, gaining that stat each turn with a floor of 1. When it
 * completes, it passes 50 and the challenge's location to Property.addToPropertySingleShot under
 * the WELL_OF_SHADOWS standard property. Its menace gain and complexity come from the map's
 * parameters, while its profile and menace values are fixed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Opens a Well of Shadows at a shadowed human settlement, or deepens the one already there.
    /// The well pushes the location's shadow into its lower-shadowed human neighbours.
    /// </summary>
    public class Ch_WellOfShadows : Challenge
    {
        /// <summary>
        /// The settlement whose shadow valid() reads. The constructor sets it apart from the
        /// location handed to the base class.
        /// </summary>
        public SettlementHuman settlement;

        public Ch_WellOfShadows(Location location, SettlementHuman settlementHuman) : base(location)
        {
            settlement = settlementHuman;
        }

        public override string getName()
        {
            return "Well of Shadows";
        }

        public override string getDesc()
        {
            return "Adds 50 to the <b>Well of Shadows</b> here, which spreads this location's <b>shadow</b> to neighbouring human settlements with less shadow. The well fades over time.";
        }

        public override string getRestriction()
        {
            return "Requires <b>shadow</b> above 50%";
        }

        public override string getCastFlavour()
        {
            return "The darkness here has grown deep enough to pool, and from the pool it overflows, seeping down the roads and rivers into the lands around.";
        }

        public override double getProfile()
        {
            return 30;
        }

        public override double getMenace()
        {
            return 30;
        }

        public override int getCompletionMenace()
        {
            return map.param.ch_wellOfShadowsMenaceGain;
        }

        public override int getCompletionProfile()
        {
            return 5;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        /// <summary>
        /// The stat is floored at 1, so an agent with Lore 0 or below still advances 1 per turn,
        /// and Lore 3 advances 3. The reason message is added only when a list is supplied, and it
        /// carries the same floored value that is returned.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            }
            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return map.param.ch_wellOfShadowsComplexity;
        }

        // Offered in the tutorial too
        public override int getSimplificationLevel()
        {
            return 0;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.wellOfShadows;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        /// <summary>
        /// Any agent may attempt the challenge, so the shadow test in valid() is the only gate.
        /// </summary>
        public override bool validFor(UA ua)
        {
            return true;
        }

        /// <summary>
        /// The comparison is strict: a shadow of exactly 0.5 is not enough. The "50%" in the
        /// restriction text corresponds to this 0.5.
        /// </summary>
        public override bool valid()
        {
            return settlement.shadow > 0.5;
        }

        public override void complete(UA u)
        {
            Property.addToPropertySingleShot("Well of Shadows", Property.standardProperties.WELL_OF_SHADOWS, 50, location);
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.SHADOW };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
