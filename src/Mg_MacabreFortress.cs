/*
 * Defines a death-magic challenge that completes in one shot rather than by channelling. On
 * completion it adds the death locus's charge to this location's arcane fortress property, caps
 * that at 100, and lowers the location's death property by 10. It is valid only with at least 15
 * death charge and a fortress still below 100. Beyond the base utility, it scores only for
 * non-commandable mage agents, per other non-commandable agent here that is channelling.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Mg_MacabreFortress : Challenge
    {
        /// <summary>
        /// Its charge sets the size of each reinforcement and the utility fraction.
        /// </summary>
        public Pr_Death locus;

        public Mg_MacabreFortress(Location loc, Pr_Death locus) : base(loc)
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
            return "Death: Macabre Fortress";
        }
        public override double getProfile()
        {
            return 60;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", System.Math.Max(1, unit.getStatLore())));
            return System.Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 15;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.arcaneFortress;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override bool validFor(UA ua)
        {
            return ua.getDeathMastery() >= map.param.mg_arcaneFortressReq;
        }

        public override bool isChannelled()
        {
            // Not channelled, so the whole effect happens once, in complete.
            return false;
        }

        public override void complete(UA u)
        {
            // The whole death charge becomes the reinforcement. For example, a charge of 40 adds
            // 40 to the fortress.
            double amount = locus.charge;
            Property thisLoc = Property.addToPropertySingleShot("Reinforcement", Property.standardProperties.ARCANE_FORTRESS, amount, location);
            // The charge was read before this call, so reducing death here does not shrink the
            // reinforcement.
            Property.addToPropertySingleShot("Fortress Construction", Property.standardProperties.DEATH, -10, location);
            // The cap is applied after the addition, so an existing 80 plus 40 ends at 100.
            if (thisLoc.charge > 100) thisLoc.charge = 100;
            
            map.addUnifiedMessage(u, null, "Arcane Fortress", u.getName() + " has improved the arcane fortress at " + u.location.getName(true) + ", it now is at " + u.location.getStandardPropertyLevel(Property.standardProperties.ARCANE_FORTRESS).ToString(), UnifiedMessage.messageType.ARCANE_FORTRESS, true);
        }
        public override string getCastFlavour()
        {
            return "The bodies rise up, suspended in mid-air, limp and lifeless in appearance, but tumbling around the caster in a constant vortex of decaying flesh. They form a barrier which will interpose itself between any attacker and their master, protecting the necromancer as they go about their unholy rituals.";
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
            return 0;
        }

        public override bool valid()
        {
            //Must have 15% charge or higher, and be able to cast some
            return (locus.charge >= 15 && location.getStandardPropertyLevel(Property.standardProperties.ARCANE_FORTRESS) < 100);
        }

        public override string getDesc()
        {
            return "Uses death magic to create or reinforce an <b>Arcane Fortress</b> which will protect a caster in this location while they channel a spell, against hostile mages who are using geomancy to assault them at a distance, from other geomantic loci. A fortress will take damage for the caster, at 1HP damage per 10% of the fortress level, but strengths lower than 100% will have a chance to let damage slip through. Decreases Death Modifier strength by 10%";
        }

        public override string getRestriction()
        {
            return "Requires Death Magic Level " + map.param.mg_arcaneFortressReq.ToString()+" and for the death magic here to be at least 15% charge";
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double toRet = base.getUtility(ua, msgs);
            double charge = locus.charge / 100.0;
            // Only non-commandable mage agents get any utility beyond the base value.
            if (!ua.isCommandable() && ua is UAG_Mage)
            {
                //Check each other mage at this location casting a spell
                foreach (Unit u in locus.location.units)
                {
                    // A unit counts only if it is a non-commandable UAG performing a channelled
                    // challenge; each one adds both terms below.
                    if (u.isCommandable()) continue;
                    if (!(u is UAG)) continue;
                    if ((u.task as Task_PerformChallenge)==null) continue;
                    if ((u.task as Task_PerformChallenge).challenge.isChannelled())
                    {
                        //+ve score for helping
                        double diff = charge * map.param.ch_arcaneFotressUtility * map.worldPanic;
                        toRet += diff;
                        if (msgs != null)
                            msgs.Add(new ReasonMsg("Must Defend Caster", diff));
                        //-ve score for making it un-needed
                        diff = -(locus.location.getStandardPropertyLevel(Property.standardProperties.ARCANE_FORTRESS) / 100.0) * map.param.ch_arcaneFotressUtility;
                        toRet += diff;
                        if (msgs != null)
                            msgs.Add(new ReasonMsg("Existing Fortress", diff));
                    }
                }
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
