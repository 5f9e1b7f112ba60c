/*
 * Exercises single pieces of game content on a freshly generated world: recruiting through the
 * agent-creation selector, challenges, rituals and magic completed or ticked directly by an agent,
 * properties ticked by hand, and a power cast through its selector. Each test gets its own map
 * from newGame and picks a suitable location with find. It puts actors there either with recruit
 * or by adding a constructed unit to both the location's and the map's unit lists, then asserts on
 * the state the content leaves. find and abstraction throw instead of returning null, so a map
 * lacking what a test needs fails at setup rather than deep inside an assertion.
 */
using System;
using System.Collections.Generic;
using Assets.Code;
using Xunit;

namespace Game.Tests
{
    public class ContentTests : GameTest
    {
        /// <summary>
        /// A generated world at the start of play, with its agents counted as a turn counts them.
        /// </summary>
        static Map newGame()
        {
            Map map = MapGenTests.generate(7, new God_Snake());
            map.overmind.calculateAgentsUsed();
            return map;
        }

        /// <summary>
        /// Scans map.locations in list order and returns the first match, so on the same map the
        /// same predicate yields the same location.
        /// </summary>
        static Location find(Map map, Func<Location, bool> test)
        {
            foreach (Location l in map.locations)
            {
                if (test(l)) return l;
            }
            throw new Exception("no such location");
        }

        /// <summary>
        /// Matches on the numeric code rather than by reference; if several abstractions share a
        /// code, the first in list order is returned.
        /// </summary>
        static UAE_Abstraction abstraction(List<UAE_Abstraction> list, int code)
        {
            foreach (UAE_Abstraction a in list)
            {
                if (a.code == code) return a;
            }
            throw new Exception("no such agent type");
        }

        /// <summary>
        /// Recruits as the agent-creation popup does for a type: a Sel_CreateAgent, then a click on
        /// the location's hex.
        /// </summary>
        static UA recruit(Map map, UAE_Abstraction type, Location loc)
        {
            // Success is detected only by map.units growing: the new agent is taken to be the last
            // unit appended, and an unchanged count means the click was refused, so null is
            // returned.
            int before = map.units.Count;
            map.world.selector = new Sel_CreateAgent(map.world, type);
            // The selector is installed on the world as the popup would leave it, so the click
            // goes through the same checks a player's click would.
            map.world.selector.onClick(loc.hex, null);
            return map.units.Count > before ? (UA)map.units[map.units.Count - 1] : null;
        }

        [Fact]
        public void recruiting_atTheAgentCap_orOnTheOcean_isRefused()
        {
            Map map = newGame();
            // Points are fixed at three so the final check on them has a known starting value.
            map.overmind.availableEnthrallments = 3;
            UAE_Abstraction warlock = abstraction(map.overmind.agentsGeneric, UAE_Abstraction.CODE_WARLOCK);
            Location land = find(map, l => !l.isOcean);
            Location sea = find(map, l => l.isOcean);

            // Ocean is refused twice over: by the selector's canTarget check, and by an actual
            // click that must leave map.units unchanged.
            Assert.False(new Sel_CreateAgent(map.world, warlock).canTarget(sea.hex));
            Assert.Null(recruit(map, warlock, sea));
            // Free slots are the cap minus agents already enthralled; for example, a cap of 3 with
            // 1 enthralled gives 2 recruits that succeed before the next one is refused.
            int free = map.overmind.getAgentCap() - map.overmind.nEnthralled;
            for (int i = 0; i < free; i++)
            {
                Assert.NotNull(recruit(map, warlock, land));
            }
            // A generic type stays in the list after being recruited, which is what lets the same
            // warlock type be used on every pass.
            Assert.Contains(warlock, map.overmind.agentsGeneric);

            // With the cap reached, the refused recruit must not spend a point: in the example
            // above, points end at 3 - 2 = 1.
            Assert.Null(recruit(map, warlock, land));
            Assert.Equal(3 - free, map.overmind.availableEnthrallments);
        }

