/*
 * Defines a geomancy challenge that, on completion, picks one unit channelling a hostile challenge
 * (isGoodTernary of -1 and isChannelled) and hits it with damage built from the caster's geomancy
 * mastery, lore stat and the locus charge. valid needs at least 10 locus charge and such a
 * channeller at some other location. getUtility scores the cast by the channelling danger of the
 * target the agent's persona rates worst. complete spends the damage one point at a time: an
 * arcane fortress at the target's location may absorb a point, and otherwise the point falls on
 * the unit or one of its minions. It ends by cutting the locus charge to 80%.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Mg_G_AssaultChanneller : Challenge
    {
        /// <summary>
        /// Its charge scales both damage and utility, and each completed cast lowers it to 80%.
        /// </summary>
        public Pr_GeomanticLocus locus;

        public Mg_G_AssaultChanneller(Location loc, Pr_GeomanticLocus locus) : base(loc)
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
            return "Geomancy: Attack Channeller";
        }
        public override double getProfile()
        {
            return 50;
        }

        /// <summary>
        /// Progress per turn equals lore, floored at 1, so a unit with zero or negative lore still
        /// advances.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", System.Math.Max(1, unit.getStatLore())));
            return System.Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 10;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.assaultChanneller;
        }

        public override int isGoodTernary()
        {
            return 1;
        }
        /// <summary>
        /// Any geomancy mastery above zero qualifies; no locus or target check is made here.
        /// </summary>
        public override bool validFor(UA ua)
        {
            return ua.getGeomancyMastery() > 0;
        } 
        public override bool isChannelled()
        {
            return true;
        }

        public override void complete(UA u)
        {
            Unit target = null;
            // Reservoir sampling: the n-th matching unit replaces the current pick with chance
            // 1/n, so each hostile channeller is equally likely in a single pass. For example,
            // with three candidates the third is kept with chance 1/3.
            int n = 0;
            foreach (Unit uu in map.units)
            {
                Task_PerformChallenge taskP = uu.task as Task_PerformChallenge;
                if (taskP == null) continue;
                if (taskP.challenge.isGoodTernary() != -1) continue;
                if (!taskP.challenge.isChannelled()) continue;
                n += 1;
                if (Eleven.random.Next(n) == 0)
                {
                    target = uu;
                }
            }
            // With no hostile channeller anywhere the cast has no effect, and the locus charge is
            // left as it was.
            if (target == null) return;
            // Damage is the square root of mastery × charge × lore, times a map multiplier,
            // rounded up. For example, mastery 2, charge 50 and lore 4 give sqrt(400) = 20 before
            // the multiplier.
            double magicPower = u.getGeomancyMastery() * locus.charge * u.getStatLore();
            magicPower = Math.Pow(magicPower, 0.5);
            magicPower *= map.param.mg_assaultChannellerDamageMult;
            int damage = (int)Math.Ceiling(magicPower); 

            //determine defending mage power
            //this must be done BEFORE we damage the mage
            double absorbtionFactor = target.location.getStandardPropertyLevel(Property.standardProperties.ARCANE_FORTRESS) ;
            // If the location holds several arcane fortress properties, the last one in the list
            // is used.
            Pr_ArcaneFortress fort = null;
            foreach (Property p in target.location.properties)
            {
                Pr_ArcaneFortress fortr = p as Pr_ArcaneFortress;
                if (fortr != null) fort = fortr;
            }

            //now deal damage to enemy as units
            int absorbed = 0;
            int onMainChar = 0;
            int onMinions = 0;
            // Each point is resolved on its own, so absorption and the choice of victim are rolled
            // once per point.
            for (int i = 0; i < damage; i++)
            {
                // The chance to absorb is the fortress charge read as a percentage, and each
                // absorbed point costs the fortress 10 charge, floored at 0. A fortress at 100
                // surely takes the first point, then has a 90% chance on the second.
                if (fort != null && Eleven.random.NextDouble() < fort.charge / 100.0)
                {
                    //absorb the damage
                    absorbed++;
                    fort.charge -= 10;
                    if (fort.charge < 0) fort.charge = 0;
                }
                else
                {
                    //Cast damage to UA, to assault their minions first, if they have any
                    UA targetUA = target as UA;
                    if (targetUA != null)
                    {
                        // Reservoir sampling with the unit itself as an implicit first candidate
                        // (target2 of -1). With two minions, the unit and each minion are each hit
                        // with chance 1/3.
                        n = 1;
                        int target2 = -1;
                        for (int t = 0; t < targetUA.minions.Length; t++)
                        {
                            if (targetUA.minions[t] != null)
                            {
                                n += 1;
                                if (Eleven.random.Next(n) == 0)
                                {
                                    target2 = t;
                                }
                            }
                        }
                        if (target2 == -1)
                        {
                            target.hp -= 1;
                            onMainChar++;
                        }
                        else
                        {
                            onMinions++;
                            targetUA.minions[target2].hp -= 1;
                            // A minion at 0 HP or less dies and its slot is cleared, so later
                            // points in this loop cannot pick it again.
                            if (targetUA.minions[target2].hp <= 0)
                            {
                                targetUA.minions[target2].die("Killed in a magical battle");
                                targetUA.minions[target2] = null;
                            }
                        }
                    }
                    else
                    {
                        // A target that is not a UA has no minions and takes every unabsorbed
                        // point directly.
                        target.hp -= 1;
                    }
                }
            }
            // The locus keeps 80% of its charge, truncated to an int. For example, 55 becomes 44.
            locus.charge = (int)(locus.charge * 0.8);

            if (target != null)
            {
                // The fortress breakdown is added to the message when a fortress is still present
                // or any point was absorbed during this cast.
                if (target.location.getStandardPropertyLevel(Property.standardProperties.ARCANE_FORTRESS) > 0 || absorbed>0)
                {
                    map.addUnifiedMessage(u, target, "Magical Assault", u.getName() + " magically attacks " + target.getName() + ", dealing " + damage.ToString() + " damage. " + target.getName() + " takes " + onMainChar.ToString() + " damage, their minions take " + onMinions.ToString() + ", the fortress absorbs " + absorbed.ToString(), UnifiedMessage.messageType.MAGICAL_ASSAULT, true);
                }
                else
                {
                    map.addUnifiedMessage(u, target, "Magical Assault", u.getName() + " magically attacks " + target.getName() + ", dealing " + damage.ToString() + " damage. " + target.getName() + " takes " + onMainChar.ToString() + " damage, their minions take " + onMinions.ToString(), UnifiedMessage.messageType.MAGICAL_ASSAULT, true);
                }
            }
            // Death is checked once, after all points are spent. target cannot be null here
            // because of the earlier return.
            if (target.hp <= 0)
            {
                target.die(map, "Killed by " + u.getName() + ", casting geomancy at a distance to disrupt channelling of magics", u.person);

            }
        }
        public override string getCastFlavour()
        {
            return "Shards of obsidian, sharper than a razor, race across the sky so fast they glow white, driven from one geomantic locus to another. Lay folk can only watch in awe as the skies flash, the clouds churn and whirl and searing trails are sliced into the night sky by the magical battles of the mages.";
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
            // Below 10 charge the challenge is unavailable.
            if (locus.charge < 10) return false;
            foreach (Unit u in map.units)
            {
                // Only channellers at other locations make this challenge valid.
                if (u.location == this.location) continue;
                Task_PerformChallenge taskP = u.task as Task_PerformChallenge;
                if (taskP == null) continue;
                if (taskP.challenge.isGoodTernary() != -1) continue;
                if (!taskP.challenge.isChannelled()) continue;
                return true;
            }
            return false;
        }
        public override string getDesc()
        {
            return "Fires a magical attack at an enemy channelling a spell. Damage dealt is a function of the geomantic talent of the caster, the caster's lore stat, and the locus's power."; }
        public override string getRestriction()
        {
            return "Requires Geomancy Level " + map.param.mg_NurtureReq.ToString();
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            //see if there is a channeller at a location we are not at
            double toRet = base.getUtility( ua,  msgs);
            // The locus charge as a fraction, for example 40 becomes 0.4.
            double charge = locus.charge / 100.0;
            Unit target = null;
            double worstDanger = 0;
            foreach (Unit u in map.units)
            {
                Task_PerformChallenge taskP = u.task as Task_PerformChallenge;
                if (taskP == null) continue;
                if (taskP.challenge.isGoodTernary() != -1) continue;
                if (!taskP.challenge.isChannelled()) continue;
                double danger = ua.person.getTagUtility(u.getPositiveTags(), u.getNegativeTags(), null);
                // The first candidate is always taken, and after that only a strictly lower
                // persona score replaces it.
                if (target==null || danger < worstDanger)
                {
                    //more negative is more stopping them is good
                    worstDanger = danger;
                    target = u;
                }
            }
            if (target != null)
            {
                double diff = 0;ua.person.getTagUtility(target.getPositiveTags(), target.getNegativeTags(), msgs);
                // The target was chosen for having a Task_PerformChallenge, so the challenge's own
                // channelling danger normally replaces this default.
                double danger = 100; //a totem
                Task_PerformChallenge taskUA = target.task as Task_PerformChallenge;
                if (taskUA != null) danger = taskUA.challenge.getChannellingDanger();
                // Danger is scaled by the charge fraction. For example, danger 100 at charge 40
                // adds 40.
                diff = danger * charge;
                if (msgs != null) msgs.Add(new ReasonMsg("Danger * locus power", diff));
                toRet += diff;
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
