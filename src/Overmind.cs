/*
 * Keeps the player's side of the game: power, broken seals, banked enthrallments, agents, the
 * parts of world panic, and the check for winning or losing. turnTick runs each turn. It gains
 * power, advances the god, and after burn-in breaks seals and regains enthrallments. It then
 * decays temporary panic, rescores victory and rebuilds the sorted threat list.
 * computeVictoryProgress both scores the map and writes map-wide figures (average shadow,
 * settlement counts) that computeWorldPanic reads, so panic reflects the last scoring pass.
 * startedComplete must run once before scoring, because it records the starting human settlement
 * count that scoring divides by.
 */
using Assets.Code;
using Assets.Code.Intents;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Implements IComparer&lt;MsgEvent&gt; so getThreats can pass the instance itself to
    /// List.Sort.
    /// </summary>
    public class Overmind : IComparer<MsgEvent>
    {
        /// <summary>
        /// Fractional power accumulates here; turnTick reports a gain only when the integer part
        /// rises.
        /// </summary>
        public double power;
        /// <summary>
        /// Indexes both god.getSealLevels() and god.getAgentCaps(); godSealTick raises it by one
        /// each time a seal threshold is reached.
        /// </summary>
        public int sealsBroken;
        /// <summary>
        /// Counts asleep turns after burn-in and is never reset, so each seal threshold is compared
        /// against this running total, not against turns since the previous seal.
        /// </summary>
        public int sealProgress;
        /// <summary>
        /// Cleared at the start of every turnTick.
        /// </summary>
        public bool hasTakenAction = false;
        /// <summary>
        /// Set by victory or defeat; both return at once when it is already true, so only one
        /// end-of-game popup appears.
        /// </summary>
        public bool endOfGameAchieved = false;
        public God god;
        public Map map;
        /// <summary>
        /// Banked enthrallments: startedComplete sets this to 2, and turnTick adds one each regain
        /// period, up to overmind_maxBankedEnthrallments.
        /// </summary>
        public int availableEnthrallments = 0;
        /// <summary>
        /// Rebuilt from zero by calculateAgentsUsed, so it always reflects the living units counted
        /// at the last call.
        /// </summary>
        public int nEnthralled = 0;
        public bool hasSummonedFirstDaughter = false;
        /// <summary>
        /// When this person has positive prestige, calculatePowerGainMult adds prestige/100 to the
        /// multiplier.
        /// </summary>
        public Person enthralled;
        public double panicFromPowerUse;
        public double panicFromCluesDiscovered;
        /// <summary>
        /// Added to world panic and may be negative; turnTick moves it toward zero by
        /// panic_temporaryChangeDecay each turn from either side.
        /// </summary>
        public double panicTemporaryChange;
        /// <summary>
        /// Added to world panic; turnTick decays it only while it is positive, clamping at zero.
        /// </summary>
        public double panicHeroesFallen;
        /// <summary>
        /// Replaced at the end of every turnTick by getThreats, already sorted with the highest
        /// priority first.
        /// </summary>
        public List<MsgEvent> lastTurnThreats = new List<MsgEvent>(); // do not use until threat screen is shown

        #region agents and summoning

        /// <summary>
        /// Set in startedComplete; computeWorldPanic measures lost settlements against it, and
        /// victory progress divides by it times the points needed per settlement.
        /// </summary>
        public int nStartingHumanSettlements;
        public double startingPop;
        

        // abstractions representing a player abstraction that is not also a UA. Includes generals which correspond to supply lines or armies on the map
        public List<UAE_Abstraction> agentsGeneric = new List<UAE_Abstraction>();
        // ... plural ... unique abstractions
        public List<UAE_Abstraction> agentsUnique = new List<UAE_Abstraction>();
        // commandable agents and minions of the overmind
        public List<Unit> agents = new List<Unit>();

        #endregion


        public double magicalArmsRace;

        /// <summary>
        /// Runs its own turnTick only when the map is automatic and burn-in is complete.
        /// </summary>
        public Overmind_Automatic autoAI;

        /// <summary>
        /// god is not set here, yet turnTick, startedComplete and most other methods dereference
        /// it, so it must be assigned before those run.
        /// </summary>
        public Overmind(Map map)
        {
            this.map = map;
            autoAI = new Overmind_Automatic(this);            
        }

        /// <summary>
        /// Step order matters: agents are counted before the automatic AI acts, and victory scoring
        /// runs before panic is read elsewhere. The threat list and agent counts are refreshed
        /// last, so they describe the state at the end of the turn.
        /// </summary>
        public void turnTick()
        {
            hasTakenAction = false;

            // Compares integer parts. Power rising from 2.8 to 3.1 logs a message; a rise from 3.1
            // to 3.9 does not.
            int previousPower = (int)power;
            god.turnTick_PowerGain();
            if ((int)power > previousPower)
            {
                map.addMessage("You gain a point of power");
            }

            

            god.turnTick();

            // Refreshes agents and nEnthralled so the automatic AI and the god's turn logic work
            // on current counts.
            calculateAgentsUsed();

            if (map.automatic && map.burnInComplete)
            {
                autoAI.turnTick();
            }
            map.data_globalTempSum = 0;

            if(map.burnInComplete)
            {
                if (!god.awake)
                {
                    // Seals advance only while the god sleeps, so once it is awake sealProgress
                    // stops.
                    godSealTick();
                }

                // Regain is counted from the end of burn-in. With 50 burn-in steps and a period of
                // 20, a point is regained on turns 50, 70, 90 and so on, provided the bank is
                // below its cap.
                if ((map.turn - map.param.mapGen_burnInSteps) % map.param.overmind_enthrallmentUseRegainPeriod == 0)
                {

                    
                    if(availableEnthrallments < map.param.overmind_maxBankedEnthrallments)
                    {
                        // The recruitment hint is shown only when a point is actually added, not
                        // when the bank is already full.
                        map.hintSystem.popHint(HintSystem.hintType.AGENT_RECRUITMENT);
                        availableEnthrallments++;
                    }
                }
                
            }

            // Example with a decay of 0.1: 0.25 becomes 0.15, then 0.05, then would be -0.05 and
            // is clamped to 0, so it never overshoots past zero.
            if(panicTemporaryChange > 0)
            {
                panicTemporaryChange -= map.param.panic_temporaryChangeDecay;
                if(panicTemporaryChange < 0)
                {
                    panicTemporaryChange = 0;
                }
            }
            if (panicTemporaryChange < 0)
            {
                panicTemporaryChange += map.param.panic_temporaryChangeDecay;
                if (panicTemporaryChange > 0)
                {
                    panicTemporaryChange = 0;
                }
            }

            if (panicHeroesFallen > 0)
            {
                panicHeroesFallen -= map.param.panic_temporaryChangeDecay;
                if (panicHeroesFallen < 0)
                {
                    panicHeroesFallen = 0;
                }
            }

            // Scoring also writes map.data_avrgEnshadowment and the settlement counts, and may end
            // the game through victory or defeat.
            computeVictoryProgress();
            lastTurnThreats = getThreats();
            // Recounted after scoring and threat building, so agents and nEnthralled describe the
            // units as they stand when the turn ends.
            calculateAgentsUsed();
        }

        /// <summary>
        /// Returns each panic-gated effect with its threshold from map.param, ordered from lowest
        /// threshold to highest, so the active and inactive lists read in the order effects unlock.
        /// </summary>
        public List<ReasonMsg> panicEffects()
        {
            List<ReasonMsg> fxs = new List<ReasonMsg>();
            fxs.Add(new ReasonMsg("Heroes can explore ancient ruins", map.param.panic_forExploreRuins));
            fxs.Add(new ReasonMsg("Rulers will start funding heroes", map.param.panic_forFundHeroes));
            fxs.Add(new ReasonMsg("The Chosen One can call conclaves", map.param.panic_forConclave));
            fxs.Add(new ReasonMsg("The Chosen One can progress their quest", map.param.panic_forProphecyStep));
            fxs.Add(new ReasonMsg("Heroes can try to defeat you", map.param.panic_forReforgeSeal));
            fxs.Add(new ReasonMsg("Heroes can spawn with minions", map.param.panic_heroMinion));
            fxs.Add(new ReasonMsg("The Chosen One can fulfil the prophecy", map.param.panic_forChosenOneVictory));

            // Bubble sort: each outer pass moves the largest remaining threshold to the end, and
            // seven passes over seven items are enough. Equal thresholds are never swapped, so
            // they keep their listed order.
            for(int i = 0; i < fxs.Count; i++)
            {
                for (int ii = 0; ii < fxs.Count - 1; ii++)
                {
                    if (fxs[ii].value > fxs[ii+1].value)
                    {
                        ReasonMsg reasonMsg = fxs[ii];
                        fxs[ii] = fxs[ii+1];
                        fxs[ii+1] = reasonMsg;
                    }
                }
            }

            return fxs;
        }

        /// <summary>
        /// Lists effects whose threshold is at or below map.worldPanic, with the hero level cap
        /// always first.
        /// </summary>
        public List<String> getActivePanicEffects()
        {
            List<string> astrings = new List<string>();
            astrings.Add("Hero Max Level " + map.awarenessManager.heroLevelCap());
            List <ReasonMsg> list = panicEffects();
            foreach (ReasonMsg rm in list)
            {
                if(map.worldPanic >= rm.value)
                {
                    // The threshold is truncated to a whole percent, so 0.355 displays as "35%
                    // ...".
                    astrings.Add( ((int)(rm.value*100)) + "% " + rm.msg );
                }
            }
            return astrings;
        }

        /// <summary>
        /// Complement of getActivePanicEffects: only thresholds strictly above the current world
        /// panic, with no level-cap line.
        /// </summary>
        public List<String> getInactivePanicEffects()
        {
            List<string> astrings = new List<string>();
            List<ReasonMsg> list = panicEffects();
            foreach (ReasonMsg rm in list)
            {
                if (map.worldPanic < rm.value)
                {
                    astrings.Add(((int)(rm.value * 100)) + "% " + rm.msg);
                }
            }
            return astrings;
        }

        public int getMaxPower()
        {
            return god.getMaxPower();
        }

        public int getAgentCap()
        {
            // The cap depends on how many seals are broken; getAgentCaps must have an entry for
            // every value sealsBroken can reach.
            return god.getAgentCaps()[sealsBroken];
        }

        /// <summary>
        /// Each call adds one to sealProgress and compares it with the threshold for the next seal.
        /// Because the counter is cumulative, seal levels of [50, 100] break the first seal at 50
        /// total asleep turns and the second at 100.
        /// </summary>
        public void godSealTick()
        {
            // currently only used to break seals of the Elder Tomb.
            // this can be overwritten if we need seals to break in another way.            
            if(god.usesConventionalSeals())
            {
                int[] sealLevels = god.getSealLevels();
                int currentSealProgress = sealLevels[sealsBroken];

                this.sealProgress++;
                if (sealProgress >= currentSealProgress)
                {
                    sealsBroken += 1;
                    // Receives the new broken count, so the first seal passes 1.
                    god.breakSeal(sealsBroken);

                    // break the seal
                }
            }            
        }

        /// <summary>
        /// Registers the abstract agent types the player can use. Outside the tutorial there are
        /// three generic and nine unique. In a tutorial only the dark empire scenario gets any, one
        /// of each kind; other tutorials get none.
        /// </summary>
        public void addDefaultElements()
        {
            if (!map.tutorial)
            {
                agentsGeneric.Add(new UAE_Abstraction(map, UAE_Abstraction.CODE_HEIROPHANT));
                agentsGeneric.Add(new UAE_Abstraction(map, UAE_Abstraction.CODE_WARLORD));
                agentsGeneric.Add(new UAE_Abstraction(map, UAE_Abstraction.CODE_WARLOCK));
                agentsUnique.Add(new UAE_Abstraction(map, UAE_Abstraction.CODE_CURSED));
                agentsUnique.Add(new UAE_Abstraction(map, UAE_Abstraction.CODE_TRICKSTER));
                agentsUnique.Add(new UAE_Abstraction(map, UAE_Abstraction.CODE_COURTIER));
                agentsUnique.Add(new UAE_Abstraction(map, UAE_Abstraction.CODE_BARONESS));
                agentsUnique.Add(new UAE_Abstraction(map, UAE_Abstraction.CODE_SURVIVOR));
                agentsUnique.Add(new UAE_Abstraction(map, UAE_Abstraction.CODE_DOCTOR));
                agentsUnique.Add(new UAE_Abstraction(map, UAE_Abstraction.CODE_MONARCH));
                agentsUnique.Add(new UAE_Abstraction(map, UAE_Abstraction.CODE_HARVESTER));
                agentsUnique.Add(new UAE_Abstraction(map, UAE_Abstraction.CODE_BUCCANEER));
            }
            else
            {
                if (map.overmind.god is God_ScenarioDarkEmpire)
                {
                    agentsGeneric.Add(new UAE_Abstraction(map, UAE_Abstraction.CODE_HEIROPHANT));
                    agentsUnique.Add(new UAE_Abstraction(map, UAE_Abstraction.CODE_MONARCH));
                }
            }
        }

        /// <summary>
        /// Sums panic from shadow, lost settlements, fallen heroes and temporary effects, raises
        /// the total to a floor that grows as the final seal turn approaches, then clamps it to [0,
        /// 1]. Each part is also appended to reasons, scaled by 100 for display.
        /// </summary>
        public double computeWorldPanic(List<ReasonMsg> reasons)
        {

            // During burn-in it returns 0 without adding any reasons.
            if (!map.burnInComplete)
            {
                return 0;
            }

            double panic = 0;

            // panic from shadow 
            double meanShadow = map.data_avrgEnshadowment;
            // Uses the average shadow written by computeVictoryProgress; an average of 0.4 gives
            // 0.4 times panic_panicAtFullShadow.
            double panicFromShadow = meanShadow * map.param.panic_panicAtFullShadow;
            panic += panicFromShadow;
            reasons.Add(new ReasonMsg("World Shadow", panicFromShadow * 100));

            // panic from destroyed settlements
            double surviving = map.data_nSocietyLocations;

            // Guards the division below; before startedComplete has counted settlements, no
            // lost-settlement reason is added.
            if (nStartingHumanSettlements > 0)
            {
                // With 20 starting settlements and 15 surviving, 0.25 of them are gone, giving
                // 0.25 times panic_panicAtFullExtinction.
                double fractionStamped = ((nStartingHumanSettlements - surviving) / nStartingHumanSettlements);

                double panicFromCities = fractionStamped * map.param.panic_panicAtFullExtinction;

                // There can be more settlements than at the start, which would make the fraction
                // negative; that case contributes nothing.
                if(panicFromCities < 0)
                {
                    panicFromCities = 0;
                }

                panic += panicFromCities;
                reasons.Add(new ReasonMsg("Lost Settlements", panicFromCities * 100));
            }

            panic += panicHeroesFallen;
            reasons.Add(new ReasonMsg("Fallen Heroes", panicHeroesFallen * 100));

            panic += panicTemporaryChange;
            reasons.Add(new ReasonMsg("Temporary Effects", panicTemporaryChange * 100));

            // world panic cannot go lower than this minimum 

            int[] sealLevels = god.getSealLevels();

            // The last seal level is treated as a turn number and compared with map.turn.
            double finalSealLevel = sealLevels[sealLevels.Length - 1];
            double minPanic = 0;
           
            if( map.turn >= finalSealLevel )
            {
                minPanic = god.getWorldPanicOnAwake();
            }
            else
            {
                // Example: with a final level of 300 at turn 150, 150 turns remain, the ratio is 1
                // - 0.5 = 0.5, and the floor is half of the god's awake panic. The floor rises
                // linearly to the full value at turn 300.
                double turnsRemaining = finalSealLevel - map.turn;
                double percSealedRemaining = 1 - ( turnsRemaining / finalSealLevel );

                minPanic = percSealedRemaining * god.getWorldPanicOnAwake();
            }

            // The floor reason is always listed, even when the summed panic is already above it.
            panic = Math.Max(panic, minPanic);
            reasons.Add(new ReasonMsg("God Awakening Sets Minimum", minPanic * 100));

            // Clamped after the floor is applied, so an awake panic above 1 still yields at most
            // 1.
            if (panic > 1)
            {
                panic = 1;
            }

            if (panic < 0)
            {
                panic = 0;
            }

            return panic;
        }

        /// <summary>
        /// Walks every location and person to score victory points in eight buckets and builds a
        /// readable report. It also stores average shadow, settlement counts and the progress ratio
        /// on the map, then calls victory or defeat when an end condition holds. Returns early
        /// during burn-in.
        /// </summary>
        public string computeVictoryProgress() // also computes enshadowment and settlements
        {
            if(!map.burnInComplete)
            {
                return "Map still computing";
            }

            string rs = "Number of Human Settlements at Start: " + nStartingHumanSettlements;

            int nShadow = 0;
            double sumShadow = 0;
            int nSettlements = 0;
            int safeSettlements = 0;
            int unsafeSettlements = 0;
            // Buckets: 0 dark empire, 1 Ophanim-controlled, 2 insane and enshadowed, 3 insane, 4
            // enshadowed, 5 destroyed settlements, 6 Vinerva manifestations, 7 deep one
            // population.
            double[] pointsFrom = new double[8];
            int[] nFrom = new int[8];

            foreach (Location l in map.locations)
            {
                
                // Average shadow covers only locations that have a person, not every location.
                if(l.person() != null)
                {
                    sumShadow += l.person().shadow;
                    nShadow++;
                }

                if(l.settlement is SettlementHuman && l.soc is Society )
                {
                    Society soc = l.soc as Society;
                        bool @unsafe = false;
                        foreach(Property p in l.properties)
                        {
                            if(p is Pr_Opha_Faith && p.charge > 100)
                            {
                                @unsafe = true;
                            }
                        }

                        nSettlements++;
                        if (@unsafe || l.settlement.shadow < 0.5f)
                        {
                            safeSettlements++;
                        }
                        else
                        {
                            unsafeSettlements++;
                        }

                    // Each human settlement scores in at most one category, checked in this order:
                    // dark empire, then Ophanim control, then the state of its ruler. Ophanim
                    // control is scored with the victory_DarkEmpire weight.
                    if(soc.isDarkEmpire)
                    {
                        pointsFrom[0] += map.param.victory_DarkEmpire;
                        nFrom[0]++;
                    }
                    else if (soc.isOphanimControlled)
                    {
                        pointsFrom[1] += map.param.victory_DarkEmpire;
                        nFrom[1]++;
                    }
                    else if (l.person() != null)
                    {
                        Person p = l.person();

                        if(p.isInsane())
                        {

                            // The test is strictly greater than 0.5, so an insane ruler at exactly
                            // 0.5 scores as insane only.
                            if (p.shadow > 0.5f)
                            {
                                nFrom[2]++;
                                pointsFrom[2] += map.param.victory_insaneAndShadow;
                            }
                            else
                            {
                                nFrom[3]++;
                                pointsFrom[3] += map.param.victory_insane;
                            }
                        }
                        else if( p.shadow > 0.5f)
                        {
                            nFrom[4]++;
                            pointsFrom[4] += map.param.victory_shadow;
                        }
                    }
                }

                // Counted apart from the human settlement checks, so these points hold whatever
                // owns the location.
                if(l.settlement is Set_VinervaManifestation)
                { // can't be stamped out 
                    pointsFrom[6] += map.param.victory_Vinerva;
                    nFrom[6]++;
                }

                if(l.settlement is Set_DeepOneAbyssalCity c)
                {
                    // Population is truncated before scoring; a city of 3.7 adds 3 times
                    // victory_deepOnePerPop.
                    pointsFrom[7] += map.param.victory_deepOnePerPop * (int)c.population;
                    nFrom[7] += (int)c.population;
                }
            }

            // Living persons whose unit is a non-commandable UAG score by the same insanity and
            // shadow rules as rulers, in the same buckets.
            foreach(Person p in map.persons)
            {
                if (!p.isDead)
                {
                    if (p.unit is UAG && !(p.unit as UAG).isCommandable())
                    {
                        if (p.isInsane())
                        {

                            if (p.shadow > 0.5f)
                            {
                                nFrom[2]++;
                                pointsFrom[2] += map.param.victory_insaneAndShadow;
                            }
                            else
                            {
                                nFrom[3]++;
                                pointsFrom[3] += map.param.victory_insane;
                            }
                        }
                        else if (p.shadow > 0.5f)
                        {
                            nFrom[4]++;
                            pointsFrom[4] += map.param.victory_shadow;
                        }
                    }
                }
            }

            // Only a net loss against the starting count scores; extra settlements never give
            // negative points.
            nFrom[5] = Math.Max(0, nStartingHumanSettlements - nSettlements);
            pointsFrom[5] = Math.Max(0, nStartingHumanSettlements - nSettlements) * map.param.victory_destroyed;

            // These tutorial cases overwrite the shared parameter on every call, before the
            // progress ratio below uses it.
            if (map.tutorial && map.overmind.god is God_SimpleKing)
            {
                map.param.victory_pointsNeededPerStartingHumanSettlement = 0.6;
            }

            if (map.tutorial && map.overmind.god is God_ScenarioDarkEmpire)
            {
                map.param.victory_pointsNeededPerStartingHumanSettlement = 1.1;
            }

            double total = 0;
            // The total sums all eight buckets, including ones whose report line is shown only for
            // certain gods.
            foreach(double d in pointsFrom)
            {
                total += d;
            }

            // The report shows some lines only for the matching god or when deep one points exist,
            // but each bucket always counts toward the total.
            rs += "\n\nPoints to win: " + nStartingHumanSettlements * map.param.victory_pointsNeededPerStartingHumanSettlement;
            rs += "\n\nFrom Dark Empire: " + pointsFrom[0] + " (" + map.param.victory_DarkEmpire + " x " + nFrom[0] + ")";

            if(map.overmind.god is God_Ophanim)
            {
                rs += "\n\nFrom Ophanim Controlled Society: " + pointsFrom[1] + " (" + map.param.victory_DarkEmpire + " x " + nFrom[1] + ")";
            }
            rs += "\n\nEnshadowed and Insane Rulers and Heroes: " + pointsFrom[2] + " (" + map.param.victory_insaneAndShadow + " x " + nFrom[2] + ")";
            rs += "\n\nInsane Rulers and Heroes: " + pointsFrom[3] + " (" + map.param.victory_insane + " x " + nFrom[3] + ")";
            rs += "\n\nEnshadowed Rulers and Heroes: " + pointsFrom[4] + " (" + map.param.victory_shadow + " x " + nFrom[4] + ")";
            rs += "\n\nDestroyed Settlements: " + pointsFrom[5] + " (" + map.param.victory_destroyed + " x " + nFrom[5] + ")";
            if(map.overmind.god is God_Vinerva)
            {
                rs += "\n\nFrom Vinvera's Manifestations: " + pointsFrom[6] + " (" + map.param.victory_Vinerva + " x " + nFrom[6] + ")";
            }
            if(pointsFrom[7] > 0)
            {
                rs += "\n\nFrom population in Deep One Cities: " + pointsFrom[7] + " (" + map.param.victory_deepOnePerPop + " x " + nFrom[7] + ")";
            }
            rs += "\n\nScore total: " + total;

            // With no persons on any location, the average is set to 0 rather than dividing by
            // zero.
            if (nShadow == 0)
            {
                map.data_avrgEnshadowment = 0;
            }
            else
            {
                map.data_avrgEnshadowment = sumShadow / nShadow;
            }
            // computeWorldPanic reads these fields, so panic lags until this method has run.
            map.data_nSocietyLocations = nSettlements;
            map.data_nSafeSocietyLocations = safeSettlements;

            map.data_victoryProgess = total;
            // Example: 20 starting settlements with 0.6 needed per settlement makes 12 points to
            // win; a total of 9 gives progress 0.75.
            map.data_victoryProgess /= nStartingHumanSettlements * map.param.victory_pointsNeededPerStartingHumanSettlement;

            // Checked in order: enough points wins; failing that, wiping out every human
            // settlement also wins; otherwise passing the god's turn limit outside endless mode
            // loses. victory and defeat each ignore repeat calls.
            if (!this.endOfGameAchieved && map.data_victoryProgess >= 1)
            {
               
                victory();
            }
            else if (nSettlements == 0)
            {   
                victory();
            }
            else if(!map.opt_endless && map.turn > god.getMaxTurns() )
            {
                defeat("The time for your victory has passed. The stars shift out of alignment, and your true apotheosis can no longer occur, dooming you to another eon of death-sleep behind the seals.\n\nMax Turns have been reached before victory");
            }



            return rs;
        }

        #region Calculations



        /// <summary>
        /// Rebuilds the list of living commandable units and recounts how many use an enthrallment.
        /// Commandable UAs always join the list. A UAG uses a slot only when corrupted, a
        /// UAE_Shadow never does, and any other UA always does. Commandable UMs join and use a slot
        /// only when costsEnthrallmentPoint is true.
        /// </summary>
        public void calculateAgentsUsed()
        {
            agents.Clear();
            nEnthralled = 0;
            foreach (Unit u in map.units)
            {
                if (u.isDead)
                {
                    continue;
                }

                if (u is UA ua && u.isCommandable())
                {
                    agents.Add(ua);

                    if(ua is UAG uag) // generals if corrupted take an enthrallment
                    {
                        if (uag.corrupted)
                        {
                            nEnthralled++;
                        }
                    }
                    else if(!(ua is UAE_Shadow)) // agents of shadow do not take an enthrallment
                    {
                        nEnthralled++;
                    }

                }

                if(u is UM um && um.isCommandable())
                {
                    agents.Add(u); // don't CAST to a uam, add the whole thing as a unit, so no additional casting is needed later

                    if(um.costsEnthrallmentPoint())
                    {
                        nEnthralled++;
                    }
                }
            }
        }

        /// <summary>
        /// Equal to 1 plus world panic plus the enthralled ruler's prestige over 100; panic 0.3 and
        /// prestige 50 give 1.8.
        /// </summary>
        public double calculatePowerGainMult() // does not include panic
        {
            double mult = 1;
            mult += map.worldPanic;
            if(enthralled != null && enthralled.prestige > 0)
            {
                mult += enthralled.prestige / 100.0f;
            }
            return mult;
        }

        #endregion

        /// <summary>
        /// Collects messages about dangers to the player: the chosen one's quest, attacks on the
        /// player's units, heroes heading to bind Iastur or reforge seals, the hero most likely to
        /// attack each agent, and wars and likely attacks on watched orc societies. Holders of the
        /// Laughing Tome are also listed. Everything is sorted by descending priority.
        /// </summary>
        public List<MsgEvent> getThreats()
        {
            List<MsgEvent> list = new List<MsgEvent>();

            if (map.awarenessManager.getChosenOne() != null)
            {
                UA cOne = map.awarenessManager.getChosenOne();

                // Priority rises with quest stage: 1 when fulfilling the prophecy, 0.8 on a
                // prophecy step, and 0.25 simply for existing.
                if((cOne.task is Task_PerformChallenge && (cOne.task as Task_PerformChallenge).challenge is Ch_ProphecyStep ) ||
                    (cOne.task is Task_GoToPerformChallenge && (cOne.task as Task_GoToPerformChallenge).challenge is Ch_ProphecyStep))
                {
                    list.Add(new MsgEvent("The Chosen One is progressing their quest", 0.8, false, cOne.location.hex));
                }
                else if ((cOne.task is Task_PerformChallenge && (cOne.task as Task_PerformChallenge).challenge is Ch_FulfillTheProphecy) ||
                    (cOne.task is Task_GoToPerformChallenge && (cOne.task as Task_GoToPerformChallenge).challenge is Ch_FulfillTheProphecy))
                {
                    list.Add(new MsgEvent("The Chosen One is Fulfilling the Prophecy", 1, false, cOne.location.hex));
                }
                else
                {
                    list.Add(new MsgEvent(cOne.getName() + " is The Chosen One", 0.25, false, cOne.location.hex));
                }
            }

            foreach (Unit u in map.units)
            {
                if (u.isDead)
                {
                    continue;
                }

                if (u is UA ua)
                {
                    if (ua.task is Task_AttackUnit tAU)
                    {
                        // Only attacks on the player's commandable units or on UAE units are
                        // reported.
                        if (tAU.target.isCommandable() || tAU.target is UAE)
                        {
                            list.Add(new MsgEvent(u.getName() + " is moving to attack " + tAU.target.getName(), 0.9, false, ua.location.hex));
                        }
                    }

                    if (ua.task is Task_GoToPerformChallenge tC)
                    {
                        if(tC.challenge is Ch_BindIastur)
                        {
                            list.Add(new MsgEvent(u.getName() + " is going to bind Iastur" , 1, false, ua.location.hex));
                        }

                        if (tC.challenge is Ch_ReforgeTheSeals)
                        {
                            list.Add(new MsgEvent(u.getName() + " reforging the seals of the Elder Tomb", 1, false, ua.location.hex));
                        }
                    }

                    
                    // For each of the player's agents, finds the nearby non-player hero with the
                    // highest attack utility toward it.
                    if(ua.isCommandable())
                    {
                        // for each nearby non-player hero calculate the attack util and choose the highest
                        double highestUtil = 0;
                        UA hazard = null;

                        foreach (Unit uu in map.units)
                        {
                            if (uu is UAEN)
                            {
                                continue;
                            }

                            if (uu.isCommandable())
                            {
                                continue;
                            }

                            // Range is a fifth of the agent's profile in map steps, so a profile
                            // of 20 checks heroes within 4 steps. A higher profile is seen from
                            // farther away.
                            if (map.getStepDist(uu.location, ua.location) > ua.profile / 5d) // a fifth of the agent's profile is used as the threat range
                            {
                                continue;
                            }

                            if(uu is UA uag)
                            {
                                if(uu is UAEN_DeepOne)
                                {
                                    continue;
                                }

                                List<ReasonMsg> reasons = new List<ReasonMsg>();
                                uag.getAttackUility(ua, reasons, true);
                                // Positive reasons are summed above the line, negative ones are
                                // added below a base of 1. Reasons of +0.6, +0.4 and -0.5 give 1.0
                                // / 1.5, about 0.67.
                                double pro = 0, neg = 1; // neg starts at 1

                                foreach (ReasonMsg rm in reasons)
                                {
                                    if (rm.value > 0)
                                    {
                                        pro += rm.value;
                                    }
                                    else
                                    {
                                        neg -= rm.value;
                                    }
                                }

                                double util = pro / neg;

                                if(util > highestUtil)
                                {
                                    highestUtil = util;
                                    hazard = uag;
                                }

                            }


                        }

                        if(hazard != null)
                        {
                            // Motivation is capped at 1 and scaled by 0.66, so 0.67 becomes about
                            // 0.44. Such a message never outranks the priority-1 alerts.
                            double prominence = Math.Min(highestUtil, 1) * 0.66;
                            list.Add(new MsgEvent("Hero most inclined to attack " + ua.getName() + " is " + hazard.getName() + ". Motivation is " + ((int)(100*highestUtil)) + "%",prominence,false,hazard.location.hex));
                        }
                    }
                }
            }

            // find all watched orc societies
            List<SocialGroup> ophansWatched = new List<SocialGroup>();
            foreach (SocialGroup soc in map.socialGroups)
            {
                // An orc society is watched when flagged, or when it still holds its capital and
                // that settlement's infiltration is exactly 1.
                if(soc is SG_Orc ophan)
                {
                    if(ophan.watched)
                    {
                        ophansWatched.Add(soc);

                    }
                    else if(ophan.capital != -1 && map.locations[ophan.capital].soc == ophan && map.locations[ophan.capital].settlement != null)
                    {
                        if(map.locations[ophan.capital].settlement.infiltration == 1)
                        {
                            ophansWatched.Add(soc);
                        }
                    }
                }
            }

            // for those societies find the max threat of attacking them
            foreach (SocialGroup soc in ophansWatched)
            {
                double highestUtil = 0;
                Society hazard = null;

                // Reset every call, so it stays 0 unless a hazard is found below.
                soc.data_highestAttackThreat = 0;

                foreach (SocialGroup uu in map.socialGroups)
                {
                    if (uu.getRel(soc).state == DipRel.dipState.war)
                    {
                        // Danger depends on comparative military. Against a society of 100: an
                        // enemy of 130 is high, 70 is lower (70 * 1.3 = 91 < 100), and 100 is
                        // medium.
                        if (uu.currentMilitary > soc.currentMilitary * 1.2)
                        {
                            list.Add(new MsgEvent(uu.getName() + " is at war with " + soc.getName() + " (high danger)", 0.8, false, uu.getCapitalHex()));
                        }
                        else if (uu.currentMilitary * 1.3 < soc.currentMilitary)
                        {
                            list.Add(new MsgEvent(uu.getName() + " is at war with " + soc.getName() + " (lower danger)", 0.6, false, uu.getCapitalHex()));
                        }
                        else
                        {
                            list.Add(new MsgEvent(uu.getName() + " is at war with " + soc.getName() + " (medium danger)", 0.7, false, uu.getCapitalHex()));
                        }

                        // Groups already at war are reported above and left out of the
                        // most-likely-attacker search.
                        continue;
                    }
                    else if (uu is Society uuu)
                    {
                        // skip those that are already at war
                        // ... do declare war actions first ... if they are declaring war, test that action
                        if (uuu.actionUnderway is AN_DeclareWar actionDw && actionDw.target == soc)
                        {
                            // A society already declaring war on this orc society is reported
                            // directly, instead of having its utility scored.
                            list.Add(new MsgEvent(uuu.getName() + " is declaring war on " + soc.getName(), 0.75, false, uuu.getSovreign().getLocation().hex));
                        }
                        else
                        {
                            DipRel diprel = uu.getRel(soc);
                            AN an = null;

                            if (soc is Society)
                            {
                               
                                // A diplomatic relation holds one action per side, so the side
                                // whose index matches this society picks its own action.
                                if (diprel.a == uu.index)
                                {
                                    an = diprel.a_decWar;
                                    

                                }
                                else
                                {
                                    an = diprel.b_decWar;
                                }

                                // Without a sovereign no utility can be computed, so this society
                                // cannot become the hazard.
                                if (uuu.getSovreign() != null)
                                {
                                    List<ReasonMsg> reasons = new List<ReasonMsg>();
                                    an.getUtility(uuu, uuu.getSovreign(), reasons);
                                    double pro = 0, neg = 1; // neg starts at 1

                                    foreach (ReasonMsg rm in reasons)
                                    {
                                        if (rm.value > 0)
                                        {
                                            pro += rm.value;
                                        }
                                        else
                                        {
                                            neg -= rm.value;
                                        }
                                    }

                                    double util = pro / neg;

                                    if(util > highestUtil)
                                    {
                                        highestUtil = util;
                                        hazard = uuu;
                                    }

                                }
                            }
                            // do declare war threat
                            an = null;
                            // The war threat action is scored too, even when the watched group is
                            // not a Society, using the same pro/neg ratio. The higher utility of
                            // the two actions decides the hazard.
                            if (diprel.a == uu.index)
                            {
                                an = diprel.a_decWarThreat;
                            }
                            else
                            {
                                an = diprel.b_decWarThreat;
                            }

                            if (uuu.getSovreign() != null)
                            {
                                List<ReasonMsg> reasons = new List<ReasonMsg>();
                                an.getUtility(uuu, uuu.getSovreign(), reasons);
                                double pro = 0, neg = 1; // neg starts at 1

                                foreach (ReasonMsg rm in reasons)
                                {
                                    if (rm.value > 0)
                                    {
                                        pro += rm.value;
                                    }
                                    else
                                    {
                                        neg -= rm.value;
                                    }
                                }

                                double util = pro / neg;

                                if (util > highestUtil)
                                {
                                    highestUtil = util;
                                    hazard = uuu;
                                }

                            }




                        }


                    }
                }

                if (hazard != null)
                {
                    double prominence = Math.Min(highestUtil, 1) * 0.66;
                    // Stores the uncapped utility on the society, while the message priority uses
                    // the capped, scaled value.
                    soc.data_highestAttackThreat = highestUtil;
                    list.Add(new MsgEvent("Society most likely to attack " + soc.getName() + " is " + hazard.getName() + ". Motivation is " + ((int)(100*highestUtil)) + "%", prominence, false, hazard.getSovreign().getLocation().hex));
                }
            }

            // Only for this god, every unit holding the tome is flagged at priority 1; the third
            // argument passes whether that unit is the player's.
            if(god is God_LaughingKing)
            {
                foreach (Unit u in map.units)
                {
                    if (u is UA ua)
                    {
                        foreach(Item item in ua.person.items)
                        {
                            if(item is I_LaughingTome)
                            {
                                list.Add(new MsgEvent(u.getName() + " is holding the Laughing Tome",1,u.isCommandable(),u.location.hex)); // highest possible non death prominence
                                // Stops after the first tome, so a unit holding several still
                                // produces one message.
                                break;
                            }
                        }
                    }
                }
            }

            // Uses Compare below, giving the highest priority first.
            list.Sort(this);

            return list;
        }

        #region victory and defeat

        /// <summary>
        /// Ends the game once: shows the victory box, sets a static World flag for the current god,
        /// then saves options so the flag persists.
        /// </summary>
        public void victory(string msg = "",int img = -1)
        {
            if (endOfGameAchieved)
                return;

            endOfGameAchieved = true;
            World.log("VICTORY DETECTED");
            map.world.prefabStore.popVictoryBox(msg,img);

            if(map.overmind.god is God_Snake)
            {
                World.victory_snake = true;
            }

            if (map.overmind.god is God_LaughingKing)
            {
                World.victory_iastur = true;
            }

            if (map.overmind.god is God_Vinerva)
            {
                World.victory_vinerva = true;
            }

            if (map.overmind.god is God_Ophanim)
            {
                World.victory_ophanim = true;
            }

            if (map.overmind.god is God_Mammon)
            {
                World.victory_mammon = true;
            }

            PopupIOOptions.saveState();
        }
        /// <summary>
        /// Ends the game once with a defeat box; unlike victory, it sets no persistent flag.
        /// </summary>
        public void defeat(string v = "")
        {
            if (endOfGameAchieved)
                return;

            endOfGameAchieved = true;
            World.log("DEFEAT DETECTED");

            map.world.prefabStore.popDefeatBox(v);
        }

        /// <summary>
        /// Run once when the map is ready. It gives two starting enthrallments and lets the god set
        /// up. It then records the starting human settlement count and population that scoring and
        /// panic depend on, and sums the initial world temperature.
        /// </summary>
        public void startedComplete()
        {
            availableEnthrallments = 2;

            // call god on map start
            god.onStart(map);

            // calculates startingHumanSettlements;
            // initalizes global temp with current values

            nStartingHumanSettlements = 0;
            startingPop = 0;
            foreach (Location l in map.locations)
            {
                // Only locations owned by a Society with a human settlement count, and population
                // is summed only from those whose settlement is a SettlementHuman.
                if (l.soc is Society && l.settlement != null && l.settlement.isHuman)
                {
                    nStartingHumanSettlements++;

                    SettlementHuman settlementHuman = l.settlement as SettlementHuman;
                    if(settlementHuman != null)
                    {
                        startingPop += settlementHuman.population;
                    }
                }
            }

            // map wide averages setup for data collection
            map.data_globalTempInitial = 0;
            // Adds up the temperature of every hex in the grid as the baseline.
            foreach (Hex[] hexes in map.grid)
            {
                foreach (Hex h in hexes)
                {
                    map.data_globalTempInitial += h.getTemperature();
                }
            }

            World.log("Human settlements computed. n: " + nStartingHumanSettlements + " totalPop " + startingPop);
        }

        #endregion

        /// <summary>
        /// Descending order: a higher priority sorts first, and equal priorities compare as equal.
        /// </summary>
        public int Compare(MsgEvent x, MsgEvent y) // for sorting by order
        {
            if (x.priority > y.priority)
            {
                return -1;
            }
            else if (x.priority < y.priority)
            {
                return 1;
            }
            else return 0;


        }
    }

}
