/*
 * Builds an arcane fortress at a location with no geomantic locus behind it, pushing the
 * ARCANE_FORTRESS property to its cap of 100 in one completion. It stays available while the
 * fortress is below 100. It is open to units whose geomancy mastery meets mg_arcaneFortressReq and
 * to the awareness manager's chosen one. Progress per turn is lore floored at 1, against a
 * complexity of 50. For AI mages and the chosen one, utility weighs a flat casting cost against
 * expected need and any fortress already present.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Mg_AraneFortressTomb : Challenge
    {

        public Mg_AraneFortressTomb(Location loc)
            : base(loc)
        {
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
            return 100;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if(msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            return (Math.Max(1, unit.getStatLore()));
        }
        override public double getComplexity()
        {
            return 50.0;
        }

        override public Sprite getSprite()
        {
            return map.world.iconStore.arcaneFortress;
        }

        /// <summary>
        /// Marked 1, yet Mg_AssaultChanneller never targets it, since that challenge also requires
        /// isChannelled(), which is false here.
        /// </summary>
        public override int isGoodTernary()
        {
            return (1);
        }


        override public bool validFor(UA ua)
        {
            // The chosen one qualifies whatever its geomancy mastery, so the restriction text
            // describes only the mastery half.
            return ua.getGeomancyMastery() >= map.param.mg_arcaneFortressReq || ua == map.awarenessManager.getChosenOne();
        }

        public override bool isChannelled()
        {
            return false;
        }

        public override void complete(UA u)
        {
            // A fixed reinforcement of 100 stands in for a locus charge; the clamp below cuts any
            // result above 100 back to 100, and no GEOMANCY property is drawn down.
            double modifier = 100;
            Property p = Property.addToPropertySingleShot("Reinforcement", Property.standardProperties.ARCANE_FORTRESS, modifier, this.location);
            if (p.charge > 100)
            {
                p.charge = 100;
            }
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
            // Only the fortress cap limits this challenge; no charge or locus is checked.
            return location.getStandardPropertyLevel(Property.standardProperties.ARCANE_FORTRESS) < 100;
        }
        public override String getDesc()
        {
            return "Uses the unnatural powers of this place to create an arcane fortress without need for a geomantic locus.";
        }
        public override String getRestriction()
        {
            return "Requires Geomancy Level " + this.map.param.mg_arcaneFortressReq.ToString();
        }
        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double util = base.getUtility(ua, msgs);
            // Commandable units, and non-mage units other than the chosen one, get only the base
            // utility.
            if(!ua.isCommandable() && (ua is UAG_Mage || ua == map.awarenessManager.getChosenOne()))
             {
                 // A flat −100 that the terms below must outweigh before the challenge becomes
                 // attractive.
                 double add = -100;
                 util += add;
                 if (msgs != null) msgs.Add(new ReasonMsg("Difficulty in casting", add));

                 // Example: panic 0.5, shadow 0.2 and awareness 1 give 300 × 0.5 × 0.8 × 1 = 120;
                 // a fully shadowed unit (shadow 1) or one with zero awareness adds nothing.
                 add = 300 * map.worldPanic * (1 - ua.person.shadow) * ua.person.awareness;
                 util += add;
                 if (msgs != null) msgs.Add(new ReasonMsg("Will be needed", add));

                 // The level is not divided by 100 here, so any existing fortress outweighs the
                 // other terms: level 5 already gives −1000.
                 add = -200 * location.getStandardPropertyLevel(Property.standardProperties.ARCANE_FORTRESS);
                 util += add;
                 if (msgs != null) msgs.Add(new ReasonMsg("Existing Fortress", add));
                 
                 // Each non-commandable UAG here that is channelling adds ch_arcaneFotressUtility
                 // × world panic once more.
                 foreach (Unit unit in location.units)
                 {
                     if (!unit.isCommandable() && unit is UAG && (unit.task is Task_PerformChallenge && 
                         (unit.task as Task_PerformChallenge).challenge.isChannelled()))
                     {
                         add = map.param.ch_arcaneFotressUtility * map.worldPanic;
                         util += add;
                         if (msgs != null) msgs.Add(new ReasonMsg("Must Defend Caster", add));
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