        [Fact]
        public void corruptingAnEnshadowedHero_makesThemAnAgent()
        {
            Map map = newGame();
            Location loc = find(map, l => l.settlement is SettlementHuman && l.soc is Society);
            // The hero is constructed, then added by hand to both the location's and the map's
            // unit lists, so that the location and the map both know of it.
            UAG_Warrior hero = new UAG_Warrior(loc, loc.soc as Society);
            loc.units.Add(hero);
            map.units.Add(hero);
            // Full shadow on the hero's person is the enshadowed condition named in the test.
            hero.person.shadow = 1;

            int enthralled = map.overmind.nEnthralled;
            int points = map.overmind.availableEnthrallments;

            // An abstraction wrapped around an existing unit converts that unit instead of
            // creating one; the asserts expect it to count and cost like a recruit, with one more
            // enthralled and one point spent.
            new UAE_Abstraction(map, hero).createAgent(loc);

            Assert.True(hero.isCommandable());
            Assert.Contains(hero, map.overmind.agents);
            Assert.Equal(enthralled + 1, map.overmind.nEnthralled);
            Assert.Equal(points - 1, map.overmind.availableEnthrallments);
        }

        [Fact]
        public void anOrcWarriorRecruitedAtAnInfiltratedCamp_costsItsGold()
        {
            Map map = newGame();
            Location loc = find(map, l => l.settlement is Set_OrcCamp);
            Set_OrcCamp camp = (Set_OrcCamp)loc.settlement;
            // Infiltration is set to 1 so the camp counts as infiltrated, the condition the test
            // names for recruiting there.
            camp.infiltration = 1;
            UA warlord = recruit(map, abstraction(map.overmind.agentsGeneric, UAE_Abstraction.CODE_WARLORD), loc);
            // Gold is set to a known 100 so the cost shows exactly; with a cost parameter of 30,
            // for instance, 70 would be left.
            warlord.person.gold = 100;

            Assert.True(camp.ch_recruitOrcWarrior.validFor(warlord));
            camp.ch_recruitOrcWarrior.complete(warlord);

            Assert.IsType<M_OrcWarrior>(warlord.minions[0]);
            Assert.Equal(100 - map.param.minion_orcWarriorCost, warlord.person.gold);
        }

        [Fact]
        public void raidingAVillage_twice_takesItPast100Devastation()
        {
            Map map = newGame();
            Location loc = find(map, l => l.settlement is Set_MinorHuman);
            UA warlock = recruit(map, abstraction(map.overmind.agentsGeneric, UAE_Abstraction.CODE_WARLOCK), loc);
            Ch_RaidPeriphery raid = ((Set_MinorHuman)loc.settlement).challenge_raid;
            // The raid must be among the location's offered challenges, not only reachable through
            // the settlement's field.
            Assert.Contains(raid, loc.GetChallenges());

            raid.complete(warlock);
            Assert.Equal(75, loc.getStandardPropertyLevel(Property.standardProperties.DEVASTATION));

            // Devastation accumulates across raids and is not capped at 100: a second raid on top
            // of 75 must push it above 100.
            raid.complete(warlock);
            Assert.True(loc.getStandardPropertyLevel(Property.standardProperties.DEVASTATION) > 100);
        }

        [Fact]
        public void aWellOfShadows_needsAShadowedSettlement_andSpreadsItsShadow()
        {
            Map map = newGame();
            // The town needs a human-settlement neighbour, since that neighbour is where the
            // spread is measured.
            Location loc = find(map, l => l.settlement is SettlementHuman && Array.Exists(l.getNeighbours(), n => n.settlement is SettlementHuman));
            SettlementHuman sh = (SettlementHuman)loc.settlement;
            Location neighbour = Array.Find(loc.getNeighbours(), n => n.settlement is SettlementHuman);
            UA warlock = recruit(map, abstraction(map.overmind.agentsGeneric, UAE_Abstraction.CODE_WARLOCK), loc);
            // Checked before the settlement's shadow is raised, so the well is expected to be
            // unavailable at the generated shadow level.
            Assert.False(sh.ch_WellOfShadows.valid());

            sh.shadow = 1;
            // The neighbour's shadow is zeroed so that any shadow it has after the tick can only
            // have come from the well.
            neighbour.settlement.shadow = 0;
            Assert.True(sh.ch_WellOfShadows.valid());
            sh.ch_WellOfShadows.complete(warlock);

            Assert.Equal(50, loc.getStandardPropertyLevel(Property.standardProperties.WELL_OF_SHADOWS));
            // Only Pr_WellOfShadows is ticked, not the whole location, so no other property can be
            // the source of the neighbour's shadow.
            foreach (Property p in loc.properties)
            {
                if (p is Pr_WellOfShadows) p.turnTick();
            }
            Assert.True(neighbour.settlement.shadow > 0);
        }

