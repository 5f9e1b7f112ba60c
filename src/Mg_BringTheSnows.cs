/*
 * Channels a cold spell from a geomantic locus. On each turnTick the caster's lore and the locus
 * charge lower the transient temperature of hexes around the caster, and terrain is then
 * reassigned from climate. Each tick also records a −3 influence on the locus; completion itself
 * does nothing, so the whole effect comes from turnTick. It is valid while the locus holds more
 * than 10 charge, for units whose geomancy mastery meets mg_bringTheSnowReq. AI utility falls when
 * the caster's own human settlements in the area have habitability away from 0.5 or suffer famine.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Mg_BringTheSnows : Challenge
    {
        public Pr_GeomanticLocus locus;

        public Mg_BringTheSnows(Location loc, Pr_GeomanticLocus locus)
            : base(loc)
        {
            this.locus = locus;
        }

        public override String getDesc()
        {
            return "Channelled magic. Freezes the nearby lands, over time, potentially decreasing their habitability. Effect every turn depends on the geomantic locus's charge, and the caster's lore stat.";
        }
        public override String getRestriction()
        {
            return "Requires Geomancy Level " + this.map.param.mg_bringTheSnowReq.ToString() + " and for the geomantic locus here to be above 10% charge";
        }

        public override String getCastFlavour()
        {
            return "The clouds darken, and the sun seems to be lost for weeks at a time. The ground grows hard, cold, dead. Crop failure and unseasonal blizzards make human life here tenuous and desperate. If this continues, none will be able to endure. The lucky will flee, the unfortunate will die in their homes.";
        }

        override public double getMenace()
        {
            return (0);
        }
        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }
        override public String getName()
        {
            return "Geomancy: Bring the Snows";
        }
        override public double getProfile()
        {
            return 50;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            return (Math.Max(1, unit.getStatLore()));
        }
        override public double getComplexity()
        {
            return 100.0;
        }
        override public Sprite getSprite()
        {
            return map.world.iconStore.bringSnow;
        }

        public override int isGoodTernary()
        {
            return (-1);
        }

        override public bool validFor(UA ua)
        {
            return ua.getGeomancyMastery() >= map.param.mg_bringTheSnowReq;
        }

        /// <summary>
        /// The location plus its direct neighbours; only the utility uses this list, while the
        /// cooling in turnTick is based on a radius around the caster's hex.
        /// </summary>
        public List<Location> getAffected()
        {
            List<Location> resultant = new List<Location>();
            resultant.Add(this.location);
            foreach (Location l in this.location.getNeighbours())
            {
                resultant.Add(l);
            }
            return resultant;
        }

        override public void onBegin(Unit unit)
        {
            base.onBegin(unit);
            // The channelling is announced only when map.automatic is set.
            if (this.map.automatic)
            {
                map.addUnifiedMessage(unit, null, "Geomancy", unit.getName() + " is channelling bring the snows", UnifiedMessage.messageType.AGENT_GEOMANCY, true);
            }
        }
        override public void turnTick(UA u)
        {
            base.turnTick(u);
            // Lore divided by the fixed complexity of 100, capped at 1: lore 40 gives 0.4, and
            // lore 150 gives 1.
            double factor = Math.Min(1.0, (u.getStatLore() / this.getComplexity()));
            // The cooling is centred on the caster's current hex, not on the challenge location.
            Hex startHex = u.location.hex;
            // The whole grid is scanned on every tick.
            foreach (Hex[] hexs in map.grid)
            {
                foreach (Hex hex in hexs)
                {
                    // Euclidean distance in grid coordinates.
                    double distance = Math.Sqrt((startHex.x - hex.x) * (startHex.x - hex.x) + (startHex.y - hex.y) * (startHex.y - hex.y));
                    // The radius is 4 or 5, drawn afresh for each hex because Next(2) returns 0 or
                    // 1, so the edge of the cold zone is ragged: a hex at distance 4.5 is hit
                    // about half the time.
                    if (distance < 4 + Eleven.random.Next(2))
                    {
                        // Example: a factor of 0.4 and a charge of 50 lower each hit hex by 0.2 ×
                        // mg_deathOfTheSunIncrement per tick.
                        hex.transientTempDelta -= (float)(map.param.mg_deathOfTheSunIncrement * factor * (locus.charge/100));
                    }
                }
            }
            // A −3 influence is logged under the caster's name on every tick.
            locus.influences.Add(new ReasonMsg(u.getName(), -3));
            // The floor of 1 keeps the per-hex cooling above zero even on a drained locus.
            if (locus.charge < 1) locus.charge = 1;
            // Terrain is recomputed after the temperature changes so that the map reflects them.
            GraphicalMap.map.assignTerrainFromClimate();
        }

        public override bool isChannelled()
        {
            return true;
        }

        /// <summary>
        /// Nothing happens at completion; all of this challenge's effects are applied in turnTick.
        /// </summary>
        public override void complete(UA u)
        {

        }
        public override double getChannellingDanger()
        {
            return map.param.mg_channellingDanger_level2;
        }
        public override int getCastImg()
        {
            return 1;
        }
        public override int getCompletionMenace()
        {
            return (25);
        }
        /// <summary>
        /// The message profile of the challenge on completion.
        /// </summary>
        public override int getCompletionProfile()
        {
            return (10);
        }
        public override bool valid()
        {
            return this.locus.charge > 10;
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double util = base.getUtility(ua, msgs);
            double factor = this.locus.charge / 100;

            double roomForImprovement = 0;
            double famine = 0;
            // Only human settlements of the caster's own society count. Both distance of
            // habitability from 0.5 and famine level / 50 lower the score.
            foreach (Location l in this.getAffected())
            {
                if (l.soc != ua.society) continue;
                if (!(l.settlement is SettlementHuman)) continue;
                // Example: habitability 0.2 adds 0.3, and a famine level of 25 adds 0.5.
                roomForImprovement += Math.Abs(0.5 - l.hex.getHabilitability());
                famine += l.getStandardPropertyLevel(Property.standardProperties.FAMINE) / 50;
            }

            // With a charge of 60 the factor is 0.6, so the example above gives −0.3 × 0.6 = −0.18
            // times mg_bountifulHarvestUtility here and −0.3 times it for famine.
            double add = -roomForImprovement * factor * map.param.mg_bountifulHarvestUtility;
            util += add;
            if (msgs != null) msgs.Add(new ReasonMsg("Potential Gain", add));

            add = -famine * factor * map.param.mg_bountifulHarvestUtility;
            util += add;
            if (msgs != null) msgs.Add(new ReasonMsg("Famine", add));
            
            return util;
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
