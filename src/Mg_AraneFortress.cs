/*
 * Lets an agent with geomancy spend a geomantic locus's charge to raise the ARCANE_FORTRESS
 * property at this location, which Mg_AssaultChanneller checks to soak up damage sent from a
 * distance. The challenge is offered only while the locus holds more than 10 charge and the
 * fortress is below 100, and only to units whose geomancy mastery meets mg_arcaneFortressReq. On
 * completion the locus's current charge is passed as the reinforcement amount, the location's
 * GEOMANCY property is lowered by 10, and the fortress is capped at 100. Non-commandable mages
 * rate it by how many channelling allies stand at the locus.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Mg_AraneFortress : Challenge
    {
        /// <summary>
        /// Locus whose charge sets both the reinforcement amount in complete and the weight in
        /// getUtility; this class reads it but never assigns to it.
        /// </summary>
        public Pr_GeomanticLocus locus;

        public Mg_AraneFortress(Location loc, Pr_GeomanticLocus locus)
            : base(loc)
        {
            this.locus = locus;
        }

        override public double getMenace()
        {
            return 0; 
        }
        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }
        override public String getName()
        {
            return "Geomancy: Arcane Fortress";
        }

        override public double getProfile()
        {
            return 60;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            // Lore is floored at 1, so a unit with zero or negative lore still makes progress; the
            // same value goes into the reason list and the return.
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            return (Math.Max(1, unit.getStatLore()));
        }
        override public double getComplexity()
        {
            return 30.0;
        }

        override public Sprite getSprite()
        {
            return map.world.iconStore.arcaneFortress;
        }

        public override int isGoodTernary()
        {
            return (0);
        }


        override public bool validFor(UA ua)
        {
            return ua.getGeomancyMastery() >= map.param.mg_arcaneFortressReq;
        }

        public override bool isChannelled()
        {
            return false;
        }

        public override void complete(UA u)
        {
            // The reinforcement is the locus's charge at the moment of completion; a locus at 45
            // passes 45.
            double modifier = this.locus.charge;
            Property p = Property.addToPropertySingleShot("Reinforcement", Property.standardProperties.ARCANE_FORTRESS, modifier, this.location);
            Property.addToPropertySingleShot("Fortress Construction", Property.standardProperties.GEOMANCY, -10, this.location);
            // The clamp runs after both property calls, on the returned fortress property: if its
            // charge ends up above 100 (say 125 after an 80 fortress is reinforced by 45), it is
            // cut back to 100.
            if (p.charge > 100)
            {
                p.charge = 100;
            }
            // The level in the message is read from the unit's location after the clamp, so it
            // shows the capped value.
            this.map.addUnifiedMessage(u, null, "Arcane Fortress", u.getName() + " has improved the arcane fortress at " + u.location.getName(true) + ", it now is at " + u.location.getStandardPropertyLevel(Property.standardProperties.ARCANE_FORTRESS).ToString(), UnifiedMessage.messageType.ARCANE_FORTRESS, true);
        }

        public override String getCastFlavour()
        {
            return "The rock itself rises up, suspended in mid air, kept aloft by powerful magics. The power which holds it waits, ever vigilant, to block any attacks on the magical fortress' inhabitant. Half a ton of stone moves with the speed of a striking serpent to place itself between its master and the incoming shards of obsidian thrown from a hundred miles away by a hostile mage.";
        }

        public override int getCastImg()
        {
            return 1;
        }
        public override int getCompletionMenace()
        {
            return (0);
        }
        /// <summary>
        /// The message profile of the challenge on completion.
        /// </summary>
        public override int getCompletionProfile()
        {
            return (0);
        }
        public override bool valid()
        {
            // Both limits must hold: a locus at exactly 10 fails, and a fortress already at 100
            // can't be offered again, matching the cap in complete.
            return this.locus.charge > 10 && location.getStandardPropertyLevel(Property.standardProperties.ARCANE_FORTRESS) < 100;
        }
        public override String getDesc()
        {
            return "Uses geomancy to create or reinforce an <b>Arcane Fortress</b> which will protect a caster in this location while they channel a spell, against hostile mages who are using geomancy to assault them at a distance, from other geomantic loci. A fortress will take damage for the caster, at 1HP damage per 10% of the fortress level, but strengths lower than 100% will have a chance to let damage slip through. Decreases Geomantic Locus strength by 10%";
        }
        public override String getRestriction()
        {
            return "Requires Geomancy Level " + this.map.param.mg_arcaneFortressReq.ToString() + " and for the geomantic locus here to be above 10% charge";
        }
        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double util = base.getUtility(ua, msgs);
            // Charge turned into a weight; a charge of 50 gives 0.5.
            double factor = this.locus.charge / 100;

            // Only AI-driven mages get the defence terms; every other unit keeps just the base
            // utility.
            if (!ua.isCommandable() && ua is UAG_Mage)
            {
                foreach (Unit unit in locus.location.units)
                {
                    // Each non-commandable UAG at the locus whose current challenge is channelled
                    // adds both terms below again, so two such casters double them.
                    if (!unit.isCommandable() && unit is UAG && (unit.task is Task_PerformChallenge &&
                        (unit.task as Task_PerformChallenge).challenge.isChannelled()))
                    {
                        // Example: charge 50 and world panic 0.4 give 0.5 × 0.4 = 0.2 times
                        // ch_arcaneFotressUtility.
                        double add = factor * map.param.ch_arcaneFotressUtility * map.worldPanic;
                        util += add;
                        if (msgs != null) msgs.Add(new ReasonMsg("Must Defend Caster", add));

                        // The existing fortress level, out of 100, is subtracted in the same
                        // units: a level of 30 gives −0.3 times the parameter, so with the example
                        // above each channeller nets −0.1 times it.
                        add = -(this.locus.location.getStandardPropertyLevel(Property.standardProperties.ARCANE_FORTRESS) / 100) * map.param.ch_arcaneFotressUtility;
                        util += add;
                        if (msgs != null) msgs.Add(new ReasonMsg("Existing Fortress", add));
                    }
                }
            }

            
            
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