        [Fact]
        public void aGhast_enshadowsTheSettlementItIsIn_orHeadsForTheClosestOne()
        {
            Map map = newGame();
            Location town = find(map, l => l.settlement is SettlementHuman && Array.Exists(l.getNeighbours(), n => !n.isOcean && !(n.settlement is SettlementHuman)));
            // The wild location is chosen by checking that town appears among its neighbours, so
            // the ghast starts one step from the town.
            Location wild = find(map, l => !l.isOcean && !(l.settlement is SettlementHuman) && Array.IndexOf(l.getNeighbours(), town) >= 0);
            UAEN_Ghast ghast = new UAEN_Ghast(wild, map.soc_dark, new Person(map.soc_dark, null));
            wild.units.Add(ghast);
            map.units.Add(ghast);

            // Outside any settlement, the first AI tick must give a move task whose target is the
            // adjacent town, the closest settlement.
            ghast.turnTickAI();
            Task_GoToLocation go = Assert.IsType<Task_GoToLocation>(ghast.task);
            Assert.Same(town, go.target);

            // The ghast is moved by assigning its location and clearing its task, so the next AI
            // tick chooses afresh from inside the town instead of continuing the walk.
            ghast.location = town;
            ghast.task = null;
            ghast.turnTickAI();
            // A single tick of the chosen task is enough to give the town some shadow.
            ghast.task.turnTick(ghast);
            Assert.True(town.settlement.shadow > 0);
        }

        [Fact]
        public void eyesInShadow_infiltratesAPointOfInterest_forItsCost()
        {
            Map map = newGame();
            // Power starts at a known 5 so the cost can be read back from the difference; a cost
            // of 2, for instance, would leave 3.
            map.overmind.power = 5;
            P_EyesInShadow eyes = (P_EyesInShadow)map.overmind.god.powers.Find(p => p is P_EyesInShadow);
            // The target is whatever location the power itself accepts, so the test does not
            // depend on which settlements were generated.
            Location loc = find(map, l => eyes.validTarget(l));

            // Casting goes through the player's selector and a click, which both spends the power
            // and applies it.
            new Sel_CastPower(map.world, eyes).onClick(loc.hex, null);

            Assert.Equal(5 - eyes.getCost(), map.overmind.power);
            Assert.True(loc.settlement.subs.Exists(s => s.infiltrated));
        }

        [Fact]
        public void armingBandits_makesTheQuestAgainstThemDangerous()
        {
            Map map = newGame();
            Location loc = find(map, l => l.settlement is SettlementHuman);
            // The banditry property is built and attached by hand; its challenges are fetched from
            // it directly, before the location repopulates.
            Pr_Bandity bandits = new Pr_Bandity(loc);
            loc.properties.Add(bandits);
            UA warlock = recruit(map, abstraction(map.overmind.agentsGeneric, UAE_Abstraction.CODE_WARLOCK), loc);
            // Gold equals the arming cost exactly, so a correct charge leaves the warlock with 0.
            warlock.person.gold = map.param.ch_armBanditsGoldCost;
            Challenge arm = bandits.challenges.Find(c => c is Ch_ArmBandits);
            Challenge quest = bandits.challenges.Find(c => c is Ch_CombatBanditry);
            // Repopulating the standard challenges is followed by the check that arming appears
            // among the location's offered challenges.
            loc.populateStandardChallenges();
            Assert.Contains(arm, loc.GetChallenges());

            Assert.True(arm.validFor(warlock));
            arm.complete(warlock);

            // The quest's danger is expected to be 2 plus ch_armBanditsDangerGain, so arming
            // raises it by that gain exactly once.
            Assert.Equal(2 + map.param.ch_armBanditsDangerGain, quest.getDanger());
            Assert.Equal(0, warlock.person.gold);
        }

