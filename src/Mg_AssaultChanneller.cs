/*
 * Lets a geomancer at a charged locus strike, from a distance, a unit that is channelling a
 * challenge marked good (isGoodTernary() == 1). This challenge is itself channelled. It is valid
 * only while the locus has at least 10 charge and some such channeller stands at another location.
 * On completion one qualifying unit is picked at random, and damage is derived from the caster's
 * geomancy mastery, lore and the locus charge. Each damage point is then resolved separately
 * against any arcane fortress there, the target's minions or the target itself. The locus then
 * loses a fifth of its charge, and the target dies or drops its task depending on the HP it has
 * left. For AI casters, utility follows the good channeller they like least.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Mg_AssaultChanneller : Challenge
    {
        /// <summary>
        /// Locus supplying charge for damage and utility; complete cuts its charge to 80% each time
        /// it runs past target selection.
        /// </summary>
        public Pr_GeomanticLocus locus;

        public Mg_AssaultChanneller(Location loc, Pr_GeomanticLocus locus)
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
            return "Geomancy: Attack Channeller";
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
            return 10.0;
        }
        
        override public Sprite getSprite()
        {
            return map.world.iconStore.assaultChanneller;
        }

        public override int isGoodTernary()
        {
            return (-1);
        }


        override public bool validFor(UA ua)
        {
            // Any positive geomancy mastery qualifies.
            return ua.getGeomancyMastery() > 0;
        }

        public override bool isChannelled()
        {
            return true;
        }

        public override void complete(UA u)
        {
            Unit target = null;
            int count = 0;
            // Reservoir sampling: the n-th qualifying unit replaces the current pick with chance
            // 1/n, so with three channellers each ends up chosen with chance 1/3 in a single pass.
            foreach (Unit oU in map.units)
            {
                
                if (oU.task is Task_PerformChallenge && (oU.task as Task_PerformChallenge).challenge.isGoodTernary() == 1 && (oU.task as Task_PerformChallenge).challenge.isChannelled())
                {
                    count++;
                    if (Eleven.random.Next(count) == 0) target = oU;
                }
            }
            // With no good channeller anywhere, nothing happens and the locus keeps its charge.
            if (target == null) return;

            // Example: mastery 2, locus charge 50 and lore 4 give 400, square root 20, then times
            // mg_assaultChannellerDamageMult; with a multiplier of 1.3 that is 26. The square root
            // keeps damage growing slowly as the inputs rise.
            double damage = u.getGeomancyMastery() * locus.charge * u.getStatLore();
            damage = Math.Pow(damage, 0.5);
            damage *= map.param.mg_assaultChannellerDamageMult;
            // Rounded up, so any positive raw damage deals at least 1 point, while a zero charge
            // or lore gives 0 points.
            int damageI = (int)Math.Ceiling(damage);

            double fortressDamageAbsorb = target.location.getStandardPropertyLevel(Property.standardProperties.ARCANE_FORTRESS);
            Pr_ArcaneFortress fortress = null;
            // If several Pr_ArcaneFortress properties exist, the last one in the list does the
            // absorbing.
            foreach (Property p in target.location.properties)
            {
                if (p is Pr_ArcaneFortress)
                {
                    fortress = (Pr_ArcaneFortress)p;
                }
            }
            int absorbed = 0;
            int hitMain = 0;
            int hitMinion = 0;
            // Points are resolved one at a time so the fortress weakens as it absorbs.
            for (int i = 0;i < damageI; i++)
            {
                // The chance to absorb is the fortress charge / 100 at the moment of each hit: a
                // full 100 fortress takes the first point for certain, then 90%, 80% and so on,
                // and at 0 it absorbs nothing.
                if (fortress != null && Eleven.random.NextDouble() < fortress.charge / 100)
                {
                    absorbed++;
                    // Each absorbed point costs the fortress 10, clamped at 0, so a fortress at
                    // 100 absorbs at most ten points.
                    fortress.charge -= 10;
                    if (fortress.charge < 0)
                    {
                        fortress.charge = 0;
                    }
                }
                else
                {
                    if (target is UA)
                    {
                        UA UAt = target as UA;
                        // Reservoir sampling again, with the unit itself as the first entry (count
                        // starts at 1, targetMinion at −1): with k minions present, the unit and
                        // each minion take the point with chance 1/(k+1).
                        count = 1;
                        int targetMinion = -1;
                        for (int j = 0; j < UAt.minions.Length; j++)
                        {
                            if (UAt.minions[j] != null)
                            {
                                count++;
                                if (Eleven.random.Next(count) == 0) targetMinion = j;
                            }
                        }

                        if (targetMinion == -1)
                        {
                            // Only hits on the unit itself lower target.hp; minion hits never
                            // count toward the HP checks below.
                            target.hp--;
                            hitMain++;
                        }
                        else
                        {
                            hitMinion++;
                            UAt.minions[targetMinion].hp -= 1;
                            // A minion at 0 HP dies and its slot is cleared, so later points in
                            // this loop skip it.
                            if (UAt.minions[targetMinion].hp <= 0)
                            {
                                UAt.minions[targetMinion].die("Killed in a magical battle");
                                UAt.minions[targetMinion] = null;
                            }
                        }
                    }
                    else
                    {
                        // Targets that are not UA have no minion slots and take every unabsorbed
                        // point directly.
                        target.hp--;
                    }
                }
            }
            
            // Truncated to an integer: 50 becomes 40, and 7 becomes 5 (5.6 truncated).
            this.locus.charge = (int)(this.locus.charge*0.8);

            if (target != null)
            {
                // The absorption clause is included when a fortress remains or absorbed anything
                // this time, so a fortress worn down to 0 during this attack is still reported.
                if (target.location.getStandardPropertyLevel(Property.standardProperties.ARCANE_FORTRESS) > 0 ||
                    absorbed> 0)
                    map.addUnifiedMessage(u, target, "Magical Assault", u.getName() + " magically attacks " + target.getName() + ", dealing " + damageI.ToString() + " damage. " + target.getName() +
                        " takes " + hitMain.ToString() + " damage, their minions take " + hitMinion.ToString() +
                        ", the fortress absorbs " + absorbed.ToString(), UnifiedMessage.messageType.MAGICAL_ASSAULT, true);
                else
                    map.addUnifiedMessage(u, target, "Magical Assault", u.getName() + " magically attacks " + target.getName() + ", dealing " + damageI.ToString() + " damage. " + target.getName() +
                        " takes " + hitMain.ToString() + " damage, their minions take " + hitMinion.ToString(), UnifiedMessage.messageType.MAGICAL_ASSAULT, true);

                // Death comes first; otherwise the unit stops channelling at 75% of max HP or
                // below, so with maxHp 20, hp 15 cancels and hp 16 carries on.
                if (target.hp <= 0)
                {
                    target.die(map, "Killed by " + u.getName() + ", casting geomancy at a distance to disrupt channelling of magics", u.person);
                }
                else if (target.hp <= target.maxHp*0.75)
                {
                    map.addUnifiedMessage(u, target, "Channelling cancelled", target.getName() + " ceases their casting, as they are too injuried to risk carrying on", UnifiedMessage.messageType.HERO_CANCELS_CASTING, true);
                    // With its task cleared, the unit is no longer a Task_PerformChallenge
                    // channeller, so later assaults and valid() checks skip it.
                    target.task = null;
                }
            }
        }

        public override String getCastFlavour()
        {
            return "Shards of obsidian, sharper than a razor, race across the sky so fast they glow white, driven from one geomantic locus to another. Lay folk can only watch in awe as the skies flash, the clouds churn and whirl and searing trails are sliced into the night sky by the magical battles of the mages.";
        }

        public override int getCastImg()
        {
            return 1;
        }
        public override int getCompletionMenace()
        {
            return (5);
        }
        /// <summary>
        /// The message profile of the challenge on completion.
        /// </summary>
        public override int getCompletionProfile()
        {
            return (5);
        }
        public override bool valid()
        {
            // A charge of exactly 10 is still valid here, unlike the strict "> 10" checks of the
            // fortress and snow challenges.
            if (this.locus.charge < 10) return false;

            foreach(Unit unit in map.units)
            {
                // Units at the caster's own location are skipped, so at least one qualifying
                // channeller must stand elsewhere.
                if (unit.location == this.location) continue;

                if (unit.task is Task_PerformChallenge && (unit.task as Task_PerformChallenge).challenge.isGoodTernary() == 1
                    && (unit.task as Task_PerformChallenge).challenge.isChannelled())
                    return true;
            }

            return false;
        }
        public override String getDesc()
        {
            return "Fires a magical attack at a hero channelling a spell (selects randomly between all heroes currently channelling a power). Damage dealt is a function of the geomantic talent of the caster, the caster's lore stat, and the locus's power.";
        }
        public override String getRestriction()
        {
            return "Requires Geomancy Level " + this.map.param.mg_NurtureReq.ToString();
        }
        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double util = base.getUtility(ua, msgs);
            // Example: charge 40 gives 0.4, so a channelling danger of 100 adds 40.
            double factor = this.locus.charge / 100;

            // Picks the channeller of a good spell with the lowest tag utility for this caster.
            // That spell's channelling danger, scaled by the locus charge, is added.
            Unit e = null;
            double eVal = 0;
            foreach (Unit unit in map.units)
            {
                if (unit.task is Task_PerformChallenge &&
                    (unit.task as Task_PerformChallenge).challenge.isGoodTernary() == 1 &&
                    (unit.task as Task_PerformChallenge).challenge.isChannelled())
                {
                    // Null is passed for the messages during the scan, so only the chosen unit's
                    // tag reasons are recorded, by the second call below.
                    double uVal = ua.person.getTagUtility(unit.getPositiveTags(), unit.getNegativeTags(), null);

                    if (e == null || uVal < eVal)
                    {
                        eVal = uVal;
                        e = unit;
                    }
                }
            }

            if (e != null)
            {
                double val = ua.person.getTagUtility(e.getPositiveTags(), e.getNegativeTags(), msgs);

                double danger = 100;
                Task_PerformChallenge tpc = e.task as Task_PerformChallenge;
                if (tpc != null)
                {
                    danger = tpc.challenge.getChannellingDanger();
                }

                double add = danger * factor;
                if (msgs != null) msgs.Add(new ReasonMsg("Danger * locus power", add));
                util += add;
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
