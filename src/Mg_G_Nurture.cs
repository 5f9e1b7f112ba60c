/*
 * Defines a channelled geomancy challenge that affects only its own location. On each turn it
 * pulls every hex's climate toward 0.5 and drains the locus by 3. It is valid only while the locus
 * charge is above 5 and this location's habitability is below 0.9. Its utility weighs the
 * location's distance from 0.5 habitability and its famine by the agent's relation to the owning
 * society. complete does nothing.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Mg_G_Nurture : Challenge
    {
        public Pr_GeomanticLocus locus;

        public Mg_G_Nurture(Location loc, Pr_GeomanticLocus locus) : base(loc)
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
            return "Geomancy: Nurture";
        }
        public override double getProfile()
        {
            return 50;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", System.Math.Max(1, unit.getStatLore())));
            return System.Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            // turnTick divides lore by this value, so lore of 70 or more gives the full per-turn
            // strength.
            return 70;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.nurture;
        }

        public override int isGoodTernary()
        {
            return 0;
        }
        public override bool validFor(UA ua)
        {
            return ua.getGeomancyMastery() >= map.param.mg_NurtureReq;
        }
        /// <summary>
        /// Holds only this location, so both the ticks and the utility cover just its territory.
        /// </summary>
        public List<Location> getAffected()
        {
            List<Location> locs = new List<Location>();
            locs.Add(location);
            return locs;
        }

        public override void onBegin(Unit unit)
        {
            base.onBegin(unit);
        }

        public override void turnTick(UA u)
        {
            base.turnTick(u);
            // For example, lore 14 gives 14 / 70 = 0.2.
            double worldGenCoeff = Math.Min(1, ((double)u.getStatLore() / (double)(getComplexity())));
            List<Location> locs = getAffected();
            foreach (Location l in locs)
            {
                foreach (Hex h in l.territory)
                {
                    double diff = map.tempMap[h.x][h.y] + h.transientTempDelta;
                    diff = 0.5 - diff; //Positive means we need to improve
                    // Charge divided by 75, floored at 1. Only a charge above 75 strengthens the
                    // step, for example 150 doubles it.
                    diff *= Math.Max(1, locus.charge / 75.0);
                    diff *= worldGenCoeff;
                    h.transientTempDelta += (float)diff;
                }
            }
            // The drain is queued as an influence of -3 rather than taken from charge directly.
            locus.influences.Add(new ReasonMsg(u.getName(), -3));
            // Charge is kept at 1 or above.
            if (locus.charge < 1) locus.charge = 1;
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
            return "The most classic use of geomancy is to create an oasis of life in the harshest of climates, allowing humanity to expand into new locations, protected from the hostile weather by the magical forces which flow through the earth.";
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
            return 3;
        }

        public override bool valid()
        {
            // Stops being valid once the hex reaches 0.9 habitability or the charge falls to 5 or
            // below.
            return locus.charge > 5 && (location.hex.getHabilitability() < 0.9);
        }

        public override string getDesc()
        {
            return "Improves the habitability of this location. Channelled, effects applied each turn based on geomantic locus strength";
        }

        public override string getRestriction()
        {
            return "Requires Geomancy Level " + map.param.mg_NurtureReq.ToString();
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
                if (l.soc == ua.society) factor = 1;
                else factor = ua.society.getRel(l.soc).status;
                // For example, habitability 0.2 with factor 1 adds 0.3.
                gain += (Math.Abs(0.5 - l.hex.getHabilitability()) * factor);
                goodFamine += (factor * l.getStandardPropertyLevel(Property.standardProperties.FAMINE) / 50.0);
            }
            // Both terms are scaled by the charge fraction and the nurture utility parameter.
            double diff = gain * charge * map.param.mg_nurtureUtility;
            toRet += diff;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Potential Gain", diff));
            }
            diff = goodFamine * charge * map.param.mg_nurtureUtility;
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
