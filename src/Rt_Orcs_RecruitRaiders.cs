/*
 * Lets orc raiders refill their HP by draining orcish industry from infiltrated orc camps around
 * them. validFor requires the caster's own location to be a fully infiltrated orc camp with
 * industry above 25. Two progress overloads use command: one for agents, one for military units.
 * Only the military-unit complete has an effect. It gathers the unit's location plus neighbouring
 * infiltrated camps and takes up to the configured toll from each camp's industry charge. The
 * total is converted to HP at the configured rate and capped at max HP.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class Rt_Orcs_RecruitRaiders : Ritual
    {

        public Rt_Orcs_RecruitRaiders(Location location) : base(location)
        {

        }

        public override string getName()
        {
            return "Recruit Raiders";
        }

        public override string getCastFlavour()
        {
            return "Supplying and equipping orcish raiders is an arduous process. Orcish industry is ill-suited to providing the types of provisions needed to survive many weeks in the desert, the frozen wastes, or at sea. Similarly, finding orcs willing to commit to this task as opposed to falling into their more base primitive instincts is an exhausting process.";
        }

        public override string getDesc()
        {
            // The text is built from the live toll and conversion parameters. A conversion of 0.5
            // is shown as 50%.
            return "Recruits new orcs from nearby infiltrated camps, converting " + map.param.ch_orcsRecruitRaidersIndustryToll + "% <b>orcish industry</b> charge to additional HP for the raiders, at a conversion factor of " + ((int)(100*map.param.ch_orcsRecruitRaidersConversion)) + "%";
        }

        public override string getRestriction()
        {
            return "Requires an infiltrated orc camp with industry > 25%";
        }

        public override double getProfile()
        {
            return 0;
        }

        public override double getMenace()
        {
            return 0;
        }


        public override Sprite getSprite()
        {
            return map.world.textureStore.unit_orc;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.COMMAND;
        }

        public override bool validFor(UA ua)
        {
            // All four conditions apply to the caster's own location: orc camp, infiltration
            // exactly 1, orc society, and industry above 25.
            return ua.location.settlement is Set_OrcCamp so && so.infiltration == 1 && ua.location.soc is SG_Orc && ua.location.getStandardPropertyLevel(Property.standardProperties.ORCISH_INDUSTRY) > 25;
        }

        public override bool valid()
        {
            return true;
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
            return 10;
        }

        /// <summary>
        /// For a military unit with no person, progress is a flat 1 per turn. Otherwise the
        /// person's command stat is used, raised by one when below 1.
        /// </summary>
        public override double getProgressPerTurnInner(UM unit, List<ReasonMsg> msgs)
        {
            if (unit.person == null)
            {
                return 1;
            }
            int contribution = 0;
            contribution += unit.person.getStatCommand();

            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Command", unit.person.getStatCommand()));
            }

            if (contribution < 1)
            {
                contribution++;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Base", 1));
                }

            }

            return contribution;


        }

        /// <summary>
        /// For an agent, the command stat is used the same way, so command 0 gives 1.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            int contribution = unit.getStatCommand();
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Command", unit.getStatCommand()));
            }
            if (contribution < 1)
            {
                contribution++;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Base", 1));
                }
            }
            return contribution;
        }

        public override double getComplexity()
        {
            return 30;
        }

        /// <summary>
        /// Completing by an agent has no effect. Only the military-unit overload below changes any
        /// state.
        /// </summary>
        public override void complete(UA u)
        {
            
        }

        public override void complete(UM u)
        {
            // The unit's own location is always listed first. Neighbours are added only if they
            // are orc camps with any infiltration above 0, which is looser than validFor's
            // full-infiltration test.
            List<Location> locs = new List<Location>();
            locs.Add(u.location);
            foreach (Location l in u.location.getNeighbours())
            {
                if (l.soc is SG_Orc && l.settlement is Set_OrcCamp so && so.infiltration > 0)
                {
                    locs.Add(l);
                }
            }

            double charge = 0;
            foreach (Location l in locs)
            {
                // The test repeats here, so the unit's own location contributes only if it is
                // itself an infiltrated orc camp.
                if (l.soc is SG_Orc && l.settlement is Set_OrcCamp so && so.infiltration > 0)
                {
                    // The amount taken leaves at least 1 industry behind. With a toll of 20,
                    // industry 50 gives 20, industry 10 gives 9, and industry 2 gives 1.
                    double backfill = Math.Min(map.param.ch_orcsRecruitRaidersIndustryToll, l.getStandardPropertyLevel(Property.standardProperties.ORCISH_INDUSTRY) - 1);
                    // Only amounts above 1 are drawn, so a camp at industry 2 or less contributes
                    // nothing.
                    if (backfill > 1)
                    {
                        // The amount is subtracted from every Pr_OrcishIndustry property on the
                        // location, and is added to the total once per such property.
                        foreach (Property p in l.properties)
                        {
                            if (p is Pr_OrcishIndustry pr)
                            {
                                pr.charge -= backfill;
                                charge += backfill;
                            }
                        }
                    }



                }

            }
            
            // The HP gain truncates charge × conversion: 29 charge at 0.5 gives 14. HP is then
            // capped at maxHp, while the message reports the amount before the cap.
            u.hp += (int)(charge * map.param.ch_orcsRecruitRaidersConversion);
            if (u.hp > u.maxHp)
            {
                u.hp = u.maxHp;
            }

            msgString = u.getName() + " draw from the nearby infiltrated orcish camps, recruiting the strongest and boldest, and taking the best equipment. They gain " + (int)(charge * map.param.ch_orcsRecruitRaidersConversion) + " HP's worth of orcish forces, and they are now at " + u.hp + "/" + u.maxHp;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.ORC };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
