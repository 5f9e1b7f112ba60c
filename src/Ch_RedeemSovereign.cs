/*
 * Defines the channelled Lore and Command challenge by which a unit with a T_ChosenOne trait
 * purges the shadow of a Society's sovereign. valid requires a person at the location with shadow
 * above 0.5, in a Society that is neither a dark empire nor Ophanim-controlled. validFor gates new
 * attempts on the T_ChosenOne cooldowns, which onBegin and complete stamp with the current turn.
 * getUtility favours large, lightly shadowed and alliance societies. Completion zeroes the
 * sovereign's and settlement's shadow, halves the shadow of same-society neighbouring settlements
 * and places wards.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Code
{
    public class Ch_RedeemSovereign : Challenge
    {
        public Ch_RedeemSovereign(Location loc) : base(loc)
        {
        }


        public override string getName()
        {
            return "Redeem Sovereign";
        }

        public override string getDesc()
        {
            return "Redeems the sovereign of this place, reducing their shadow to 0 and placing <b>wards</b>, as well as driving back shadow nearby";
        }

        public override double getProfile()
        {
            return 100;
        }

        public override double getMenace()
        {
            // Menace scales with the settlement's shadow; for example, a base of 100 with shadow
            // 0.7 gives 70.
            return map.param.ch_redeemSovereignBase * location.settlement.shadow;
        }

        public override double getChannellingDanger()
        {
            // Channelling danger uses the level-one parameter.
            return map.param.mg_channellingDanger_level1;
        }


        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {

            // Rebuilds internalTagsPos on every utility call, pairing COOPERATION with a tag equal
            // to the ruler's index plus 10000. This happens before the base utility is computed.
            if(location.person() != null)
            {
                internalTagsPos = new int[] { Tags.COOPERATION, location.person().index + 10000 };
            }

            double final = base.getUtility(ua,msgs);

            double val;

            if (location.soc is Society)
            {
                Society soc = (Society)location.soc;

                // Adds utility for every location the society held last turn; for example, 8
                // locations at 5 each give 40.
                val = soc.lastTurnLocs.Count * map.param.ch_redeemSovereignUPerLoc;
                final += val;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Size of society", val));
                }

                val = 0;
                // Each settled location adds its unshadowed share: a parameter of 20 with shadow
                // 0.25 gives 15. Locations without a settlement add nothing.
                foreach (Location l in soc.lastTurnLocs)
                {
                    if (l.settlement == null) continue;
                    val += map.param.ch_redeemSovereignUPerLowShadowLoc * (1-l.getShadow());
                }
                final += val;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Nation has unshadowed areas", val));
                }

                // Alliance societies add a flat 100.
                if (soc.isAlliance)
                {
                    val = 100;
                    final += val;
                    if (msgs != null)
                    {
                        msgs.Add(new ReasonMsg("Ruler is from Alliance", val));
                    }
                }

            }
            // When the location's soc is not a Society, only the base utility is returned.
            return final;
        }



        public override void onBegin(Unit unit)
        {
            base.onBegin(unit);

            // Posts a CHOSEN_ONE_REDEEMING_RULER message about the location's person as soon as
            // the challenge begins.
            map.addUnifiedMessage(unit, unit.location.person(), "Chosen One Redeeming Ruler", "The Chosen One is redeeming the sovereign of a nation, purging them completely of shadow, and potentially making a powerful ally.\n\nYou can use geomancy to attack them for a distance to disrupt this power, or attack them directly to prevent the challenge from completing (even if you retreat, the ritual will be ruined)", UnifiedMessage.messageType.CHOSEN_ONE_REDEEMING_RULER, true);

            // Stamps lastAttemptedUlt with this turn, which starts the attempt cooldown checked by
            // validFor.
            foreach (Trait t in unit.person.traits)
            {
                if (t is T_ChosenOne)
                {
                    ((T_ChosenOne)t).lastAttemptedUlt = map.turn;
                }
            }
        }

        public override bool isChannelled()
        {
            return true;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.crown;
        }
        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override bool validFor(UA ua)
        {
            //Continue in progress
            Task_PerformChallenge task = ua.task as Task_PerformChallenge;
            // A unit already performing this challenge stays valid despite the attempt stamp set
            // in onBegin.
            if (task != null && task.challenge == this)
            {
                return true;
            }

            foreach (Trait t in ua.person.traits)
            {
                if (t is T_ChosenOne)
                {
                    // Both the success cooldown from lastUlt and the attempt cooldown from
                    // lastAttemptedUlt must have passed. Apart from work in progress, units
                    // without a T_ChosenOne trait are never valid.
                    if (((T_ChosenOne)t).lastUlt < map.turn - map.param.ch_chosenOneCooldown && ((T_ChosenOne)t).lastAttemptedUlt < map.turn - map.param.ch_chosenOneAttemptCooldown)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override bool valid()
        {
            if (location.person() == null) return false;
            // Sovereigns at or below half shadow are not targets.
            if (location.person().shadow <= 0.5) return false;

            if (location.soc is Society)
            {
                if (((Society)location.soc).isDarkEmpire) return false;
                if (((Society)location.soc).isOphanimControlled) return false;
            }
            else
            {
                // Locations outside a Society are never valid.
                return false;
            }

            return true;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        public override int getCompletionProfile()
        {
            return 3;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                // The reasons list each stat floored at 0, while the returned progress is the sum
                // floored at 1. For example, lore 3 and command -1 list 3 and 0 but return 2.
                msgs.Add(new ReasonMsg("Stat: Lore", System.Math.Max(0, unit.getStatLore())));
            }
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Command", System.Math.Max(0, unit.getStatCommand())));
            }
            return System.Math.Max(1, unit.getStatLore() + unit.getStatCommand());
        }

        public override double getComplexity()
        {
            return 100;
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }

        public override void complete(UA u)
        {
            // Returns without effect if there is no person or the person is not the society's
            // sovereign, so no cooldown is stamped in those cases.
            if(location.person() == null)
            {
                return;
            }
            if (location.soc is Society)
            {
                Society s = (Society)location.soc;
                if (location.person() != s.getSovreign())
                {
                    return;
                }

                if(location.settlement != null)
                {
                    // Both the settlement and the ruler drop to zero shadow, and the location
                    // gains 100 ward.
                    location.settlement.shadow = 0;
                }
                location.person().shadow = 0;
                Property.addToPropertySingleShot("Chosen One actions", Property.standardProperties.WARD, 100, location);
                // Only neighbours in the same society are affected: their settlement shadow is
                // halved (0.6 becomes 0.3), and each such neighbour gains 50 ward.
                foreach (Location l in location.getNeighbours())
                {
                    if(l.soc == s)
                    {
                        if(l.settlement != null)
                        {
                            l.settlement.shadow /= 2.0;
                        }
                        Property.addToPropertySingleShot("Chosen One actions", Property.standardProperties.WARD, 50, l);
                    }

                }
                // Boosts the ruler's preference for a tag equal to the unit's person index plus
                // 10000, the same offset used for internalTagsPos in getUtility.
                location.person().boostPreference(u.person.index + 10000);


                map.addUnifiedMessage(u, location.person(), "Sovereign Redeemed", u.getName() + " has saved the ruler of " + location.getName(true) + ", redeeming the nation's sovereign and placing wards to protect them from the encroachment of the shadow in an attempt to save the soul of the nation", UnifiedMessage.messageType.RULER_REDEEMED_BY_CHOSEN_ONE);
                // Sets lastUlt to this turn, which starts the success cooldown checked in validFor
                // here and in Ch_FulfillTheProphecy.
                foreach (Trait t in u.person.traits)
                {
                    if(t is T_ChosenOne)
                    {
                        ((T_ChosenOne)t).lastUlt = map.turn;
                    }
                }
            }
        }

        public override int[] buildPositiveTags()
        {
            return new int[] {};
        }
        public override int[] buildNegativeTags()

        {
            return new int[] {};
        }
    }
}
