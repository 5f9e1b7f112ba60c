/*
 * Offers a might challenge at a location that turns an ogre into a minion for the completing
 * agent. On completion the given ogre property is removed from the location, and a clone of the
 * exemplar minion goes into a free minion slot. If the unit's slots or command limit would be
 * exceeded, either a dismissal popup is shown or dismissalPlan disbands the cheapest minions
 * first. getUtility runs the same dismissalPlan to score the trade: each minion lost costs its
 * command points, and the recruit adds its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_RecruitOgre : Challenge
    {
        /// <summary>
        /// Template minion: its name, icon, tags and command cost drive the texts and checks here,
        /// and complete adds a clone of it rather than this instance.
        /// </summary>
        public Minion exemplar;

        /// <summary>
        /// Removed from the location's properties when the challenge completes.
        /// </summary>
        public PrWM_Ogre ogreProperty;

        public Ch_RecruitOgre(Location loc, Minion example, PrWM_Ogre ogre) : base(loc)
        {
            exemplar = example;
            // exemplar is assigned first so buildPositiveTags returns the exemplar's tags instead
            // of the empty array it gives for a null exemplar.
            internalTagsPos = buildPositiveTags();
            ogreProperty = ogre;
        }

        public override double getMenace()
        {
            return 0;
        }

        public override string getCastFlavour()
        {
            return "They lack intellect, at least in the sense humanity regards it. Unable or unwilling to associate with others of their kind, they live solitary lives of relative freedom, until some outside force takes that freedom from them.";
        }

        public override string getDesc()
        {
            return "Recruits an ogre to serve as a minion (" + exemplar.getDescWithTraits() + "). If you have more minion command cost total than your agent's command stat minions will be dismissed automatically.";
        }

        public override string getRestriction()
        {
            return "Requires a command stat of " + exemplar.getCommandCost().ToString() + " or higher";
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.MIGHT;
        }

        public override string getName()
        {
            return "Conscript " + exemplar.getName();
        }

        public override double getProfile()
        {
            return 20;
        }

        /// <summary>
        /// Progress is 1 plus command plus might; for command 2 and might 3 that is 6 per turn.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            int pwr = 1;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Base", 1));
            }

            pwr += unit.getStatCommand();
            if(msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Command", unit.getStatCommand()));
            }
            pwr += unit.getStatMight();
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Might", unit.getStatMight()));
            }

            return pwr;
        }

        public override double getComplexity()
        {
            return 50;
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
            // Same test as the guard in getUtility; dismissalPlan throws when the recruit's cost
            // alone exceeds the limit.
            return ua.getStatCommandLimit() >= exemplar.getCommandCost();
        }

        public override void complete(UA u)
        {
            // cost and cnt start with the recruit's own cost and slot, then add every current
            // minion; e.g. minions of cost 2 and 3 plus a recruit of 2 give cnt 3 and cost 7.
            int cost = exemplar.getCommandCost();
            int cnt = 1;
            // The ogre is taken from the location before the popup branch can return, so it is
            // consumed on both paths.
            location.properties.Remove(ogreProperty);

            for (int k = 0; k < u.minions.Length; k++)
            {
                if (u.minions[k] != null)
                {
                    cnt++;
                    cost += u.minions[k].getCommandCost();
                }
            }

            bool[] mask;
            // More than three minions, or more cost than the limit, hands the choice to the player
            // through the popup, but only for a commandable unit after burn-in with messages
            // shown; otherwise control falls through to automatic dismissal.
            if(cnt > 3 || cost > u.getStatCommandLimit())
            {
                if (u.map.burnInComplete && u.map.world.displayMessages && u.isCommandable())
                {
                    u.map.world.prefabStore.popMinionDismiss(u, exemplar.getClone());
                    return;
                }
            }
            // The plan also marks empty slots; those are skipped below because only non-null
            // minions are disbanded.
            mask = dismissalPlan(u, exemplar.getCommandCost());

            for(int k = 0; k < mask.Length; k++)
            {
                if(mask[k])
                {
                    if(u.minions[k] != null)
                    {
                        u.minions[k].disband("Dismissed from service of " + u.getName());
                        // Clearing the slot makes it available to the placement loop below.
                        u.minions[k] = null;
                    }
                }
            }

            // The plan leaves at least one empty or dismissed slot, so the clone goes into the
            // first null slot and the loop stops there.
            for (int k = 0; k < u.minions.Length; k++)
            {
                if(u.minions[k] == null)
                {
                    u.minions[k] = exemplar.getClone();
                    return;
                }
            }
        }

        public override bool valid()
        {
            return true;
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            bool[] dismissals;

            // Checked before dismissalPlan, which would throw for a recruit that cannot fit even
            // with every minion gone.
            if (exemplar.getCommandCost() > ua.getStatCommandLimit()) return -1000;

            double COSTPERCOMMANDPOINT = ua.map.param.utility_UA_recruitPerPoint;
            double gains = 0;
            double change = 0;

            dismissals = dismissalPlan(ua, exemplar.getCommandCost());
            int removedSlotsSize = 0;

            for (int k = 0; k < dismissals.Length; k++)
            {
                if (!dismissals[k]) continue;
                if (ua.minions[k] != null)
                {
                    removedSlotsSize = ua.minions[k].getCommandCost();
                    // Each dismissed minion's change is computed on its own cost alone; e.g.
                    // costs 2 then 3 at 10 per point give changes -20 then -30, and gains -50.
                    change = -COSTPERCOMMANDPOINT * removedSlotsSize;
                    change -= getPersonaUtilityTowardsMinion(ua, ua.minions[k]);
                    if(msgs != null)
                    {
                        msgs.Add(new ReasonMsg("Would have to dismiss " + ua.minions[k].getName(),    change));
                    }
                    gains += change;
                }
            }

            // The new minion's value is computed on its own.
            removedSlotsSize = exemplar.getCommandCost();
            change = COSTPERCOMMANDPOINT * removedSlotsSize;
            change += getPersonaUtilityTowardsMinion(ua, exemplar);
            if(msgs != null)
            {
                msgs.Add(new ReasonMsg("Would gain " + exemplar.getName(), 	change));
            }
            gains += change;

            return gains;
        }

        /// <summary>
        /// Returns 0, so in getUtility only command cost decides the value of gaining or losing a
        /// minion.
        /// </summary>
        public double getPersonaUtilityTowardsMinion(UA ua, Minion m)
        {
            return 0;
        }

        public bool[] dismissalPlan(UA ua, int newCost)
        {
            // A true entry marks a slot freed for the recruit: empty slots first, then minions in
            // rising order of cost.
            bool[] res = new bool[ua.minions.Length];
            int limit = ua.getStatCommandLimit();
            int used = ua.getCurrentlyUsedCommand();
            int cnt = 0;

            for (int k = 0; k < ua.minions.Length; k++)
            {
                if (ua.minions[k] == null)
                {
                    res[k] = true;
                    cnt++;
                }
            }

            // Fast path: an empty slot exists and the recruit fits, so nothing is dismissed.
            if (used + newCost <= limit && cnt >= 1)
            {
                return res;
            }

            // Greedy pass: each round marks the cheapest unmarked minion, with ties going to the
            // lowest index, and subtracts its cost. E.g. limit 5 with 5 in use, costs 2 and 3, one
            // empty slot and a recruit of 2: 5 + 2 > 5, so the cost-2 minion is marked, 3 + 2 = 5
            // fits, and that minion and the empty slot come back marked.
            for (int n = 0; n < ua.minions.Length; n++)
            {
                int lowest = -1;
                int lowI = -1;
                for (int k = 0; k < res.Length; k++)
                {
                    if (res[k]) continue;
                    // Unmarked slots are never null here, because every null slot was marked
                    // above.
                    if (lowest == -1 || ua.minions[k].getCommandCost() < lowest)
                    {
                        lowest = ua.minions[k].getCommandCost();
                        lowI = k;
                    }
                }

                if (lowI == -1)
                {
                    // Reached when every slot is marked and the recruit still does not fit.
                    throw new Exception("Was unable to fire enough people to reach desired command cost");
                }
                res[lowI] = true;
                cnt++;
                used -= lowest;

                if (used + newCost <= limit && cnt >= 1)
                {
                    return res;
                }
            }

            throw new Exception("Was unable to fire enough people to reach desired command cost");
        }

        public override int[] buildPositiveTags()
        {
            if (exemplar == null) return new int[0];
            return exemplar.getTags();
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
