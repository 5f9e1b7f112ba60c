/*
 * Models a cult that grows at one location and ends in a takeover. Each turn turnTick adds growth
 * influences to charge, calls computeMenaceProfile to refresh the per-turn gains, and adds those
 * gains to menace and profile. It also spreads madness and shadow once charge passes 100. When
 * charge reaches 300 at a human settlement, turnTick kills most of the population, turns the ruler
 * into a deep one unit, ruins the settlement and puts a Set_DeepOneSanctum in its place. The
 * constructor builds six challenges that share this instance, so they act on the same charge,
 * menace and profile.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Pr_DeepOneCult : Property
    {
        /// <summary>
        /// Running totals. Each non-tutorial turn adds the mGain and pGain worked out that turn.
        /// </summary>
        public double menace;
        public double profile;

        public double maddnessAcculumated;

        public Ch_ExterminateDeepOnes exterminate;
        public Ch_ConcealDeepOnes conceal;
        public Ch_DeepOnesHumanAppearance fake;
        public Ch_CallOfTheDeep callOfTheDeep;
        public Ch_FundDeepOnes funding;
        public Ch_PowerDeepOnes empower;

        /// <summary>
        /// Turns of bonus growth left. turnTick uses up one per turn and adds the bonus influence
        /// for that turn.
        /// </summary>
        public int acceleratedMaturation;

        public List<Challenge> challenges = new List<Challenge>();
        public List<Action> actions = new List<Action>();

        /// <summary>
        /// Last gains worked out by computeMenaceProfile. getDesc calls it again so the shown rates
        /// match the current state.
        /// </summary>
        public double mGain = 0;
        public double pGain = 0;
        
        /// <summary>
        /// Each challenge gets both the location and this cult, and all six are kept in challenges
        /// for getChallenges.
        /// </summary>
        public Pr_DeepOneCult(Location loc) : base(loc)
        {
            exterminate = new Ch_ExterminateDeepOnes(loc,this);
            challenges.Add(exterminate);
            conceal = new Ch_ConcealDeepOnes(loc, this);
            challenges.Add(conceal);
            fake = new Ch_DeepOnesHumanAppearance(loc, this);
            challenges.Add(fake);
            callOfTheDeep = new Ch_CallOfTheDeep(loc, this);
            challenges.Add(callOfTheDeep);
            funding = new Ch_FundDeepOnes(loc, this);
            challenges.Add(funding);
            empower = new Ch_PowerDeepOnes(loc, this);
            challenges.Add(empower);
        }

        public override string getName()
        {
            return "Deep One Cult";
        }

        public override void turnTick()
        {
            // In the tutorial the cult is frozen: no growth, no menace or profile, no takeover.
            if (map.tutorial) return;
            
            // Passive growth stops at 60 charge until map burn-in is complete. After that it
            // always grows by 1 per turn.
            if (map.burnInComplete || charge < 60) influences.Add(new ReasonMsg("The Cult Grows", 1));

            if (acceleratedMaturation > 0)
            {
                acceleratedMaturation--;
                influences.Add(new ReasonMsg("Accelerated Maturation", map.param.ch_deepOneAcceleratedMaturationGain));
            }
            // Must run before the two additions below, or menace and profile would grow by last
            // turn's rates.
            computeMenaceProfile();

            menace += mGain;
            profile += pGain;

            SettlementHuman humanSettlmeent = location.settlement as SettlementHuman;
            if (humanSettlmeent != null && humanSettlmeent.ophanimTakeOver)
            {
                influences.Add(new ReasonMsg("Ophanim Hates Mutants", -5));
            }
        
            // The takeover only happens when the settlement here is a SettlementHuman. At 300 or
            // more with any other settlement, or none, nothing is converted.
            if (charge >= 300)
            {
                if (location.settlement != null && location.settlement is SettlementHuman)
                {
                    SettlementHuman sh = (SettlementHuman)location.settlement;

                    if (EventManager.events.ContainsKey("anw.deepOneSanctum"))
                    {
                        EventContext ec = EventContext.withLocation(map, location);
                        map.world.prefabStore.popEvent(EventManager.events["anw.deepOneSanctum"].data, ec, null, true);
                    }
                   
                    // Example: a population of 100 keeps max(1, 30) = 30 people, and 70 is passed
                    // on to the sanctum below.
                    double totalPop = sh.population * 0.7;
                    sh.population =  (int)System.Math.Max(1, ((double)sh.population) * 0.3);
                    // The new deep one unit is built from the old ruler and added both to the
                    // map's unit list and to the location's list. rulerIndex is then set to -1 so
                    // the ruined settlement has no ruler.
                    if (sh.ruler != null)
                    {
                        UAEN_DeepOne newRuler = new UAEN_DeepOne(sh.location, map.soc_dark, sh.ruler);
                        map.units.Add(newRuler);
                        newRuler.location.units.Add(newRuler);
                        sh.rulerIndex = -1;
                    }
                    location.settlement.fallIntoRuin("Overrun by Deep Ones", null);

                    location.soc = map.soc_dark;
                    Set_DeepOneSanctum sanctum = new Set_DeepOneSanctum(location);
                    // Copies the subsettlements of whatever location.settlement holds after
                    // fallIntoRuin into the sanctum, before the sanctum is assigned.
                    foreach (Subsettlement sub in location.settlement.subs)
                    {
                        sanctum.subs.Add(sub);
                    }
                    Set_DeepOneSanctum.throughputPopulation(totalPop, sanctum);
                    location.settlement = sanctum;
                }
            }

            // Keeps madness within 100 of charge. For example, at charge 180 and madness 70, 70 <
            // 80, so 1.5 madness is added this turn.
            if (location.getStandardPropertyLevel(Property.standardProperties.MADNESS) < charge - 100)
            {
                Property.addToProperty("Deep One Cult", Property.standardProperties.MADNESS, 1.5, location);
            }
            // The shadow added per turn scales with charge/300, so at charge 300 it is the full
            // prop_deepOneShadow. The total is capped at 1.
            if (charge > 100 && location.settlement != null && location.settlement.shadow < 1)
            {
                location.settlement.shadow += map.param.prop_deepOneShadow* (charge/300);
                if (location.settlement.shadow > 1)
                {
                    location.settlement.shadow = 1;
                }
            }
        }

        /// <summary>
        /// Starts from the base per-turn gains and adds more for the settlement here and for each
        /// neighbour that is a human settlement owned by a Society. Each extra is scaled by (1 -
        /// infiltration) * (1 - shadow). Returns the average of those factors. Example: the home
        /// settlement is half infiltrated (0.5) and one neighbour is clean (1), so the result is
        /// (0.5 + 1) / 2 = 0.75.
        /// </summary>
        public double computeMenaceProfile()
        {
            mGain = 0;
            pGain = 0;
            double opportunities = 0;
            double opportunitySizes = 0;
            if (location.settlement != null)
            {
                // Here any settlement type counts. Neighbours count only if they are
                // SettlementHuman with a Society owner.
                opportunities++;
                opportunitySizes += (1 - location.settlement.infiltration) * (1 - location.settlement.shadow);
                mGain += (map.param.prop_deepOneCultMenaceGainPerTurn) * (1 - location.settlement.infiltration) * (1 - location.settlement.shadow);
                pGain += (map.param.prop_deepOneCultProfileGainPerTurn) * (1 - location.settlement.infiltration) * (1 - location.settlement.shadow);
            }
            mGain += (map.param.prop_deepOneCultMenaceGainPerTurn);
            pGain += (map.param.prop_deepOneCultProfileGainPerTurn);
            //foreach neighbour/me
            foreach (Location l in location.getNeighbours())
            {
                SettlementHuman human = l.settlement as SettlementHuman;
                if (human != null && l.soc is Society)
                {
                    opportunities++;
                    opportunitySizes += (1 - l.settlement.infiltration) * (1 - l.settlement.shadow);
                    mGain += (map.param.prop_deepOneCultMenaceGainPerTurnPerNeighbour) * (1 - human.shadow) * (1 - human.infiltration);
                    pGain += (map.param.prop_deepOneCultProfileGainPerTurnPerNeighbour) * (1 - human.shadow) * (1 - human.infiltration);
                }
            }
            return opportunitySizes / opportunities;
        }

        public override string getDesc()
        {
            double averageOpportunity = computeMenaceProfile();
            string buffs = "";
            if(acceleratedMaturation > 0)
            {
                buffs = "\n\nAcceleratated Maturation for "+acceleratedMaturation+ " turns";
           }

            // Rates are cut to two decimals with (int)(100*x)/100.0, so 0.456 shows as 0.45. The
            // average opportunity is shown as a whole percentage.
            return "Deep one cult. Menace: " + (int)menace + " Profile: " + (int)profile + "\n\nMenace and profile gain grows over time and is increased by this and nearby human settlements being non-enshadowed and non-infiltrated (gain "+ (int)(100*averageOpportunity) + "%). It currently increases by " + (int)(100* pGain)/100.0 + " profile and " + (int)(100*mGain)/100.0 + " menace per turn" + buffs;
        }

        public override int getSecurityChange(SettlementHuman hum)
        {
            // Example: charge 150 gives (50 + 150) / 100 = 2, so security drops by 2.
            double mod = (50 + charge) / 100;
            return (int)(-1 * mod);
        }

        public override string getCrisis()
        {
            return "If this modifier hits 300% the settlement will be transformed into a Deep One Sanctum";
        }

        public override bool canTriggerCrisis()
        {
            return true;
        }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override List<Action> getActions()
        {
            return actions;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.deepOnes;
        }

        public override bool hasHexView()
        {
            return true;
        }

        public override Sprite hexViewSprite()
        {
            return map.world.iconStore.fadedDeepOnes;
        }

        public override Property.standardProperties getPropType()
        {
            return Property.standardProperties.OTHER;
        }

    }

}
