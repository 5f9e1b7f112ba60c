/*
 * A might ritual for an agent at sea that raids every active trade route passing through its ocean
 * location. valid() requires the stored caster to be on an ocean location crossed by a route with
 * no raiding cooldown. complete visits each such route and adds the prosperity of its start and
 * end if they are human settlements. It puts the route on cooldown and pays the completing unit's
 * person gold equal to total prosperity times a parameter. validFor always passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class Rt_RaidShipping : Ritual
    {
        /// <summary>
        /// The agent whose location defines the raided ocean tile, for both valid() and complete.
        /// It is set from the constructor's parent argument.
        /// </summary>
        public UA caster;

        public Rt_RaidShipping(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        public override string getName()
        {
            return "Raid Shipping";
        }

        public override string getDesc()
        {
            return "Raids all trade routes passing through an ocean location. Disables these routes for " + map.param.ch_raidShippingCooldown + " turns, removing their prosperity contribution. Gain gold based on the prosperity of the beginning and ending locations, if these are human settlements.";
        }

        public override string getRestriction()
        {
            return "Requires an ocean location with non-raided trade routes passing through it";
        }

        public override string getCastFlavour()
        {
            return "The terror of any merchant ship is the black flag of the pirate, and word of orcish pirates will send icy daggers into the soul of any captain preparing to set sail.";
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.MIGHT;
        }

        /// <summary>
        /// Progress is might clamped to at least 1, shown clamped in the reason message.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Might", Math.Max(1, unit.getStatMight())));
            }
            return Math.Max(1, unit.getStatMight());
        }

        public override double getComplexity()
        {
            return 40;
        }

        public override int getCompletionMenace()
        {
            return 15;
        }

        public override int getCompletionProfile()
        {
            return 15;
        }

        /// <summary>
        /// Always passes. Availability depends on valid() and the stored caster.
        /// </summary>
        public override bool validFor(UA ua)
        {
            return true;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.raidShipping;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA u)
        {
            double prosperity = 0;

            foreach (TradeRoute r in map.tradeManager.routes)
            {
                // Routes still on cooldown are skipped, so they neither pay out nor have their
                // cooldown reset.
                if (r.raidingCooldown > 0)
                {
                    continue;
                }

                // A route counts if the caster's location appears anywhere on its path. Several
                // routes through one tile are all raided in one completion.
                if (r.path.Contains(caster.location))
                {

                    // Only human settlements at either end add prosperity. A route with neither
                    // still goes on cooldown but adds nothing.
                    if (r.start().settlement is SettlementHuman sh)
                    {
                        prosperity += sh.prosperity;
                    }
                    if (r.end().settlement is SettlementHuman sh2)
                    {
                        prosperity += sh2.prosperity;
                    }
                    // Setting the cooldown makes this route fail the same test in valid() and in
                    // later raids until it runs out.
                    r.raidingCooldown = map.param.ch_raidShippingCooldown;
                }


            }

            // Gold truncates prosperity × multiplier. For example, end prosperities 0.8 and 0.5
            // with a multiplier of 100 give 130 gold.
            int gold = (int)(prosperity * map.param.ch_raidShippingMult);

            u.person.addGold(gold);

            // The message names the completing unit's location, while the routes were matched
            // against the caster's location.
            msgString = u.getName() + " raids the ships passing through " + u.location.getName(true) + ", and has taken " + gold + " gold as plunder. The routes will remain unproductive for " + map.param.ch_raidShippingCooldown + " turns, producing neither prosperity nor being able to be raided.";

        }

        public override bool valid()
        {

            // A non-ocean location fails at once. Otherwise one route without cooldown through
            // this tile is enough.
            if (!caster.location.isOcean)
            {
                return false;
            }
            foreach (TradeRoute r in map.tradeManager.routes)
            {
                if (r.raidingCooldown > 0)
                {
                    continue;
                }

                if (r.path.Contains(caster.location))
                {
                    return true;
                }
            }

            return false;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.GOLD, Tags.COMBAT, Tags.DANGER };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }

        public override double getMenace()
        {
            return 0;
        }

        public override double getProfile()
        {
            return 0;
        }
    }
}
