/*
 * Defines a channelled geomancy challenge that, on each turn while channelled, pulls the climate
 * of every hex in this location and its neighbours toward 0.5 and drains the geomantic locus.
 * getAffected supplies the list of locations for both turnTick and getUtility. getUtility scores
 * the cast by how far human settlements on that list sit from 0.5 habitability and by their
 * famine, each weighted by the agent's relation to their society. complete does nothing, so all
 * the effect comes from the per-turn ticks.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Mg_G_BountifulHarvest : Challenge
    {
        public Pr_GeomanticLocus locus;

        public Mg_G_BountifulHarvest(Location loc, Pr_GeomanticLocus locus) : base(loc)
        {
            this.locus = locus;
        }

        public override double getMenace()
        {
            return 0;
        }
        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override string getName()
        {
            return "Geomancy: Bountiful Harvest";
        }
        public override double getProfile()
        {
            return 50;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Stat: Lore", System.Math.Max(1, unit.getStatLore())));
            return System.Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            // turnTick also uses this as a divisor: the strength of each tick is lore / 150,
            // capped at 1.
            return 150;
        }

        public override double getChannellingDanger()
        {
            return map.param.mg_channellingDanger_level1;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.give;
        }

        public override int isGoodTernary()
        {
            return 0;
        }

        public override bool validFor(UA ua)
        {
            return ua.getGeomancyMastery() >= map.param.mg_bountifulGeomancyReq;
        }
        /// <summary>
        /// This location comes first, followed by each neighbour that getNeighbours returns.
        /// </summary>
        public List<Location> getAffected()
        {
            List<Location> locs = new List<Location>();
            locs.Add(location);
            foreach (Location l in location.getNeighbours())
            {
                locs.Add(l);
            }
            return locs;
            
        }

        public override void onBegin(Unit unit)
        {
            base.onBegin(unit);
            //It affects many locations, some of which we may not have line of sight to. So we don't show delayed messages unless that were the case, if we've generalised it.
            map.addUnifiedMessage(unit, null, "Geomancy", unit.getName() + " is employing geomancy to enhance the terrain in " + unit.location.getName(true) + " and neighbouring locations, improving their terrain suitability for humanity and draining the geomantic locus", UnifiedMessage.messageType.HERO_GEOMANCY, false);
        }

        public override void turnTick(UA u)
        {
            base.turnTick(u);
            // Scales the effect by lore relative to complexity, capped at 1. For example, lore 30
            // gives 30 / 150 = 0.2.
            double worldGenCoeff = Math.Min(1, ((double)u.getStatLore() / (double)(getComplexity())));
            List<Location> locs = getAffected();
            foreach (Location l in locs)
            {
                foreach (Hex h in l.territory)
                {
                    // Each hex moves by its gap to 0.5 times the two factors. A hex at 0.3 with
                    // charge 50 and coefficient 0.2 gains 0.2 × 1 × 0.2 = 0.04. The charge factor
                    // is at least 1, so a charge below 100 does not weaken the step.
                    double diff = map.tempMap[h.x][h.y] + h.transientTempDelta;
                    diff = 0.5 - diff; //Positive means we need to improve
                    diff *= Math.Max(1, locus.charge / 100.0);
                    diff *= worldGenCoeff;
                    h.transientTempDelta += (float)diff;
                }
            }
            // The drain is queued as an influence of -5 on the locus rather than subtracted from
            // charge here.
            locus.influences.Add(new ReasonMsg(u.getName(), -5));
            // Charge is kept at 1 or above.
            if (locus.charge < 1) locus.charge = 1;
            // Runs after the hexes change so that terrain, fertility and the properties that
            // depend on them follow the new climate.
            GraphicalMap.map.assignTerrainFromClimate();//Forces a recalc of fertility and resulting property changes
        }

        public override bool isChannelled()
        {
            return true;
        }

        public override void complete(UA u)
        {
            
        }
        public override string getCastFlavour()
        {
            return "The world heals around the caster, life surging like a tidal wave. Grass, trees, entire forests twist and writhe their way out of the now-fertile soil. The sun beams down warmly, but not harshly, and the wind is a calming breeze, welcoming in the new flocks of birds which seem to appear out of the clouds themselves.";
        }
        public override int getCastImg()
        {
            return 1;
        }

        public override int getCompletionMenace()
        {
            return 0;
        }

        public override int getCompletionProfile()
        {
            return 10;
        }

        public override bool valid()
        {
            // Channelling stops being valid once charge falls to 5 or below.
            return locus.charge > 5;
        }

        public override string getDesc()
        {
            return "Improves the habitability of this location and all connected locations. Channelled, effects applied each turn based on geomantic locus strength";
        }

        public override string getRestriction()
        {
            return "Requires Geomancy Level " + map.param.mg_bountifulGeomancyReq.ToString();
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double toRet = base.getUtility(ua, msgs);
            double charge = locus.charge / 100.0;

            double gain = 0;
            double goodFamine = 0;
            foreach (Location l in getAffected())
            {
                if (l.soc == null) continue;
                if (!(l.settlement is SettlementHuman)) continue;
                double factor = 0;
                // The agent's own society counts fully, and any other society counts by the status
                // of its relation to the agent's society.
                if (l.soc == ua.society) factor = 1;
                else factor = ua.society.getRel(l.soc).status;
                // Distance from 0.5 habitability counts in either direction. For example, 0.2
                // contributes 0.3 × factor.
                gain += (Math.Abs(0.5 - l.hex.getHabilitability()) * factor);
                // The famine level is divided by 50, so a level of 100 counts as 2 × factor.
                goodFamine += (factor * l.getStandardPropertyLevel(Property.standardProperties.FAMINE) / 50.0);
            }
            // Both terms are scaled by the same charge fraction and utility parameter.
            double diff = gain * charge * map.param.mg_bountifulHarvestUtility;
            toRet += diff;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Potential Gain", diff));
            }
            diff = goodFamine * charge * map.param.mg_bountifulHarvestUtility;
            toRet += diff;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Famine", diff));
            }
            return toRet;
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
