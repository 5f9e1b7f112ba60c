/*
 * Defines two channelled geomancy challenges that draw on a Pr_GeomanticLocus. Mg_Tremor acts each
 * turn while it is being channelled. Its turnTick lowers settlement defence and adds devastation
 * within a range of the caster, drains the locus and recomputes terrain, and the challenge stays
 * valid only while locus charge is above 10. Mg_Volcano acts once in complete, damaging hexes,
 * units and settlements within a radius scaled by locus charge and then emptying the locus. Both
 * require a geomancy mastery level and progress at the agent's lore, at least one point per turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Code
{
    public class Mg_Tremor : Challenge
    {
        /// <summary>
        /// The locus that supplies charge; its charge is read for utility and validity, and each
        /// tick adds a drain to it.
        /// </summary>
        public Pr_GeomanticLocus locus;

        public Mg_Tremor(Location loc, Pr_GeomanticLocus locus)
            : base(loc)
        {
            this.locus = locus;
        }

        public override string getDesc()
        {
            return "Channelled magic. Reduces all locations' defence stat (cannot reduce past 50%) and increases <b>devastation</b>. Effect every turn depends on the geomantic locus's charge, and the caster's lore stat. Range of " + map.param.mg_tremorRange + " hexes";
        }

        public override string getRestriction()
        {
            return "Requires Geomancy Level " + map.param.mg_tremorReq + " and for the geomantic locus here to be above 10% charge";
        }
        public override string getCastFlavour()
        {
            return "The clouds darken, and the sun seems to be lost for weeks at a time. The ground grows hard, cold, dead. Crop failure and unseasonal blizzards make human life here tenuous and desperate. If this continues, none will be able to endure. The lucky will flee, the unfortunate will die in their homes.";
        }

        public override double getMenace()
        {
            return 0;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override string getName()
        {
            return "Geomancy: Tremor";
        }

        public override double getProfile()
        {
            return 50;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            // Progress is the lore stat floored at 1, so an agent with zero lore still advances
            // one point per turn. The reason message shows the same floored value.
            if (msgs != null)
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 100;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.tremor;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override bool validFor(UA ua)
        {
            if(ua.getGeomancyMastery() < map.param.mg_tremorReq)
                return false;
            return true;
        }

        public List<Location> getAffected()
        {
            // Collects this location and its direct neighbours. Only getUtility uses this set,
            // which is separate from the hex-distance range that turnTick affects.
            List<Location> l = new List<Location>();
            l.Add(location);
            foreach(Location n in location.getNeighbours())
            {
                l.Add(n);
            }
            return l;
        }

        public override void onBegin(Unit unit)
        {
            base.onBegin(unit);
            // The channelling announcement goes out only when map.automatic is set, after the base
            // setup has run.
            if (map.automatic)
            {
                map.addUnifiedMessage(unit, null, "Geomancy", unit.getName() + " is channelling bring the snows", UnifiedMessage.messageType.AGENT_GEOMANCY, true);
            }
        }

        public override void turnTick(UA u)
        {
            base.turnTick(u);
            // Strength is lore over complexity 100, capped at 1. Lore 40 applies 0.4 of the
            // defence and devastation parameters each turn, and lore 100 or more applies the full
            // amount.
            double effectMult = Math.Min(1, u.getStatLore()/getComplexity());
            double defenceChange = effectMult * map.param.mg_tremorDefenceDMG;
            double devastationChange = effectMult * map.param.mg_tremorDefenceDevasation;
            // Distances are measured from the caster's current hex, not from the challenge's own
            // location.
            Hex c = u.location.hex;
            foreach(Hex[] hs in map.grid)
            {
                foreach(Hex h in hs)
                {
                    if (h.location == null)
                        continue;

                    // Straight-line distance in grid coordinates. A hex at (x+3, y+4) is at
                    // distance 5, so it is inside a range of 5.
                    double dist = Math.Sqrt((c.x - h.x) * (c.x - h.x) + (c.y - h.y) * (c.y - h.y));
                    if (dist <= map.param.mg_tremorRange)
                    {
                        Property.addToProperty("Tremor", Property.standardProperties.DEVASTATION, devastationChange, h.location);
                        // Defence is cut only while it is above half of its maximum, so it stops
                        // falling near 50%, although the last cut can take it somewhat below that.
                        if(h.location.settlement != null && h.location.settlement.getDefence() > h.location.settlement.getMaxDefence()/2)
                        {
                            h.location.settlement.addDefence(-defenceChange);
                        }
                    }
                }
            }
            // The drain is added as an influence entry on the locus, and charge is then clamped to
            // at least 1.
            locus.influences.Add(new ReasonMsg(u.getName(), -map.param.mg_tremorLocusDrain));
            if(locus.charge < 1)
                locus.charge = 1;
            // Terrain is recomputed from climate after each tick's changes.
            GraphicalMap.map.assignTerrainFromClimate();
        }

        public override bool isChannelled()
        {
            return true;
        }

        /// <summary>
        /// Left empty because the effect is applied turn by turn in turnTick.
        /// </summary>
        public override void complete(UA u)
        {
            
        }

        public override double getChannellingDanger()
        {
            return map.param.mg_channellingDanger_level1;
        }

        public override int getCastImg()
        {
            return 1;
        }

        public override int getCompletionMenace()
        {
            return 20;
        }

        public override int getCompletionProfile()
        {
            return 20;
        }

        public override bool valid()
        {
            // The channel stops being valid once locus charge falls to 10 or below.
            if(locus.charge <= 10)
                return false;

            return true;
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double utility = base.getUtility(ua, msgs);

            // The sums below count only affected locations that belong to the agent's society and
            // hold a human settlement. Each location adds the distance of its habitability from
            // 0.5 and its famine level divided by 50. Both sums are scaled by charge/100 and the
            // utility parameter. For example, habitabilities of 0.3 and 0.8 give 0.2 + 0.3 = 0.5.
            double chargeFactor = locus.charge / 100;
            double navels = 0;
            double famines = 0;
            
            foreach(Location l in this.getAffected())
            {
                if (l.soc == ua.society && l.settlement is SettlementHuman)
                {
                    navels += Math.Abs(0.5 - l.hex.getHabilitability());
                    famines += (l.getStandardPropertyLevel(Property.standardProperties.FAMINE) /50);
                }
            }

            double val = navels * chargeFactor * map.param.mg_bountifulHarvestUtility;
            utility += val;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Potential Gain", val));
            }

            val = famines * chargeFactor * map.param.mg_bountifulHarvestUtility;
            utility += val;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Famine", val));
            }
            return utility;
        }

        public override int[] buildPositiveTags()
        {
            int[] tags = { };
            return tags;
        }

        public override int[] buildNegativeTags()
        {
            int[] tags = { };
            return tags;
        }
    }

    public class Mg_Volcano : Challenge
    {
        /// <summary>
        /// Its charge sets the blast radius, and complete sets that charge to zero.
        /// </summary>
        public Pr_GeomanticLocus locus;
        public Mg_Volcano(Location loc, Pr_GeomanticLocus locus) : base(loc)
        {
            this.locus = locus;
        }

        public override double getMenace()
        {
            return 40;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override string getName()
        {
            return "Geomancy: Volcanic Devastation";
        }

        public override double getProfile()
        {
            return 10;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 150;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.volcano;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override bool validFor(UA ua)
        {
            if (ua.getGeomancyMastery() < map.param.mg_volcanoGeomancyReq)
                return false;
            return true;
        }

        public override void complete(UA u)
        {
            // Every hex of the static map grid is checked against its distance from the caster's
            // hex. msgString is cleared first and ends with a count of settlements destroyed and
            // units killed.
            Hex center = u.location.hex;
            msgString = "";
            int settlementsDestroyed = 0;
            int unitsCaught = 0;
            foreach (Hex[] hs in World.staticMap.grid)
            {
                foreach(Hex h in hs)
                {
                    double dist = Math.Sqrt((center.x - h.x) * (center.x - h.x) + (center.y - h.y) * (center.y - h.y));
                    // The radius scales with charge/100. At charge 100 the radius test is dist
                    // < 4 or dist < 5, depending on Next(2). Below 100 the radius shrinks in
                    // proportion, for example dist < 3.6 or dist < 4.6 at charge 90.
                    if (dist < (this.locus.charge/100) *4 + Eleven.random.Next(2))
                    {
                        // Damage falls with distance: the base value plus a random amount from 0
                        // to mg_volcanicBaseRand minus 1, minus distance times the per-hex factor,
                        // truncated to an int.
                        h.volcanicDamage = (int)(map.param.mg_volcanicBaseEffect + Eleven.random.Next(map.param.mg_volcanicBaseRand) - dist * map.param.mg_volcanicBaseDist);
                        World.log("Volcanic effect applied " + h.x + ", " + h.y);
                        // Hexes in the outer band, at or beyond charge/100 times 3, become
                        // mountains two times in three, since Next(3) returns 0 one time in three.
                        if(dist >= (this.locus.charge / 100) * 3 && Eleven.random.Next(3) != 0)
                        {
                            h.isMountain = true;
                        }
                        if(h.location != null)
                        {
                            // Victims are gathered first and killed after the loop, so the
                            // location's units list is not being iterated while units die. The
                            // caster is skipped.
                            List<Unit> toKill = new List<Unit>();
                            foreach(Unit unit in h.location.units)
                            {
                                if (unit == u)
                                    continue;
                                // Each other unit loses half its max HP, so a unit already at or
                                // below half dies. unitsCaught counts only these deaths.
                                unit.hp -= unit.maxHp / 2;
                                if (unit.hp <= 0)
                                {
                                    toKill.Add(unit);
                                    unitsCaught++;
                                }
                            }
                            foreach(Unit unit in toKill)
                            {
                                unit.die(map, "Killed by a volcano", null);
                            }
                            // Any settlement within the radius is counted and falls into ruin,
                            // whatever its distance from the centre.
                            if (h.location.settlement != null)
                            {
                                //and make the settlment collapse
                                settlementsDestroyed++;
                                h.location.settlement.fallIntoRuin("Destroyed by volcanic eruption", null);
                            }
                        }
                    }
                }
            }
            // The locus is emptied after the blast, so an immediate repeat cast would have a
            // radius factor of 0 and only the random 0 or 1 to work with.
            locus.charge = 0;
            msgString += settlementsDestroyed + " settlements were destroyed by the blast and " + unitsCaught + " units were lost.";
            GraphicalMap.map.assignTerrainFromClimate();
        }

        public override string getCastFlavour()
        {
            return "The ground quakes, the mountain rumbles. Before the people can flee, the mountain erupts with fire and death, a column of black smoke and ash lashed by lightening blots out the sun. The city is destroyed within minutes, the surrounding countryside devastated by pyroclastic flows.";
        }

        public override int getCastImg()
        {
            return 1;
        }

        public override int getCompletionMenace()
        {
            return 40;
        }

        public override int getCompletionProfile()
        {
            return 20;
        }

        public override bool valid()
        {
            return true;
        }

        public override string getDesc()
        {
            return "Causes a devastating volcanic eruption. All locations nearby (Based on geomantic locus' strength, with a random additional factor, max distance 6 hexes when locus at 100% charge) will be destroyed. All units caught in the blast will take half their max HP in HP damage. The geomantic locus will be drained to 1% charge.";
        }

        public override string getRestriction()
        {
            return "Requires Geomancy Level " + map.param.mg_volcanoGeomancyReq;
        }

        public override double getChannellingDanger()
        {
            return map.param.mg_channellingDanger_level3;
        }

        public override bool isChannelled()
        {
            return true;
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            // Utility ignores both the base value and the agent: it is twice the location's
            // geomancy property level.
            return this.location.getStandardPropertyLevel(Property.standardProperties.GEOMANCY) *2;
        }

        public override int[] buildPositiveTags()
        {
            int[] tags = { };
            return tags;
        }

        public override int[] buildNegativeTags()
        {
            int[] tags = { };
            return tags;
        }
    }
}
