/*
 * Lore-based channelled challenge that, once begun on a location holding a geomantic locus, cools
 * the whole map on every turn it is channelled. Geomancy mastery decides who may take it, and the
 * locus's charge decides whether it is available. Each tick lowers every hex's transient
 * temperature, records a drain against the locus, keeps the charge at 1 or more and rebuilds
 * terrain from the new climate. Progress comes from the caster's lore, floored at 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Channelled spell that cools every hex of the world each turn, the world-wide form of Bring
    /// the Snows. complete() does nothing, so the whole effect comes from turnTick.
    /// </summary>
    public class Mg_DeathOfTheSun : Challenge
    {
        public Pr_GeomanticLocus locus;

        public Mg_DeathOfTheSun(Location loc, Pr_GeomanticLocus pr_GeomanticLocus) : base(loc)
        {
            this.locus = pr_GeomanticLocus;
        }

        public override string getName()
        {
            return "Geomancy: Death of the Sun";
        }

        public override string getDesc()
        {
            return "Channelled magic. The whole world grows colder, over time, potentially decreasing the habitability of every land. Effect every turn depends on the geomantic locus's charge, and the caster's lore stat.";
        }

        public override string getRestriction()
        {
            // The same parameter is tested in validFor, so the restriction text and the actual
            // gate stay in step.
            return "Requires Geomancy Level " + map.param.mg_deathOfTheSunyReq.ToString() + " and for the geomantic locus here to be above 10% charge";
        }

        public override string getCastFlavour()
        {
            return "The sun dims, a little more each day, as though a veil were drawn slowly across it. Winters come early and leave late, and in every land the harvests fail together.";
        }

        public override double getMenace()
        {
            return map.param.mg_deathOfTheSunMenace;
        }

        public override double getProfile()
        {
            return 50;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            // Lore is floored at 1 so a zero-lore caster still advances; the floored value is both
            // reported and returned.
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 100.0;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.deathOfTheSun;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override bool validFor(UA ua)
        {
            return ua.getGeomancyMastery() >= map.param.mg_deathOfTheSunyReq;
        }

        public override bool valid()
        {
            // The test is strictly above 10, so a locus at exactly 10 charge makes the challenge
            // unavailable.
            return locus.charge > 10;
        }

        public override void onBegin(Unit unit)
        {
            base.onBegin(unit);
            // The announcement is made only when map.automatic is set.
            if (map.automatic)
            {
                map.addUnifiedMessage(unit, null, "Geomancy", unit.getName() + " is channelling death of the sun", UnifiedMessage.messageType.AGENT_GEOMANCY, true);
            }
        }

        /// <summary>
        /// Cooling per hex per turn is the increment × lore factor × charge fraction, as in Bring
        /// the Snows, but over every hex of the map.
        /// </summary>
        public override void turnTick(UA u)
        {
            base.turnTick(u);
            // The lore factor is capped at 1 by the complexity of 100: lore 40 gives 0.4 and lore
            // 150 gives 1, so lore above 100 adds nothing.
            double factor = Math.Min(1.0, (u.getStatLore() / this.getComplexity()));
            // Each element of map.grid is a row of hexes, so the inner loop reaches every hex of
            // every row and none is skipped.
            foreach (Hex[] hexs in map.grid)
            {
                foreach (Hex hex in hexs)
                {
                    hex.transientTempDelta -= (float)(map.param.mg_deathOfTheSunIncrement * factor * (locus.charge / 100));
                }
            }
            locus.influences.Add(new ReasonMsg(u.getName(), -3));
            // Charge is floored at 1 after the drain is recorded, so this tick never leaves it at
            // zero; at 10 or below, valid() already fails.
            if (locus.charge < 1) locus.charge = 1;
            // Terrain is reassigned from climate once per tick for the whole map, after all hexes
            // have been cooled.
            GraphicalMap.map.assignTerrainFromClimate();
        }

        public override bool isChannelled()
        {
            return true;
        }

        public override void complete(UA u)
        {

        }

        public override double getChannellingDanger()
        {
            return map.param.mg_channellingDanger_level3;
        }

        public override int getCastImg()
        {
            return 1;
        }

        public override int getCompletionMenace()
        {
            return 25;
        }

        public override int getCompletionProfile()
        {
            return 10;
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
