/*
 * Groups Mammon's powers: stepwise influence growth, the All is Mine trigger, Embrace of Metal,
 * Call of the Mountain, Devour Sin, the paired Give and Take, and Plutomania. Each follows the
 * Power pattern: validTarget filters locations (every class here rejects all units), getCost reads
 * a cost, mostly from map.param, and cast calls base.cast before changing properties, population
 * or God_Mammon state. Most checks scan loc.properties by type, and the powers depend on each
 * other's properties. Pr_MammonsInfluence gates growth, Give, Take and the crowd.
 * Pr_Mammon_Decadence gates Plutomania, and Pr_Mammon_SinsEaten blocks a repeat Devour Sin.
 */
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Grows influence one location at a time. The target must have a non-zero trade weight, have
    /// no influence of its own and touch an influenced neighbour. Each cast spends exactly one step
    /// of tilesOfExpansion.
    /// </summary>
    public class P_MammonTradeGrow_Stepwise : Power
    {
        public P_MammonTradeGrow_Stepwise(Map map) : base(map)
        { }


        public override string getName()
        {
            return "Grow Influence";
        }

        public override string getDesc()
        {
            // The step count is truncated to int for display, so a fractional budget shows its
            // whole part only.
            God_Mammon mam = this.map.overmind.god as God_Mammon;
            if (mam != null)
            {
                return "Add a location to your influence. Must be on a trade route, must be adjacent to a location under your influence, and you must have sufficient expansion remainin (You have: " + ((int)mam.wealth.tilesOfExpansion) + " steps left). Increases the profile of The Mountain by " + this.map.param.god_mammonProfilePerStep + " per step, raising risk of heroes raiding it (profile reduces over time).";
            }
            return "Adds a location and its neighbours to your network, allowing your powers to be employed there. Increases the profile of The Mountain by " +
                this.map.param.god_mammonProfilePerStep + " per step, raising risk of heroes raiding it(profile reduces over time).";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.mammonsInfluence;
        }

        public override bool validTarget(Unit unit)
        {
            return false;
        }

        public override bool validTarget(Location loc)
        {
            God_Mammon mam = this.map.overmind.god as God_Mammon;
            if (mam != null)
            {
                // The budget is checked first, so with less than one step left (for example 0.5)
                // no location qualifies.
                if (mam.wealth.tilesOfExpansion < 1)
                    return false;
            }

            // Locations the trade manager weighs at exactly 0 are excluded; any other weight
            // passes this check.
            if (this.map.tradeManager.getTradeWeight(loc) == 0)
                return false;

            //must be no mammons influence here, and mammons influence adjacent (must be exactly spreading from it)
            God_Mammon mam2 = this.map.overmind.god as God_Mammon;
            // Without a God_Mammon this block is skipped and the method ends at false, so only
            // Mammon can use this power.
            if (mam2 != null)
            {
                foreach (Property p in loc.properties)
                {
                    if (p is Pr_MammonsInfluence)
                        return false;
                }

                // One influenced neighbour is enough. The method returns true on the first
                // Pr_MammonsInfluence found among the neighbours.
                foreach (Location l in loc.getNeighbours())
                {
                    foreach (Property p in l.properties)
                    {
                        if (p is Pr_MammonsInfluence)
                            return true;
                    }
                }
            }
            return false;
        }

        public override int getCost()
        {
            return map.param.power_mammonGrowInfluenceCost; ;
        }

        public override void cast(Location loc)
        {
            base.cast(loc);

            // The influence is created with null as its second argument and appended directly.
            // Nothing here checks for an existing influence, so the guarantee of one per location
            // comes from validTarget rejecting influenced targets.
            Pr_MammonsInfluence newInf = new Pr_MammonsInfluence(loc, null);
            loc.properties.Add(newInf);


            God_Mammon mam = loc.map.overmind.god as God_Mammon;
            if (mam != null)
            {
                // Exactly one step is spent per cast, whatever the route, unlike
                // P_MammonTradeGrow, which spends the whole route length. Profile is not changed
                // in this method.
                mam.wealth.tilesOfExpansion -= 1;
            }

        }


        public override string getFlavour()
        {
            return "Mammon's influence spreads by word of mouth, as merchants from distant lands speak of the Mountain of Gold, of the treasures and wealth found in there, and as dreams of luxury and decadence take hold in the mind of the listener";
        }

        public override string getRestrictionText()
        {
            return "Must be cast on a human settlement with a trade route, adjacent to a location under your influence. You must have consumed worshippers using 'Call of the Mountain' to allow expansion.";
        }
    }
    /// <summary>
    /// The all is mine power.
    /// </summary>
    public class P_Mammon_AllIsMine : Power
    {
        public P_Mammon_AllIsMine(Map map) : base(map)
        { }


        public override string getName()
        {
            return "All is Mine";
        }

        public override string getDesc()
        {
            // All three numbers are read from map.param each time the text is built, so changing
            // the parameters changes the description.
            return "Begins Mammon's final feeding. All human settlements under his influence will lose population (avrg of "+ this.map.param.god_mammonPopEatDuringAllIsMine + " per settlement per turn), and in proportion to this his seals will begin to break, with Mammon achieving victory if the last seal breaks. The Wealth in the Mountain will increase <b>menace</b> by "+ this.map.param.god_mammonMenaceGainDuringAllIsMine + " and <b>profile</b> by "+ this.map.param.god_mammonProfileGainDuringAllIsMine + " per turn.";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.allIsMine;
        }

        public override bool validTarget(Unit unit)
        {
            return false;
        }

        public override bool validTarget(Location loc)
        {
            // The power can be cast at most once. cast sets allIsMineTriggered, which makes every
            // later call return false. Before that, only the location holding Mammon's wealth
            // passes. Other gods get false for every location.
            God_Mammon mam = this.map.overmind.god as God_Mammon;
            if (mam != null)
            {
                // if not yet triggered, must be at the Mountain
                if (mam.allIsMineTriggered)
                    return false;

                // This is a reference comparison, so only the exact Location object stored in
                // mam.wealth.location qualifies.
                if (mam.wealth.location != loc)
                    return false;
                else
                    return true;
            }

            return false;
        }

        public override int getCost()
        {
            return map.param.power_allIsMineCost; ;
        }

        public override void cast(Location loc)
        {
            base.cast(loc);
            God_Mammon mam = this.map.overmind.god as God_Mammon;
            if (mam != null)
            {
                // Setting the flag is this method's only state change, and the popup message
                // follows it. With another god nothing happens beyond base.cast.
                mam.allIsMineTriggered = true;

                map.world.prefabStore.popMsg("From now on, all those under Mammon's Influence will feel compelled to walk to The Mountain and become part of Mammon's Hoard. Any human settlement will lose population over time, and in proportion to the population lost Mammon's Seals will break and his Wealth will gain menace and profile, until either Mammon's titanic hunger is satisfied or he is defeated.", false, false);
            }
        }



        public override string getFlavour()
        {
            return "Eventually humanity's craving for gold and wealth will empower Mammon to the point where an outcome must be reached. Either Mammon's hunger is satisfied, and humanity is lost to its greed, or humanity's willpower allows them to defeat this demon in their souls, and they overcome their sinful impulses. Time will tell, in this time of golden judgement.";
        }

        public override string getRestrictionText()
        {
            return "Must be cast on The Mountain. Cannot be cast twice.";
        }
    }
    /// <summary>
    /// The armoured populace power
    /// </summary>
    public class P_ArmouredPopulace : Power
    {
        public P_ArmouredPopulace(Map map) : base(map)
        { }


        public override string getName()
        {
            return "Embrace of Metal";
        }

        public override string getDesc()
        {
            return "Causes the a portion of the human population to slowly begin equipping themselves with armour. Eventually, the armour will fuse into their body, and turn them into soulless golden automata under the control of Mammon, which will act as an army which attacks all human forces who approach. While they raze or attack armies they feed Mammon's hunger and break his seals. Can be prevented by heroes via quest." ;
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.armouredPopulace;
        }

        public override bool validTarget(Unit unit)
        {
            return false;
        }

        public override bool validTarget(Location loc)
        {
            // Only human settlements qualify. An existing Pr_ArmouredPopulace makes the location
            // invalid, which keeps it to one per location.
            SettlementHuman sh = loc.settlement as SettlementHuman;
            if (sh != null)
            {
                //no armoured populace property yet
                foreach (Property p in loc.properties)
                {
                    if (p is Pr_ArmouredPopulace)
                        return false;
                }
                return true;
            }
            else
                return false;
        }

        public override int getCost()
        {
            return map.param.power_armouredPopulaceCost; ;
        }

        public override void cast(Location loc)
        {
            base.cast(loc);
            // The property starts at charge 1. It is added without a duplicate check, so the
            // one-per-location rule depends on validTarget having passed.
            Pr_ArmouredPopulace p = new Pr_ArmouredPopulace(loc);
            p.charge = 1;
            loc.properties.Add(p);

        }



        public override string getFlavour()
        {
            return "The compulsion to own gold, to surround oneself with gold, to have gold adorning yourself at all time eventually degenerates into a compulsion to become gold";
        }

        public override string getRestrictionText()
        {
            return "Must be cast on a human settlement with no <b>Armoured Populace</b> modifier";
        }
    }
    /// <summary>
    /// call of the mountain
    /// </summary>
    public class P_CallOfTheMountain : Power
    {
        public P_CallOfTheMountain(Map map) : base(map)
        { }


        public override string getName()
        {
            return "Call of the Mountain";
        }

        public override string getDesc()
        {
            // power_callOfTheMountainPercentage is a fraction shown as a whole percent: 0.25
            // becomes 25.
            return "Calls a crowd of humans from a settlement, causing them to walk towards The Mountain, where they will be devoured ("+ (int) (100*this.map.param.power_callOfTheMountainPercentage)+ "% of the population will be called). Mammon's influence can be expanded along more trade lines after eating sufficient souls.\n\nHeroes can save some of the population via a quest, but more may join as the crowd enters new settlements.";
        }

        public override string getFlavour()
        {
            return "The allure of wealth grows too strong for some to resist, and they fall into an obessive, trancelike state, giving up all their have and all they once valued in order to pursue a dream of infinite riches.";
        }

        public override string getRestrictionText()
        {
            return "Must be cast on a human settlement under Mammon's Influence (must be at 100%) with population at least 10";
        }

        public override Sprite getIconFore()
        {
            return map.world.textureStore.unit_luredCrowd;
        }

        public override bool validTarget(Unit unit)
        {
            return false;
        }

        public override bool validTarget(Location loc)
        {
            // A target needs a human settlement with population of at least 10. It also needs a
            // Pr_MammonsInfluence with charge above 90, either on the location itself or on any
            // neighbour; a charge of exactly 90 fails.
            SettlementHuman sh = loc.settlement as SettlementHuman;
            if (sh != null)
            {
                //needs 10
                if (sh.population < 10)
                    return false;

                //our loc?
                foreach (Property p in loc.properties)
                {
                    if (p is Pr_MammonsInfluence && p.charge>90)
                    {
                        return true;
                    }
                }
                //neighbour?
                foreach (Location l in loc.getNeighbours())
                {
                    foreach (Property p in l.properties)
                    {
                        if (p is Pr_MammonsInfluence && p.charge > 90)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public override int getCost()
        {
            return map.param.power_callOfTheMountainCost; ;
        }

        public override void cast(Location loc)
        {
            base.cast(loc);
            SettlementHuman sh = loc.settlement as SettlementHuman;
            if (sh != null)
            {
                // lose a share of the population
                int amount = (int)(sh.population * this.map.param.power_callOfTheMountainPercentage);
                // The share is truncated: 25 population at 0.2 calls 5, but 10 population at 0.05
                // gives 0. In that case the cast stops here with no crowd and no population loss,
                // after base.cast has already run.
                if (amount < 1)
                    return;

                // The crowd is built with the location's social group and 0, then filled with the
                // called amount. It is registered in both the location's unit list and the map's
                // unit list.
                UM_LuredCrowd crowd = new UM_LuredCrowd(loc, loc.soc, 0);
                crowd.addPopulation(loc, amount);
                loc.units.Add(crowd);
                map.units.Add(crowd);

                // Population is subtracted only after the crowd holds the same amount, so the
                // total of settlement plus crowd is unchanged by the cast.
                sh.population -= amount;
            }
        }
    }

    /// <summary>
    /// Lets Mammon feed once per location on a warring, greedy capital. Each successful cast feeds
    /// the god and leaves a Pr_Mammon_SinsEaten marker that makes the location invalid from then
    /// on.
    /// </summary>
    public class P_DevourSin : Power
    {
        public P_DevourSin(Map map) : base(map)
        { }


        public override string getName()
        {
            return "Devour Sin";
        }

        public override string getDesc()
        {
            return "Exploit a location in a society which has declared an offensive war and is under the effects of <b>greed</b> to gain "+this.map.param.power_mammonDevourSinGain+" souls for The Mountain, to break seals and hasten Mammon's awakening. Cannot target the same location twice." ;
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.war;
        }

        public override bool validTarget(Unit unit)
        {
            return false;
        }

        public override bool validTarget(Location loc)
        {
            //must have an offensive war
            bool foundWar = false;

            // loc.soc must be a Society, so other social groups fail, and it must not be the dark
            // empire.
            Society soc = loc.soc as Society;
            if(soc != null)
            { 
                if (soc.isDarkEmpire)
                    return false;
                // A society counts as warring only as the attacker in a war whose defender is not
                // gone; wars it only defends in do not count.
                foreach (War w in map.wars)
                {
                    if (w.att == soc && w.def.isGone() == false)
                    {
                        foundWar = true;
                    }
                }
                if (!foundWar)
                    return false;

                //capital only
                if (!(soc.getCapital() == loc))
                    return false;
            }
            else
                return false;

            //must be human settlement with 50% greed
            bool validGreed = false;
            // Greed needs a charge of 50 or more. A SinsEaten marker rejects the location wherever
            // it sits in the list, because it returns false at once while greed only sets a flag.
            if ((loc.settlement as SettlementHuman) != null)
            {
                foreach (Property p in loc.properties)
                {
                    if (p is Pr_Mammon_Greed)
                    {
                        if (p.charge >= 50)
                        {
                            validGreed = true;
                        }

                    }
                    if (p is Pr_Mammon_SinsEaten)
                        return false;
                }
                return validGreed;
            }
            else
                return false;
            
        }

        public override int getCost()
        {
            return 0; 
        }

        public override void cast(Location loc)
        {
            base.cast(loc);
            //eat
            God_Mammon mam = this.map.overmind.god as God_Mammon;
            if (mam != null)
            {
                // eat receives the configured soul gain and 1. With another god no souls are
                // gained, but the marker below is still added.
                mam.eat(this.map.param.power_mammonDevourSinGain, 1);
            }

            Pr_Mammon_SinsEaten p = new Pr_Mammon_SinsEaten(loc);
            loc.properties.Add(p);
        }



        public override string getFlavour()
        {
            return "When humans kill their fellow man out of lust for gold their souls lost to Mammon. Their common bond of humanity is lost in favour of material cravings and their surrender all that was light and good about them. Mammon grows stronger with each drop of blood traded for gold.";
        }

        public override string getRestrictionText()
        {
            return "Must be cast on a settlement with Greed at least 50%, which belongs to a nation which has declared an offensive war (civil war rebels included). Cannot target Dark Empire. Cannot target the same place twice";
        }
    }

    /// <summary>
    /// Give and Take act as one two-sided meter stored as either a Pr_Give or a Pr_Take property.
    /// Each cast first works off the opposing property before it builds up its own.
    /// </summary>
    public class P_Give : Power
    {
        public P_Give(Map map) : base(map)
        { }


        public override string getName()
        {
            return "Give...";
        }

        public override string getDesc()
        {
            return "Boosts the <b>prosperity</b> in selected human settlement by 20%, maximum bonus of 100%\n\nRulers with prosperity > 100% in locations under or adjacent to a <b>Mammon's Influence</b> modifier will gain a <b>decadence</b> modifier. Rulers with <b>greed</b> which will make envy rulers (in their own nation and others) with <b>decadence</b>, potentially starting wars for Mammon to feast on.";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.give;
        }

        public override bool validTarget(Unit unit)
        {
            return false;
        }

        public override bool validTarget(Location loc)
        {
            // the settlement or its neighbours must have mammons influence
            bool validProp = false;
            // Influence must be on the location itself or on at least one neighbour. The neighbour
            // scan stops at the first match.
            foreach (Property p in loc.properties)
            {
                if (p is Pr_MammonsInfluence)
                {
                    validProp = true;
                }
            }
            if (!validProp)
            {
                foreach (Location l in loc.getNeighbours())
                {
                    if (validProp)
                        break;
                    foreach (Property p in l.properties)
                    {
                        if (p is Pr_MammonsInfluence)
                        {
                            validProp = true;
                            break;
                        }
                    }
                }
            }

            if (!validProp)
                return false;

            //must be human settlement
            SettlementHuman sh = loc.settlement as SettlementHuman;
            if (sh != null)
            {
                //all 100%+ property    
                foreach (Property p in loc.properties)
                {
                    // Only a Give of 100 or more blocks the cast. A location that holds a Pr_Take
                    // still passes.
                    if (p is Pr_Give)
                    {
                        if (p.charge >= 100)
                            return false;
                    }
                }
                return true;
            }
            else
                return false;
        }

        public override int getCost()
        {
            return map.param.power_giveCost;
        }

        public override void cast(Location loc)
        {
            base.cast(loc);

            // lower the take promise
            foreach (Property p in loc.properties)
            {
                // Returning after the first Pr_Take means a cast never touches Give while a Take
                // property is in the list. A Take of 30 drops to 10, and a Take of 10 is clamped
                // to 0. Give only starts growing once no Pr_Take is present.
                if (p is Pr_Take)
                {
                    p.charge -= 20;
                    if (p.charge < 0)
                        p.charge = 0;
                    return;
                }
            }

            // boost the give promise
            foreach (Property p in loc.properties)
            {
                if (p is Pr_Give)
                {
                    // Give rises in steps of 20 and is capped at 100, so 90 becomes 100.
                    p.charge += 20;
                    if (p.charge > 100)
                        p.charge = 100;
                    return;
                }
            }

            // With neither property present, a new Pr_Give starts at 20, the same as one step.
            Pr_Give newP = new Pr_Give(loc);
            newP.charge = 20;
            loc.properties.Add(newP);
        }
        public override string getFlavour()
        {
            return "The ebb and flow of wealth may seem random, but it is all following a great system, too vast for a human to comprehend";
        }

        public override string getRestrictionText()
        {
            return "Must be cast on a settlement with Give < 100% which is under or adjacent to <b>Mammon's Influence</b>";
        }
    }

    public class P_Plutomania : Power
    {
        public P_Plutomania(Map map) : base(map)
        { }


        public override string getName()
        {
            return "Plutomania";
        }

        public override string getDesc()
        {
            return "Causes a ruler to become obsessed with obtaining <b>gold</b>, causing them to take reckless decisions which could increase unrest or even civil war, as well as fail to spend properly";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.decadence;
        }

        public override bool validTarget(Unit unit)
        {
            return false;
        }

        public override bool validTarget(Location loc)
        {
            // A ruler is required because cast acts on loc.person().
            if (loc.person() == null)
                return false;

            //must be human settlement
            SettlementHuman sh = loc.settlement as SettlementHuman;
            if (sh != null)
            {
                //all 100%+ property    
                foreach (Property p in loc.properties)
                {
                    // Decadence must be at 100 or more. Lower charges, or no Decadence property at
                    // all, make the location invalid.
                    if (p is Pr_Mammon_Decadence)
                    {
                        if (p.charge >= 100)
                            return true;
                    }
                }
                return false;
            }
            else
                return false;
        }

        public override int getCost()
        {
            return map.param.power_plutomaniaCost;
        }

        public override void cast(Location loc)
        {
            base.cast(loc);

            Person p = loc.person();
            if (p != null)
            {
                // The gold preference is boosted five times in one cast. How much each call adds
                // is decided by Person.boostPreference.
                for (int i = 0; i < 5; i++)
                {
                    p.boostPreference(Tags.GOLD);
                }
            }
        }

        public override string getFlavour()
        {
            return "The ecstacy of gold is addictive, and once a person has found gold running through their finger they will be easy prey to avarice, greed and self-destructive obsession.";
        }

        public override string getRestrictionText()
        {
            return "Must be cast on a settlement with <b>Decadence</b> at 100%";
        }
    }

    /// <summary>
    /// Mirrors P_Give. It first lowers an existing Pr_Give by 20 and returns; otherwise it raises
    /// or creates Pr_Take.
    /// </summary>
    public class P_Take : Power
    {
        public P_Take(Map map) : base(map)
        { }


        public override string getName()
        {
            return "...Take";
        }

        public override string getDesc()
        {
            return "Reduces the <b>prosperity</b> in selected human settlement by 20%, maximum penalty of 90%\n\nRulers with prosperity < 100% in locations under or adjacent to a <b>Mammon's Influence</b> modifier will gain a <b>greed</b> modifier. Rulers with <b>greed</b> which will make envy rulers (in their own nation and others) with <b>decadence</b>, potentially starting wars for Mammon to feast on.";
        }

        public override Sprite getIconFore()
        {
            return map.world.iconStore.take;
        }

        public override bool validTarget(Unit unit)
        {
            return false;
        }

        public override bool validTarget(Location loc)
        {
            // the settlement or its neighbours must have mammons influence
            bool validProp = false;
            foreach (Property p in loc.properties)
            {
                if (p is Pr_MammonsInfluence)
                {
                    validProp = true;
                }
            }
            if (!validProp)
            {
                foreach (Location l in loc.getNeighbours())
                {
                    if (validProp)
                        break;
                    foreach (Property p in l.properties)
                    {
                        if (p is Pr_MammonsInfluence)
                        {
                            validProp = true;
                            break;
                        }
                    }
                }
            }

            if (!validProp)
                return false;

            //must be human settlement
            SettlementHuman sh = loc.settlement as SettlementHuman;
            if (sh != null)
            {
                //all 90%+ property    
                foreach (Property p in loc.properties)
                {
                    // A Take of 90 or more blocks further casts, while a Give of any size does
                    // not.
                    if (p is Pr_Take)
                    {
                        if (p.charge >= 90)
                            return false;
                    }
                }
                return true;
            }
            else
                return false;
        }

        public override int getCost()
        {
            return map.param.power_takeCost;
        }

        public override void cast(Location loc)
        {
            base.cast(loc);

            // lower the give promise
            foreach (Property p in loc.properties)
            {
                if (p is Pr_Give)
                {
                    p.charge -= 20;
                    if (p.charge < 0)
                        p.charge = 0;
                    return;
                }
            }

            // boost the take promise
            foreach (Property p in loc.properties)
            {
                if (p is Pr_Take)
                {
                    // Take rises in steps of 20 and is clamped at 100: a Take of 80 still passes
                    // validTarget and ends at 100.
                    p.charge += 20;
                    if (p.charge > 100)
                        p.charge = 100;
                    return;
                }
            }

            // A new Pr_Take starts at 20, the same as one step.
            Pr_Take newP = new Pr_Take(loc);
            newP.charge = 20;
            loc.properties.Add(newP);
        }
        public override string getFlavour()
        {
            return "The ebb and flow of wealth may seem random, but it is all following a great system, too vast for a human to comprehend";
        }

        public override string getRestrictionText()
        {
            return "Must be cast on a settlement with Take < 90% which is under or adjacent to <b>Mammon's Influence</b>";
        }
    }
}
