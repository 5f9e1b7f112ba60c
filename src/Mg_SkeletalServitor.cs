/*
 * Defines a Death-magic challenge that spends **death** charge to recruit a copy of a template
 * skeleton minion for the caster. The exemplar template supplies the name, description, icon, tags
 * and command cost. If the new minion would exceed the caster's command or slot limits,
 * dismissalPlan picks the cheapest existing minions to release. For a displayed, player-commanded
 * caster, a popup takes over the decision instead. getUtility runs the same dismissalPlan, so the
 * AI's valuation matches what complete would actually dismiss.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class Mg_SkeletalServitor : Challenge
    {
        /// <summary>
        /// A template minion that is never recruited itself. complete recruits a clone of it
        /// through getClone.
        /// </summary>
        public Minion exemplar;
        /// <summary>
        /// The death modifier whose charge pays for each recruit.
        /// </summary>
        public Pr_Death magic;

        public Mg_SkeletalServitor(Location loc, Pr_Death death) : base(loc)
        {
            // exemplar is created before the tags are built, because buildPositiveTags reads its
            // tags.
            exemplar = new M_SkeletonWarrior(map);
            this.internalTagsPos = buildPositiveTags();
            this.magic = death;
        }

        public override double getMenace()
        {
            return 0;
        }

        public override string getCastFlavour()
        {
            return "Searching through the mangled bodies is a labourious task, but certain undamaged ones, with wisps of their soul still clinging to them, and perhaps of hardy stock, will serve as acceptable warriors.";
        }

        public override string getDesc()
        {
            return "Recruits a " + exemplar.getName() + " minion (" + exemplar.getDescWithTraits() + "). If you have more minion command cost total than your agent's command stat minions will be dismissed automatically.";
        }

        public override string getRestriction()
        {
            return "Requires Death Magic mastery of 1, a command stat of " + exemplar.getCommandCost() +
                   " or higher, <b>death</b> to be " + map.param.mg_skeletalServitorCost + "% or higher";
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override string getName()
        {
            return "Death: Skeletal Servitor";
        }

        public override double getProfile()
        {
            return 20;
        }

        public override double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1,unit.getStatLore())));
            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 25;
        }

        public override Sprite getSprite()
        {
            return exemplar.getIcon();
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override bool validFor(UA ua)
        {
            // Three conditions must all hold: the new minion alone must fit the command limit, the
            // charge must cover the cost, and Death mastery must meet the requirement.
            return ua.getStatCommandLimit() >= exemplar.getCommandCost() && magic.charge >= map.param.mg_skeletalServitorCost && ua.getDeathMastery() >= map.param.mg_skeletalServitorReq;
        }

        public override void complete(UA u)
        {
            Minion toJoin = exemplar.getClone();
            int cost = toJoin.getCommandCost();
            // count starts at 1 to include the recruit, then each occupied slot is added. For
            // example, three existing minions give 4, which is over the limit of 3.
            int count = 1;
            // Charge is clamped at 0 so that a changed cost or a concurrent drain cannot leave it
            // negative.
            magic.charge -= map.param.mg_skeletalServitorCost;
            if (magic.charge < 0) magic.charge = 0;
            for (var i = 0; i < u.minions.Length; i++)
            {
                if (u.minions[i] != null)
                {
                    count++;
                    cost += u.minions[i].getCommandCost();
                }
            }
            // Going over three minions or over the command limit needs dismissals. Only a
            // displayed, commandable caster after burn-in is asked through a popup. Everyone else
            // falls through to the automatic plan.
            if (count > 3 || cost > u.getStatCommandLimit())
            {
                if (u.map.burnInComplete && u.map.world.displayMessages && u.isCommandable())
                {
                    u.map.world.prefabStore.popMinionDismiss(u, toJoin);
                    // The charge has already been spent when the popup takes over.
                    return; // message PopMinionDismis will complete the process.
                }
            }
            // The plan is computed against the recruit's cost. Slots marked true are either
            // already empty or chosen for release.
            bool[] toDismiss = dismissalPlan(u, toJoin.getCommandCost());
            for (var i = 0; i < toDismiss.Length; i++)
            {
                if (toDismiss[i] == true)
                {
                    if (u.minions[i] != null)
                    {
                        u.minions[i].disband("Dismissed from service of " + u.getName());
                        u.minions[i] = null;
                    }
                }
            }
            // The recruit goes into the first empty slot. If no slot were empty, it would be
            // silently dropped.
            for (var i = 0; i < u.minions.Length; i++)
            {
                if (u.minions[i] == null)
                {
                    u.minions[i] = toJoin;
                    return;
                }
            }
        }

        public override bool valid()
        {
            return magic.charge >= map.param.mg_skeletalServitorCost;
        }

        public override double getUtility(UA ua, System.Collections.Generic.List<ReasonMsg> msgs)
        {
            // A caster who could never command this minion scores -1000, which rules it out.
            if (exemplar.getCommandCost() > ua.getStatCommandLimit()) return -1000;
            var utilityPerPoint = ua.map.param.utility_UA_recruitPerPoint;
            double tot = 0;
            double sub = 0;
            // calculates which minions are likely to get fired as a result. Even in the case of no firing
            // also calculates the cost.
            bool[] decisionFirings = dismissalPlan(ua, exemplar.getCommandCost());
            int cost = 0;
            for (var i = 0; i < decisionFirings.Length; i++)
            {
                if (decisionFirings[i] == false) continue;
                if (ua.minions[i] != null)
                {
                    cost = ua.minions[i].getCommandCost();
                    // Each dismissal is scored on its own command cost alone.
                    sub = -utilityPerPoint * cost;
                    sub -= getPersonaUtilityTowardsMinion(ua, ua.minions[i]);
                    if (msgs != null) msgs.Add(new ReasonMsg("Would have to dismiss " + ua.minions[i].getName(), sub));
                    tot += sub;
                }
            }
            cost = exemplar.getCommandCost();
            // The gain is scored on the recruit's own command cost.
            sub = utilityPerPoint * cost;
            sub += getPersonaUtilityTowardsMinion(ua, exemplar);
            if (msgs != null) msgs.Add(new ReasonMsg("Would gain " + exemplar.getName(), sub));
            tot += sub;

            return tot;
        }
        
        /// <summary>
        /// Always 0 at present, so persona preferences never change the recruit or dismiss scores.
        /// </summary>
        public double getPersonaUtilityTowardsMinion(UA ua, Minion m)
        {
            return 0;
        }


        /// <summary>
        /// This returns one flag per minion slot. Empty slots are marked true and counted as free.
        /// The plan is accepted once at least one slot is free and the used command plus newCost
        /// fits the limit.
        /// </summary>
        public bool[] dismissalPlan(UA ua, int newCost)
        {
            //returns a list of which minions to fire.
            bool[] ret = new bool[ua.minions.Length];
            int max = ua.getStatCommandLimit();
            // current is the caster's used command and is reduced as each minion is marked for
            // release.
            int current = ua.getCurrentlyUsedCommand();
            int currentMinionCount = 0;
            for (var i = 0; i < ua.minions.Length; i++)
            {
                if (ua.minions[i] == null)
                {
                    ret[i] = true;
                    currentMinionCount++;
                }
            }
            // check to see if existing plan is okay.
            if (current + newCost <= max && currentMinionCount >= 1) return ret;
            // Each pass marks the cheapest unmarked minion, keeping the first on ties. Unmarked
            // slots are never null because empty slots were marked above. For example, with limit
            // 5, minions costing 2 and 2 in all three slots, and newCost 2: 4+2=6 is too much and
            // no slot is free. Marking slot 0 gives current 2 and one free slot, and 2+2=4 fits.
            for (var q = 0; q < ua.minions.Length; q++)
            {
                // continues to choose lowest cost minions until enough reach
                int lowestCost = -1;
                int lowestI = -1;
                for (var i = 0; i < ret.Length; i++)
                {
                    if (ret[i]) continue;
                    if (lowestCost == -1 || ua.minions[i].getCommandCost() < lowestCost)
                    {
                        lowestCost = ua.minions[i].getCommandCost();
                        lowestI = i;
                    }
                }
                // This is reached only when every slot is already marked and the limit is still
                // exceeded, which means the recruit alone costs more than the limit allows.
                if (lowestI == -1)
                {
                    throw (new Exception("Was unable to fire enough people to reach desired command cost"));
                }
                ret[lowestI] = true;
                currentMinionCount++;
                current -= lowestCost;
                if (current + newCost <= max && currentMinionCount >= 1) return ret;
            }
            // Looping once per slot is enough to mark every slot, so this final throw is reached
            // only when the plan still fails after that.
            throw (new Exception("Was unable to fire enough people to reach desired command cost"));
        }

        public override int[] buildPositiveTags()
        {
            // When exemplar is not yet set, this returns an empty tag list instead of
            // dereferencing null.
            if (exemplar == null) return new int[0];
            return exemplar.getTags();
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
