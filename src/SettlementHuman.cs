/*
 * Defines the abstract base for populated human settlements, with per-turn upkeep of food,
 * population, shadow, rulers and action choice. turnTick runs the base tick and then, in order,
 * the food and population statistics, the military reference check, the subclass hook, succession
 * and action selection. Ruler and heir are held as indices into map.persons, with -1 meaning none.
 * Challenges and actions are built once and cached; per-target ones sit in dictionaries keyed by
 * person index, unit randID or outpost, and are reused on later turns. Security, prosperity, food
 * and maximum population are each built as a sum of itemised modifiers, optionally logged as
 * ReasonMsg entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Code
{
    public abstract class SettlementHuman : Settlement
    {
        /// <summary>
        /// Recomputed by statsTurnTick through computeProsperity, so it is never below 0.1;
        /// getMaxDefence multiplies population by it.
        /// </summary>
        public double prosperity = 1.0;
        public int population;
        /// <summary>
        /// Indices into map.persons, -1 for none; read and written through the ruler and heir
        /// properties.
        /// </summary>
        public int rulerIndex = -1;
        public int heirIndex = -1;
        /// <summary>
        /// After statsTurnTick, foodLastTurn holds local generation plus imports, foodLocal holds
        /// local generation only, and foodImported holds the neighbours' surplus.
        /// </summary>
        public int foodLastTurn = 0;
        public int foodLocal = 0;
        public int foodImported = 0;
        /// <summary>
        /// Cleared by militaryTurnTick once the unit is no longer in map.units; while it is set,
        /// populateLocalActions does not offer the raise-army action.
        /// </summary>
        public UM_HumanArmy supportedMilitary = null;

        /// <summary>
        /// Built once in the constructor and handed out by getChallenges.
        /// </summary>
        public Ch_Rest ch_rest;
        public Ch_WarnTheWorld ch_warnTheWorld;
        public Ch_DriveBackShadow ch_driveBackShadow;
        public Ch_WellOfShadows ch_WellOfShadows;
        public Ch_AssassinateBrutal ch_AssassinateBrutal;
        public Ch_AssassinateSilent ch_AssassinateSilent;
        public Ch_AccessVault ch_AccessVault;
        public Ch_AccessVaultLimited ch_AccessVaultLimited;
        public Ch_BribeGuards ch_bribeGuards;
        public Ch_RedeemRuler ch_redeemRuler;
        public Ch_RedeemSovereign ch_redeemSovereign;
        public Ch_SabotageRuler ch_sabotageRuler;

        /// <summary>
        /// Per-hero challenges, keyed by person index, created lazily in getChallenges and reused
        /// on later calls.
        /// </summary>
        public Dictionary<int, Ch_PoisonHero> ch_set_poisonHero = new Dictionary<int, Ch_PoisonHero>();
        public Dictionary<int, Ch_RansackPossessions> ch_set_robHero = new Dictionary<int, Ch_RansackPossessions>();
        public Dictionary<int, Ch_SaveHero> ch_set_saveHero = new Dictionary<int, Ch_SaveHero>();

        public Act_Muster act_muster;
        public Act_RaiseArmy act_raiseArmy;
        public Act_TreatDisease act_innoculate;
        public Act_WardAgainstShadow act_ward;
        public Act_AgitateAgainstSovereign act_agitate;
        public Act_TaxCitizens act_taxCitizens;
        public Act_FundChosenOne act_FundChosenOne;
        public Act_SabotageVisitor act_sabotageVisitor;
        public Act_SabotageOtherRuler act_sabotageOtherRuler;
        public Act_FundArmy act_fundArmy;
        /// <summary>
        /// Scanned by getLocalActions to find a defending hero and by populateLocalActions to offer
        /// funding of heroes homed here.
        /// </summary>
        public List<Act_FundHero> fundingActions = new List<Act_FundHero>();
        /// <summary>
        /// Attack actions are cached by target (person index, unit randID or outpost) and are never
        /// removed here, so each target reuses the instance it first got.
        /// </summary>
        public Dictionary<int, Act_AttackAgent> attackActions = new Dictionary<int, Act_AttackAgent>();
        public Dictionary<int, Act_AttackArmy> attackArmyActions = new Dictionary<int, Act_AttackArmy>();
        public Dictionary<Pr_HumanOutpost, Act_FundOutpost> fundOutpostActions = new Dictionary<Pr_HumanOutpost, Act_FundOutpost>();

        /// <summary>
        /// Fractional population growth carried between turns; statsTurnTick moves its whole part
        /// into population.
        /// </summary>
        public double growingPop = 0.0;

        /// <summary>
        /// While true, every statsTurnTick clears this settlement's shadow and the ruler's
        /// awareness and shadow, and lowers unrest by 25.
        /// </summary>
        public bool ophanimTakeOver = false;

        public SettlementHuman(Location loc) : base(loc)
        {
            ch_rest = new Ch_Rest(location);
            ch_warnTheWorld = new Ch_WarnTheWorld(location);
            ch_driveBackShadow = new Ch_DriveBackShadow(location, this);
            ch_WellOfShadows = new Ch_WellOfShadows(location, this);
            ch_AssassinateBrutal = new Ch_AssassinateBrutal(location);
            ch_AssassinateSilent = new Ch_AssassinateSilent(location);
            ch_AccessVault = new Ch_AccessVault(location);
            ch_AccessVaultLimited = new Ch_AccessVaultLimited(location);
            ch_bribeGuards = new Ch_BribeGuards(location);
            ch_redeemRuler = new Ch_RedeemRuler(location);
            ch_redeemSovereign = new Ch_RedeemSovereign(location);
            ch_sabotageRuler = new Ch_SabotageRuler(location);

            act_muster = new Act_Muster(location);
            act_raiseArmy = new Act_RaiseArmy(location);
            act_innoculate = new Act_TreatDisease(location);
            act_ward = new Act_WardAgainstShadow(location);
            act_agitate = new Act_AgitateAgainstSovereign(location);
            act_taxCitizens = new Act_TaxCitizens(location);
            act_FundChosenOne = new Act_FundChosenOne(location);
            act_sabotageVisitor = new Act_SabotageVisitor(location);
            act_sabotageOtherRuler = new Act_SabotageOtherRuler(location);
            act_fundArmy = new Act_FundArmy(location);

            shadowPolicy = shadowResponse.FULL_FLOW;
        }

        /// <summary>
        /// Order matters: statistics use the current ruler before succession runs, and
        /// computeRulers runs before action selection, so a dead or departed ruler is replaced (or
        /// cleared) before an action is picked for them.
        /// </summary>
        public override void turnTick()
        {
            base.turnTick();
            statsTurnTick();
            militaryTurnTick();
            humanTurnTick();
            computeRulers();
            actionSelectionTurnTick();
        }
        public abstract void humanTurnTick();

        public void militaryTurnTick()
        {
            if (supportedMilitary != null)
            {
                // Only a reference is kept, so it is dropped as soon as the unit leaves the map's
                // unit list.
                if (!map.units.Contains(supportedMilitary))
                {
                    supportedMilitary = null;
                }
            }
        }

        public void actionSelectionTurnTick()
        {
            if (map.tutorial)
                return;

            // An action already in progress is never replaced by a better one.
            if (actionUnderway != null)
                return;

            if (ruler == null)
            {
                actionUnderway = null;
                return;
            }

            // Starting at 0 means only actions with strictly positive utility are chosen, and the
            // first of equal utilities wins; for example, utilities 4, 4 and -2 pick the first
            // action, and all-negative utilities pick none.
            double bestUtility = 0.0;
            Action bestAct = null;
            foreach (Action a in getLocalActions())
            {
                if (!a.valid(ruler, this))
                    continue;
                double util = a.getUtility(this, ruler, null);

                if (util > bestUtility)
                {
                    bestAct = a;
                    bestUtility = util;
                }
            }

            if (bestAct != null)
            {
                actionUnderway = bestAct;
                actionProgress = 0;
            }
        }
        /// <summary>
        /// Adds dynamic actions on top of the base list, and only while there is a ruler: attacks
        /// on prominent agents when a defending hero is found, attacks on menacing wandering
        /// armies, and funding for the society's outposts.
        /// </summary>
        public override List<Action> getLocalActions()
        {
            List<Action> outList = base.getLocalActions();
            if (ruler != null)
            {
                UA defendingHero = null;
                foreach (Act_FundHero f in fundingActions)
                {
                    if (f.hero().isDead)
                    {
                        continue;
                    }
                    if (f.hero().unit == null)
                    {
                        continue;
                    }

                    // The defender is the first funded hero that is alive, has a unit, is not
                    // player-commandable and whose unit is a UA.
                    if (f.hero().unit.isCommandable())
                        continue;

                    // This break ends the whole search, so a funded hero who is already attacking
                    // or disrupted leaves no defender, and no agent-attack actions are offered
                    // this turn.
                    if (f.hero().unit.task is Task_AttackUnit || f.hero().unit.task is Task_AttackUnitWithEscort || f.hero().unit.task is Task_Disrupted)
                        break;

                    UA uaCandidate = f.hero().unit as UA;
                    if (uaCandidate != null)
                    {
                        defendingHero = uaCandidate;
                        break;
                    }
                }

                if (defendingHero != null)
                {
                    foreach (Unit u in map.units)
                    {
                        UA ua = u as UA;
                        if (ua == null)
                            continue;
                        // Targets are agents with profile of at least 50 and menace above 25,
                        // other than the defender; for example, profile 60 with menace 30
                        // qualifies, but menace exactly 25 does not.
                        if (ua.profile < 50.0)
                            continue;
                        if (ua.menace <= 25.0)
                            continue;
                        if (ua == defendingHero)
                            continue;

                        if (!attackActions.ContainsKey(ua.person.index))
                        {
                            // The cached action keeps the defender it was built with; a later call
                            // with a different defender reuses this same instance.
                            attackActions[ua.person.index] = new Act_AttackAgent(location, ruler.society, ua, defendingHero);
                        }
                        outList.Add(attackActions[ua.person.index]);
                    }
                }

                foreach (Unit u in map.units)
                {
                    UM um = u as UM;
                    if (um == null)
                        continue;
                    // Only wandering armies with positive menace are offered as targets, keyed by
                    // randID.
                    if (!um.isWanderingArmy())
                        continue;
                    if (um.menace <= 0.0)
                        continue;

                    if (!attackArmyActions.ContainsKey(um.randID))
                        attackArmyActions[um.randID] = new Act_AttackArmy(location, ruler.society, um);
                    outList.Add(attackArmyActions[um.randID]);
                }

                Society soc = location.soc as Society;
                if (soc != null)
                {
                    // Every outpost of the owning society gets a funding action, whether or not it
                    // is near.
                    foreach (Pr_HumanOutpost outp in soc.outposts)
                    {
                        if (!fundOutpostActions.ContainsKey(outp))
                        {
                            fundOutpostActions.Add(outp, new Act_FundOutpost(location, outp));
                        }
                        outList.Add(fundOutpostActions[outp]);
                    }
                }
            }

            return outList;
        }

        /// <summary>
        /// The getter looks the person up in map.persons and the setter stores only the index;
        /// neither touches the person's rulerOf, which computeRulers sets itself.
        /// </summary>
        public Person ruler
        {
            get { if (rulerIndex == -1) return null; else return map.persons[rulerIndex]; }
            set
            {
                if (value == null)
                {
                    rulerIndex = -1;
                }
                else
                {
                    rulerIndex = value.index;
                }
            }
        }
        public Person heir
        {
            get { if (heirIndex == -1) return null; else return map.persons[heirIndex]; }
            set
            {
                if (value == null)
                {
                    heirIndex = -1;
                }
                else
                {
                    heirIndex = value.index;
                }
            }
        }

        /// <summary>
        /// Sums additive modifiers from a base of 1, optionally logging each one. For example, a
        /// capital city with no other modifiers scores 1 + 4 + 3 = 8, and unrest of 100 there drops
        /// it to 4.
        /// </summary>
        public override int getInnerSecurity(List<ReasonMsg> reasons)
        {
            int score = 1;
            if (reasons != null)
                reasons.Add(new ReasonMsg("Base", 1));
            if (this is Set_City)
            {
                score = score + 4;
                if (reasons != null)
                    reasons.Add(new ReasonMsg("City", 4));
            }
            foreach (Subsettlement sub in subs)
            {
                int subSecurity = sub.getSecurityBoost();

                if (subSecurity != 0)
                {
                    score = score + subSecurity;
                    if (reasons != null)
                        reasons.Add(new ReasonMsg(sub.getName(), subSecurity));
                }
            }

            Society soc = location.soc as Society;

            if (soc != null)
            {
                if (soc.capital == location.index)
                {
                    score += 3;
                    if (reasons != null)
                        reasons.Add(new ReasonMsg("Capital", 3));
                }
                if (soc.isAlliance)
                {
                    score += map.param.society_allianceSecurityBoost;
                    if (reasons != null)
                        reasons.Add(new ReasonMsg("Alliance Vigilance", map.param.society_allianceSecurityBoost));
                }
            }

            // The unrest penalties apply at 100 or more, on this location and on each neighbour
            // separately.
            if (this.location.getStandardPropertyLevel(Property.standardProperties.UNREST) >= 100.0)
            {
                score = score - 4;
                if (reasons != null)
                    reasons.Add(new ReasonMsg("Unrest", -4));
            }

            // Each neighbour can cost up to 2 points: one for its unrest and one for a settlement
            // with infiltration of 1.0 or more.
            foreach (Location neighb in location.getNeighbours())
            {
                if (neighb.getStandardPropertyLevel(Property.standardProperties.UNREST) >= 100.0)
                {
                    score -= 1;
                    if (reasons != null)
                        reasons.Add(new ReasonMsg("Unrest in " + neighb.getName(true), -1));
                }

                Settlement neighbSet = neighb.settlement;
                if (neighbSet != null)
                {
                    if (neighbSet.infiltration >= 1.0)
                    {
                        score -= 1;
                        if (reasons != null)
                            reasons.Add(new ReasonMsg("Infiltration in " + neighb.getName(true), -1));
                    }
                }

            }

            if (ruler != null)
            {
                // Shadow is scaled by 5 and truncated: shadow 0.5 gives (int)2.5 = 2, while shadow
                // below 0.2 gives 0 and no penalty.
                int rulerAdjustment = (int)(5.0 * ruler.shadow);
                if (rulerAdjustment != 0)
                {
                    score -= rulerAdjustment;
                    if (reasons != null)
                        reasons.Add(new ReasonMsg("Ruler is Enshadowed", -rulerAdjustment));
                }

                foreach (Trait trait in ruler.traits)
                {
                    if (trait.getSecurityChangeFromRuler(this, ruler) != 0)
                    {
                        score += trait.getSecurityChangeFromRuler(this, ruler);
                        if (reasons != null)
                            reasons.Add(new ReasonMsg(trait.getName(), trait.getSecurityChangeFromRuler(this, ruler)));
                    }
                }
            }
            foreach (Property p in location.properties)
            {
                int sec = p.getSecurityChange(this);
                if (sec != 0)
                {
                    score += sec;
                    if (reasons != null)
                        reasons.Add(new ReasonMsg(p.getName(), sec));
                }
            }

            // Traits and items of every person-bearing unit present here also adjust security;
            // null item slots are skipped.
            foreach (Unit u in location.units)
            {
                if(u.person != null)
                {
                    foreach (Trait t in u.person.traits)
                    {
                        int modifier = t.getSecurityChange(u, this);
                        if (modifier != 0)
                        {
                            score += modifier;
                            if (reasons != null)
                                reasons.Add(new ReasonMsg(t.getName(), modifier));
                        }
                    }
                    foreach (Item i in u.person.items)
                    {
                        if (i == null)
                            continue;
                        int modifier = i.getSecurityChange(u, this);
                        if (modifier != 0)
                        {
                            score += modifier;
                            if (reasons != null)
                                reasons.Add(new ReasonMsg(i.getName(), modifier));
                        }
                    }
                }
                


            }


            return score;
        }

        /// <summary>
        /// Outside the tutorial this returns state-dependent, per-hero and fixed challenges; the
        /// tutorial gets only rest, the well of shadows and vault access.
        /// </summary>
        public override List<Challenge> getChallenges()
        {
            List<Challenge> output = new List<Challenge>();

            if (!map.tutorial)
            {
                // Rest is offered only while unrest is below 100 and famine below 50.
                if (this.location.getStandardPropertyLevel(Property.standardProperties.UNREST) < 100.0 && this.location.getStandardPropertyLevel(Property.standardProperties.FAMINE) < 50.0)
                    output.Add(ch_rest);
                if (ruler != null)
                {
                    if (ruler.awareness < 1.0)
                        output.Add(ch_warnTheWorld);
                }
                if (shadow > 0.0)
                    output.Add(ch_driveBackShadow);

                // Poison and ransack challenges exist for every non-commandable agent homed here;
                // the save challenge only for UAG agents.
                foreach (Unit u in map.units)
                {
                    UA ua = u as UA;
                    if (ua == null)
                        continue;
                    if (u.homeLocation != locationIndex)
                        continue;
                    if (u.isCommandable())
                        continue;

                    if (!ch_set_poisonHero.ContainsKey(u.person.index))
                    {
                        ch_set_poisonHero[u.person.index] = new Ch_PoisonHero(location, ua);
                    }
                    output.Add(ch_set_poisonHero[u.person.index]);

                    if (!ch_set_robHero.ContainsKey(u.person.index))
                    {
                        ch_set_robHero[u.person.index] = new Ch_RansackPossessions(location, ua);
                    }
                    output.Add(ch_set_robHero[u.person.index]);


                    if (ua is UAG)
                    {
                        if (!ch_set_saveHero.ContainsKey(u.person.index))
                        {
                            ch_set_saveHero[u.person.index] = new Ch_SaveHero(location, ua);
                        }
                        output.Add(ch_set_saveHero[u.person.index]);
                    }
                }


                output.Add(ch_WellOfShadows);
                output.Add(ch_bribeGuards);
                output.Add(ch_AssassinateSilent);
                output.Add(ch_AssassinateBrutal);
                output.Add(ch_AccessVault);
                output.Add(ch_AccessVaultLimited);
                output.Add(ch_sabotageRuler);
                // Redeeming the ruler needs an alliance society, and redeeming the sovereign needs
                // this location to be the society's capital.
                Society soc = this.location.soc as Society;
                if (soc != null)
                {
                    if (soc.isAlliance)
                    {
                        output.Add(ch_redeemRuler);
                    }
                }

                Society soc2 = this.location.soc as Society;
                if (soc2 != null)
                {
                    if (soc2.getCapital() == this.location)
                    {
                        output.Add(ch_redeemSovereign);
                    }
                }
            }
            else
            {
                if(this.location.getStandardPropertyLevel(Property.standardProperties.UNREST) < 100.0 && this.location.getStandardPropertyLevel(Property.standardProperties.FAMINE) < 50.0)
                    output.Add(ch_rest);
                output.Add(ch_WellOfShadows);
                output.Add(ch_AccessVault);
            }



            return output;
        }

        /// <summary>
        /// Adds the fixed actions after the base ones, then conditional ones: funding for live
        /// heroes whose unit is homed here, agitation only in non-capital cities of a Society,
        /// raising an army only at a capital or major location with no supported military, and
        /// every action from the ruler's traits.
        /// </summary>
        public override void populateLocalActions()
        {
            base.populateLocalActions();

            actions.Add(act_muster);
            actions.Add(act_innoculate);
            actions.Add(act_ward);
            actions.Add(act_taxCitizens);
            actions.Add(act_FundChosenOne);
            actions.Add(act_sabotageVisitor);
            actions.Add(act_sabotageOtherRuler);


            foreach (Act_FundHero a in fundingActions)
            {
                if (a.hero().isDead)
                {
                    continue;
                }
                if (a.hero().unit == null)
                {
                    continue;
                }
                if (!(a.hero().unit.homeLocation == location.index))
                {
                    continue;
                }

                actions.Add(a);
            }
            if (this is Set_City && location.soc is Society && location.index != ((Society)location.soc).capital)
            {
                actions.Add(act_agitate);
            }

            if (supportedMilitary == null && location.soc is Society)
            {
                Society soc = location.soc as Society;
                if (location.index == soc.capital || location.isMajor)
                {
                    actions.Add(act_raiseArmy);
                }
            }

            if (ruler != null)
            {
                foreach (Trait t in ruler.traits)
                {
                    actions.AddRange(t.getActions());
                }
            }
        }


        /// <summary>
        /// Only cities and tutorial cities import. Each same-society minor neighbour contributes
        /// its surplus foodLastTurn minus population, when that is positive; a minor with 12 food
        /// and 9 people adds 3, and one with a deficit adds nothing. The neighbour's foodLastTurn
        /// is read as it stands when this runs.
        /// </summary>
        public void recomputeFoodImported(List<ReasonMsg> msgs = null)
        {
            foodImported = 0;
            if (this is Set_City || this is Set_TutorialCity)
            {
                //find neighbouring cities or minors of the same society
                foreach (Location n in location.getNeighbours())
                {
                    if (n == location)
                    {
                        // A location listing itself among its neighbours is treated as a fatal map
                        // error.
                        throw new Exception("Is own neighbour");
                    }
                    if (n.soc == location.soc && n.settlement is Set_MinorHuman)
                    {
                        Set_MinorHuman m = n.settlement as Set_MinorHuman;
                        int flow = m.foodLastTurn - m.population;
                        if (flow > 0)
                        {
                            foodImported += flow;

                            if (msgs != null)
                                msgs.Add(new ReasonMsg("Import from " + m.getName(), flow));
                        }
                    }
                    if (n.soc == location.soc && n.settlement is Set_TutorialMinorHuman)
                    {
                        Set_TutorialMinorHuman m = n.settlement as Set_TutorialMinorHuman;
                        int flow = m.foodLastTurn - m.population;
                        if (flow > 0)
                        {
                            foodImported += flow;

                            if (msgs != null)
                                msgs.Add(new ReasonMsg("Import from " + m.getName(), flow));
                        }
                    }
                }
            }
        }
        public void statsTurnTick()
        {
            // Food is local generation first, then imports are recomputed and added on.
            foodLastTurn = getFoodGenerated();
            foodLocal = foodLastTurn;
            recomputeFoodImported();
            foodLastTurn += foodImported;

            // Growth needs room under the maximum population, spare food, and no disease property.
            // The per-turn rate accumulates in growingPop and only its whole part is added; at 0.3
            // a turn, four turns give 1.2, so population gains 1 and 0.2 carries over.
            if (population < getMaxPopulation() && population < foodLastTurn)
            {
                //proceed slowly, so that map gen doesn't result in most of the map being conquered by humans at start, due to their higher growth throughout map gen
                bool diseased = false;
                foreach (Property p in this.location.properties)
                {
                    if (p.isDisease)
                    {
                        diseased = true;
                        break;
                    }
                }
                if (diseased == false)
                {
                    if (map.burnInComplete)
                    {
                        growingPop = growingPop + map.param.society_humanPopGrowthPerTurnNormal;
                    }
                    else
                    {
                        growingPop = growingPop + map.param.society_humanPopGrowthPerTurnMapGen;
                    }
                    int diff = (int)growingPop;
                    growingPop = growingPop - diff;

                    population = population + diff;
                }

            }
            else if (population > getMaxPopulation())
            {
                population -= 5;
                Property.addToProperty("Unable to support population", Property.standardProperties.DEATH, 5, location);
                if (population <= 0)
                {
                    population = 0;
                    this.fallIntoRuin("Climate unable to support population");
                }
            }

            if (population > foodLastTurn)
            {
                // The shortage is clamped to 5..10: 30 people on 22 food adds 8 famine, and 23
                // people on 22 food adds 5.
                int fAmount = population - foodLastTurn;
                if (fAmount < 5)
                    fAmount = 5;
                if (fAmount > 10)
                    fAmount = 10;
                Property.addToProperty("Lack of Food", Property.standardProperties.FAMINE, fAmount, location);
            }
            else
            {
                // Surplus reduces famine by five times the surplus, and always by at least 10: 20
                // people on 30 food gives -50, and 29 people on 30 food or an exact match gives
                // -10.
                int decay = ((population - foodLastTurn) * 5);
                if (decay > -10)
                {
                    decay = -10;
                }
                Property.addToProperty("Population Fed", Property.standardProperties.FAMINE, decay, location); //Bonus based on available food
            }
            bool allianceWithShadow = false;
            Society soc = this.location.soc as Society;
            // Shadow alliance needs an alliance society and opt_allianceState of 1; it clears
            // subsettlement infiltration and stops shadow passing to the ruler.
            allianceWithShadow = (soc != null && soc.isAlliance && map.opt_allianceState == 1);

            bool unrestInNeighbours = false;
            foreach (Location n in this.location.getNeighbours())
            {
                // Any neighbour above 50 unrest adds a single point of unrest per turn, however
                // many neighbours qualify.
                if (n.getStandardPropertyLevel(Property.standardProperties.UNREST) > 50.0)
                {
                    unrestInNeighbours = true;
                }
            }
            if (unrestInNeighbours == true)
            {
                Property.addToProperty("Unrest in neighbours", Property.standardProperties.UNREST, 1.0, location);
            }


            //resolve shadows
            if (allianceWithShadow)
            {
                foreach (Subsettlement sub in subs)
                {
                    sub.infiltrated = false;
                }
            }
            if (this.shadow>0.0 && ruler!=null)
            {
                // The ruler gains set_shadowToRuler, capped at 1.0, when the settlement's shadow
                // exceeds the ruler's by more than that step, or is exactly 1.0; with a step of
                // 0.1, settlement 0.5 and ruler 0.3 raise the ruler to 0.4.
                if (this.shadow > ruler.shadow + map.param.set_shadowToRuler || shadow == 1.0)
                {
                    if (!allianceWithShadow)
                    {
                        ruler.shadow += map.param.set_shadowToRuler;
                        if (ruler.shadow > 1.0)
                            ruler.shadow = 1.0;
                    }
                }
            }

            if (map.tutorial && this.shadow > 0.0 && ruler != null)
            {
                // In the tutorial the ruler's shadow is raised straight to the settlement's level,
                // outside the alliance check.
                if (this.shadow > ruler.shadow)
                    ruler.shadow = this.shadow;
            }


            //resolve dark empire shadows
            Society soc2 = location.soc as Society;
            if (soc2 != null && soc2.isDarkEmpire && ruler != null)
            {
                // Rulers in a dark empire gain passive shadow every turn, capped at 1.0.
                ruler.shadow += map.param.society_darkEmpirePassiveShadow;
                if (ruler.shadow > 1.0)
                    ruler.shadow = 1.0;
            }
            if (ophanimTakeOver)
            {
                this.shadow = 0.0;
                if (ruler != null)
                {
                    ruler.awareness = 0.0;
                    ruler.shadow = 0.0;
                }
                Property.addToProperty("Ophanim's Perfection", Property.standardProperties.UNREST, -25.0, location);
            }

            prosperity = this.computeProsperity(null);
            if (ruler != null)
            {
                // Only gold above 100 decays, by multiplying by set_goldDecay and truncating.
                if (ruler.gold > 100)
                {
                    ruler.gold = (int)(ruler.gold * map.param.set_goldDecay);
                }
            }

        }


        public override double getMaxDefence()
        {
            // For example, 20 people at prosperity 1.5 give 30, plus every subsettlement's defence
            // bonus.
            double defence = population*prosperity;
            foreach (Subsettlement s in subs)
            {
                defence += s.getDefenceBonus();
            }
            return defence;
        }

        /// <summary>
        /// Returns 1 plus the summed influences, floored at 0.1. Ordinary societies take -0.1,
        /// while dark empires, Ophanim-controlled societies, alliances and the tutorial are exempt;
        /// property and subsettlement influences follow, then trade weight times 0.15. A non-exempt
        /// settlement with trade weight 2 and nothing else gets 1 - 0.1 + 0.3 = 1.2.
        /// </summary>
        public double computeProsperity(List<ReasonMsg> prosperityReasons)
        {
            double prosperityBonus = 0.0;
            bool exempt;
            if (!map.tutorial)
            {
                Society socP = location.soc as Society;
                exempt = socP != null && (socP.isDarkEmpire || socP.isOphanimControlled || socP.isAlliance);
            }
            else
            {
                exempt = true;
            }
            if (!exempt)
            {
                double val = -0.1;
                prosperityBonus += val;
                if (prosperityReasons != null)
                    prosperityReasons.Add(new ReasonMsg("Normal Humans", val));
            }

            foreach (Property p in location.properties)
            {
                double change = p.getProsperityInfluence();
                if (change != 0.0)
                {
                    prosperityBonus += change;
                    if (prosperityReasons != null)
                        prosperityReasons.Add(new ReasonMsg(p.getName(), change));
                }
            }

            foreach (Subsettlement sub in subs)
            {
                double change = sub.getProsperityInfluence();
                if (change != 0.0)
                {
                    prosperityBonus += change;
                    if (prosperityReasons != null)
                        prosperityReasons.Add(new ReasonMsg(sub.getName(), change));
                }
            }

            double tradeBonus = map.tradeManager.getTradeWeight(this.location);
            tradeBonus *= 0.15;
            prosperityBonus += tradeBonus;
            if (prosperityReasons != null)
                prosperityReasons.Add(new ReasonMsg("Trade Routes", tradeBonus));

            return Math.Max(0.1, 1.0 + prosperityBonus);
        }

        /// <summary>
        /// Clears an invalid ruler and heir, promotes the heir when the seat is empty, then picks
        /// or creates a new heir. The heir is dropped when they left the society, are dead, have a
        /// unit, or already rule a location this one does not outrank.
        /// </summary>
        public void computeRulers()
        {
            if (ruler != null)
            {
                if (ruler.society != location.soc || ruler.isDead)
                {
                    // rulerOf is reset here because the ruler setter updates only this
                    // settlement's index.
                    ruler.rulerOf = -1;
                    ruler = null;
                }
            }
            if (heir != null)
            {
                if (heir.society != location.soc)
                {
                    heir = null;
                }
            }
            if (heir != null)
            {
                if (heir.isDead)
                {
                    heir = null;
                }
            }
            if (heir != null)
            {
                if (heir.rulerOf != -1 && !isMoreImportant(location, map.locations[heir.rulerOf]))
                {
                    heir = null;
                }
            }

            if (heir != null)
            {
                if (heir.unit != null)
                {
                    heir = null;
                }
            }

            if (ruler == null)
            {
                bool underAttack = false;
                foreach (Unit u in location.units)
                {
                    // Succession waits while any unit here is raiding or razing.
                    if (u.task is Task_RaidLocation || u.task is Task_RazeLocation)
                    {
                        underAttack = true;
                        break;
                    }
                }
                if (!underAttack)
                {
                    if (heir != null && (heir.rulerOf == -1 || isMoreImportant(location, map.locations[heir.rulerOf])))
                    {
                        // A heir moving from a lesser seat vacates it, so no person rules two
                        // settlements.
                        if (heir.rulerOf != -1)
                        {
                            Location previousLoc = map.locations[heir.rulerOf];
                            SettlementHuman previousSet = previousLoc.settlement as SettlementHuman;
                            if (previousSet != null)
                            {
                                previousSet.ruler = null;
                            }
                        }
                        ruler = heir;
                        ruler.rulerOf = location.index;
                    }
                    // The heir is cleared whether or not they were promoted, so a fresh heir is
                    // chosen below.
                    heir = null;
                }
            }

            if (heir == null)
            {
                Society soc = location.soc as Society;
                if (soc != null)
                {
                    int candidates = 0;
                    for (int i = 0; i < soc.people.Count; i++)
                    {
                        if (map.persons[soc.people[i]].isDead)
                            continue;

                        if (map.persons[soc.people[i]].unit != null)
                            continue;

                        if (map.persons[soc.people[i]].society != location.soc)
                            continue;

                        // Picks uniformly among eligible people in one pass: the k-th candidate
                        // replaces the current choice with chance 1/k, so with three candidates
                        // each ends up chosen with chance 1/3.
                        if (map.persons[soc.people[i]].rulerOf == -1 || isMoreImportant(location, map.locations[map.persons[soc.people[i]].rulerOf]))
                        {
                            candidates++;

                            if (Eleven.random.Next(candidates) == 0)
                            {
                                heir = map.persons[soc.people[i]];
                            }
                        }
                    }

                    if (heir == null)
                    {
                        House donorHouse = null;
                        // Next(3) != 0 gives the new person the ruler's house two times in three;
                        // otherwise no donor house is passed.
                        if (ruler != null && Eleven.random.Next(3) != 0)
                        {
                            donorHouse = ruler.house;
                        }
                        heir = new Person(soc, donorHouse);
                        if (ruler != null && ruler.age > 36)
                        {
                            // The heir is born at least 18 years after the ruler: a 50-year-old
                            // ruler gives startOptions 14, so the heir's age is 18..31. Rulers
                            // aged 36 or younger leave the Person constructor's age unchanged.
                            int endOptions = ruler.age - 18;
                            int startOptions = endOptions - 18;
                            if (startOptions > 0)
                            {
                                heir.age = 18 + Eleven.random.Next(startOptions);
                            }
                        }
                        // The new person is added to the society's people list and embedded before
                        // use; during map generation they also get starting gold.
                        heir.society.people.Add(heir.index);
                        heir.embedIntoSociety();

                        if (!map.burnInComplete)
                        {
                            heir.gold = map.param.society_mapGenStartingGold;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A location never outranks itself; a capital outranks everything, nothing outranks a
        /// capital, and a city outranks a non-city. For example, of two non-capital cities neither
        /// outranks the other, so the ruler of one is not made heir of the other.
        /// </summary>
        private bool isMoreImportant(Location a, Location b)
        {
            if (a == b)
                return false;
            Society soc = a.soc as Society;
            if (soc != null)
            {
                if (soc.capital == a.index)
                    return true;
            }

            Society soc2 = b.soc as Society;
            if (soc2 != null)
            {
                if (soc2.capital == b.index)
                    return false;
            }

            if (a.settlement is Set_City && !(b.settlement is Set_City))
                return true;

            return false;
        }

        /// <summary>
        /// Starts from city_popMin plus ceil(0.1 + (habitability - minimum) * multiplier), then
        /// applies each property's multiplier (truncated) and flat bonus in list order, then
        /// subsettlement multipliers, flooring at 0. With popMin 2, multiplier 10 and habitability
        /// 0.5 above the minimum, the base is 2 + ceil(5.1) = 8.
        /// </summary>
        public virtual int getFoodGenerated(List<ReasonMsg> msgs = null)
        {
            double mult = location.map.param.city_foodPerHabilitability;
            int food = 0;

            food += location.map.param.city_popMin;
            if (msgs != null)
                msgs.Add(new ReasonMsg("Base", location.map.param.city_popMin));
            int habMsg = (int)Math.Ceiling(0.1 + (location.hex.getHabilitability() - location.map.param.mapGen_minHabitabilityForHumans) * mult);
            if (msgs != null)
                msgs.Add(new ReasonMsg("From Habitability", habMsg));
            food += habMsg;

            foreach (Property p in this.location.properties)
            {
                int prev = food;
                // Because multipliers and flat amounts interleave per property, property order
                // changes the result.
                food = (int)(food * p.foodGenMult());
                int diff = food - prev;
                if (msgs != null)
                {
                    if (diff != 0)
                        msgs.Add(new ReasonMsg(p.getName(), diff));
                }

                food += p.getFoodGeneratedFlat();
                if (msgs != null)
                {
                    if (p.getFoodGeneratedFlat() != 0)
                        msgs.Add(new ReasonMsg(p.getName(), p.getFoodGeneratedFlat()));
                }
            }

            foreach (Subsettlement sub in subs)
            {
                int prev = food;
                food = (int)(food * sub.getFoodGenMult());
                int diff = food - prev;
                if (msgs != null)
                {
                    if (diff != 0)
                        msgs.Add(new ReasonMsg(sub.getName(), diff));
                }
            }




            if (food < 0)
            {
                food = 0;
            }
            return food;
        }

        /// <summary>
        /// Uses the same habitability formula as food with a minor or city multiplier; Set_City and
        /// Set_TutorialCity use the city one, while the minor types are capped at city_popMaxMinor,
        /// and the result is floored at 0.
        /// </summary>
        public virtual int getMaxPopulation()
        {
            double mult = map.param.city_popMaxPerHabilitabilityMinor;
            if(this is Set_City)
                mult = map.param.city_popMaxPerHabilitability;
            if (this is Set_TutorialCity)
                mult = map.param.city_popMaxPerHabilitability;

            int mPop = (int)Math.Ceiling(0.1 + (location.hex.getHabilitability() - location.map.param.mapGen_minHabitabilityForHumans) * mult);
            mPop += location.map.param.city_popMin;




            if (this is Set_MinorHuman && mPop > location.map.param.city_popMaxMinor)
                mPop = location.map.param.city_popMaxMinor;
            if (this is Set_TutorialMinorHuman && mPop > location.map.param.city_popMaxMinor)
                mPop = location.map.param.city_popMaxMinor;

            if (mPop < 0)
                mPop = 0;
            return mPop;
        }

        public override void fallIntoRuin(string v, object killer = null)
        {
            // The death recorded equals the current population.
            Property.addToPropertySingleShot("Complete Destruction", Property.standardProperties.DEATH, (double)population, location);

            // The killer passed to the ruler's death is resolved to a person when possible: a
            // Person as is, the person of a UA or UM, otherwise the raw object.
            object kObf = null;
            Person kp = killer as Person;
            if (kp != null)
            {
                kObf = kp;
            }
            UA kua = killer as UA;
            if (kua != null)
            {
                kObf = kua.person;
            }
            UM kum = killer as UM;
            if (kum != null)
            {
                kObf = kum.person;
            }
            if (kObf == null)
            {
                kObf = killer;
            }

            if (ruler != null)
            {
                ruler.die("Killed when " + getName() + " fell (" + v + ")", true, kObf, true);
            }

            // Non-commandable UAG agents homed here react to the raw killer, not the resolved
            // person, and only when a killer is given.
            if (killer != null)
            {
                foreach (Unit u in map.units)
                {
                    UAG uag = u as UAG;
                    if (uag == null)
                        continue;
                    if (u.isCommandable())
                        continue;
                    if (u.homeLocation != locationIndex)
                        continue;

                    u.person.handleTownVengeance(killer);
                }
            }
            base.fallIntoRuin(v, killer);
        }
    }
}