        [Fact]
        public void theSoulOfOneWhoDiedHungering_risesAsAVampire()
        {
            Map map = newGame();
            // A human settlement with a ruler supplies a real person to stand as the fallen soul;
            // the ruler is not killed first.
            Location loc = find(map, l => l.settlement is SettlementHuman && ((SettlementHuman)l.settlement).ruler != null);
            Person dead = ((SettlementHuman)loc.settlement).ruler;
            Pr_FallenHuman soul = new Pr_FallenHuman(loc, dead);
            loc.properties.Add(soul);
            Mg_Vampire rite = (Mg_Vampire)soul.challenges.Find(c => c is Mg_Vampire);
            UA warlock = recruit(map, abstraction(map.overmind.agentsGeneric, UAE_Abstraction.CODE_WARLOCK), loc);
            // Without the hunger trait the rite is not valid; adding the trait is the only change
            // made before completing it.
            Assert.False(rite.valid());

            dead.receiveTrait(new T_TheHunger());
            rite.complete(warlock);

            // The person's unit must now be a vampire standing at the location, and the soul
            // property must be gone from it.
            UAEN_Vampire vampire = Assert.IsType<UAEN_Vampire>(dead.unit);
            Assert.Contains(vampire, loc.units);
            Assert.DoesNotContain(soul, loc.properties);
        }

        [Fact]
        public void deathOfTheSun_coolsTheWholeWorld()
        {
            Map map = newGame();
            Location loc = find(map, l => !l.isOcean);
            Pr_GeomanticLocus locus = new Pr_GeomanticLocus(loc);
            loc.properties.Add(locus);
            locus.charge = 100;
            UA warlock = recruit(map, abstraction(map.overmind.agentsGeneric, UAE_Abstraction.CODE_WARLOCK), loc);
            Mg_DeathOfTheSun spell = (Mg_DeathOfTheSun)locus.challenges.Find(c => c is Mg_DeathOfTheSun);
            // GraphicalMap.map is pointed at this test's map, so any code that reads the static
            // map during the tick sees this world.
            GraphicalMap.map = map;
            // Grid corner [0][0] serves as the far hex, compared against the locus's own hex as
            // the near one.
            Hex far = map.grid[0][0];
            Hex near = loc.hex;

            // One turn of the spell is ticked directly rather than completed.
            spell.turnTick(warlock);

            Assert.True(far.transientTempDelta < 0);
            // Equal deltas at the far and near hexes show the cooling is the same everywhere, not
            // fading with distance from the locus.
            Assert.Equal(far.transientTempDelta, near.transientTempDelta);
        }

        [Fact]
        public void fundingAHeroWhoDiedMeanwhile_sendsNoGold()
        {
            Map map = newGame();
            Location city = find(map, l => l.settlement is SettlementHuman && l.person() != null);
            // The hero is constructed but never put on the map's lists; only its person matters
            // here.
            UAG_Warrior hero = new UAG_Warrior(city, (Society)city.soc);
            // The funding act is created while the hero is alive and completed after the hero's
            // death.
            Act_FundHero funding = new Act_FundHero(city, hero.person);
            city.person().gold = 100;
            hero.die(map, "Killed on the road", null);

            funding.complete();

            // The city ruler's gold stays at 100, so no gold leaves for a dead recipient.
            Assert.Equal(100, city.person().gold);
        }

        [Fact]
        public void theConclave_forgivesARulersGrudgeAgainstAHouse()
        {
            Map map = newGame();
            Location city = find(map, l => l.settlement is Set_City && l.person() != null);
            UAG_Warrior hero = new UAG_Warrior(city, (Society)city.soc);
            // All hates and extreme hates are cleared, so the grudge added below is the only one
            // the conclave could forgive.
            foreach (Person p in map.persons)
            {
                p.hates.Clear();
                p.extremeHates.Clear();
            }
            // The grudge is an int derived from the last house's index, added straight to the
            // ruler's hates list.
            int grudge = map.houses[map.houses.Count - 1].index + 30000;
            city.person().hates.Add(grudge);

            new Ch_CO_Conclave_Peace(city).complete(hero);

            Assert.DoesNotContain(grudge, city.person().hates);
        }

        [Fact]
        public void assaultingAChanneller_whenNoneIsLeft_doesNothing()
        {
            Map map = newGame();
            Location city = find(map, l => l.settlement is SettlementHuman);
            Pr_GeomanticLocus locus = new Pr_GeomanticLocus(city);
            locus.charge = 100;
            UAG_Warrior hero = new UAG_Warrior(city, (Society)city.soc);

            // The locus has 100 charge and is not among the city's properties; completing the
            // assault must leave that charge unchanged.
            new Mg_G_AssaultChanneller(city, locus).complete(hero);

            Assert.Equal(100, locus.charge);
        }
    }
}
