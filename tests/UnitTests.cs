/*
 * Tests unit rules on a map generated with seed 11 and God_Snake. Each test builds units directly
 * and advances them with map turn ticks, a task tick or a unit's own tick. place adds a unit to
 * both its location's and the map's unit lists, and the removal checks look in both. nations
 * returns the societies with a human capital, other than the dark and neutral ones; tests index
 * its result, so they need at least one or two such societies.
 */
using System.Collections.Generic;
using Assets.Code;
using Xunit;

namespace Game.Tests
{
    public class UnitTests : GameTest
    {
        private static void place(Unit u)
        {
            u.location.units.Add(u);
            u.map.units.Add(u);
        }

        private static List<Society> nations(Map map)
        {
            List<Society> res = new List<Society>();
            foreach (SocialGroup sg in map.socialGroups)
            {
                Society s = sg as Society;
                // Skips the dark and neutral societies, any society without a capital, and any
                // whose capital's settlement is not human.
                if (s != null && s != map.soc_dark && s != map.soc_neutral && s.getCapital() != null && s.getCapital().settlement is SettlementHuman)
                {
                    res.Add(s);
                }
            }
            return res;
        }

        [Fact]
        public void anAquaphibiousUnitKeepsToSeaAndCoast()
        {
            Map map = MapGenTests.generate(11, new God_Snake());
            Location start = null;
            foreach (Location l in map.locations)
            {
                // The start is the first ocean location in the map's list order.
                if (start == null && l.isOcean) start = l;
            }
            UAE_Warlock swimmer = new UAE_Warlock(start, map.soc_dark);
            // The move type is set after construction, overriding whatever the warlock starts
            // with.
            swimmer.moveType = Unit.MoveType.AQUAPHIBIOUS;

            int routes = 0;
            int refused = 0;
            foreach (Location to in map.locations)
            {
                Location[] path = map.getPathTo(start, to, swimmer);
                if (path == null)
                {
                    // A missing path counts as refused only where getStepDist gives something
                    // other than STEP_DIST_NONE. Places that are not connected at all are not
                    // counted.
                    if (map.getStepDist(start, to) != Map.STEP_DIST_NONE) refused++;
                    continue;
                }
                routes++;
                Assert.Same(start, path[0]);
                Assert.Same(to, path[path.Length - 1]);
                foreach (Location step in path)
                {
                    // Every location on a found path, the start and end included, has to be ocean
                    // or coastal.
                    Assert.True(step.isOcean || step.isCoastal);
                }
            }
            Assert.True(routes > 1);
            Assert.True(refused > 0);
        }

        [Fact]
        public void aUnitThatDiesLeavesTheMap_andAUnitWhosePersonDiedDisbands()
        {
            Map map = MapGenTests.generate(11, new God_Snake());
            Location home = nations(map)[0].getCapital();

            UM_UntamedDead dead = new UM_UntamedDead(home, map.soc_dark, 1);
            place(dead);
            UAG_Warrior martyr = new UAG_Warrior(home, (Society)home.soc);
            place(martyr);
            // With this trait, the martyr's death leaves every subsettlement of its home
            // infiltrated, as checked below.
            martyr.person.traits.Add(new T_Snake_MartyrForTheDark());
            UAG_Warrior victim = new UAG_Warrior(home, (Society)home.soc);
            place(victim);

            // The two ways of dying differ. The martyr dies as a unit, while the victim only loses
            // its person. One turn tick must then remove all three units, the untamed dead
            // included, from both lists.
            martyr.die(map, "Struck down");
            Assert.True(martyr.person.isDead);
            Assert.NotEmpty(home.settlement.subs);
            foreach (Subsettlement sub in home.settlement.subs)
            {
                Assert.True(sub.infiltrated);
            }
            victim.person.die("Killed by an event");
            map.turnTick();

            foreach (Unit u in new Unit[] { dead, martyr, victim })
            {
                Assert.True(u.isDead);
                Assert.DoesNotContain(u, map.units);
                Assert.DoesNotContain(u, home.units);
            }
        }

        [Fact]
        public void twoArmiesAtWarAtOneLocationFightUntilASideIsGone()
        {
            Map map = MapGenTests.generate(11, new God_Snake());
            List<Society> socs = nations(map);
            Location field = socs[0].getCapital();
            UM_HumanArmy ours = new UM_HumanArmy(field, socs[0]);
            // Hit points are set to the recomputed maximum before any fighting.
            ours.hp = ours.recomputeMaxHP();
            place(ours);
            UM_HumanArmy theirs = new UM_HumanArmy(socs[1].getCapital(), socs[1]);
            theirs.hp = theirs.recomputeMaxHP();
            // The enemy army is built at its own capital and then moved to the field by setting
            // its location, before place lists it there.
            theirs.location = field;
            place(theirs);
            map.declareWar(socs[1], socs[0], false);

            BattleArmy battle = null;
            // Runs up to 100 ticks. The battle is captured the first time our army's task is
            // Task_InBattle, and the loop stops once it is done.
            for (int i = 0; i < 100 && (battle == null || !battle.done); i++)
            {
                map.turnTick();
                Task_InBattle fighting = ours.task as Task_InBattle;
                if (battle == null && fighting != null)
                {
                    battle = fighting.battle;
                    Assert.True(battle.attackers.Contains(theirs) || battle.defenders.Contains(theirs));
                }
            }

            Assert.NotNull(battle);
            Assert.True(battle.done);
            // A finished battle has either its attackers or its defenders list empty, and neither
            // army is still tasked with fighting.
            Assert.True(battle.attackers.Count == 0 || battle.defenders.Count == 0);
            Assert.True(ours.isDead || theirs.isDead);
            Assert.False(ours.task is Task_InBattle || theirs.task is Task_InBattle);
        }

        [Fact]
        public void hiding_completesWhenMenaceAndProfileReachTheirMinimums()
        {
            Map map = MapGenTests.generate(11, new God_Snake());
            Location loc = map.locations.Find(l => !l.isOcean);
            UAE_Warlock agent = new UAE_Warlock(loc, map.soc_dark);
            place(agent);
            // Traits are cleared so they cannot alter the numbers below.
            agent.person.traits.Clear();
            // Menace starts at its minimum of 2, and profile at 4, one above its minimum of 3. One
            // hiding tick brings profile to 3, which completes hiding and posts HIDING_COMPLETE.
            agent.inner_menaceMin = 2;
            agent.inner_menace = 2;
            agent.inner_profileMin = 3;
            agent.inner_profile = 4;
            new Task_InHiding().turnTick(agent);
            Assert.Equal(3, agent.profile);
            Assert.Contains(map.turnUnifiedMessages, m => m.msgType == UnifiedMessage.messageType.HIDING_COMPLETE);
        }

        [Fact]
        public void anIdleArmyAtHome_woundsAWellKnownAgentWorkingThere()
        {
            Map map = MapGenTests.generate(11, new God_Snake());
            Society soc = nations(map)[0];
            Location home = soc.getCapital();
            // Zero shadow and infiltration at the capital, plus menace and profile each 10 above
            // the army-block thresholds, set up the case where the army acts.
            home.settlement.shadow = 0;
            home.settlement.infiltration = 0;
            UM_HumanArmy army = new UM_HumanArmy(home, soc);
            place(army);
            UAE_Warlock agent = new UAE_Warlock(home, map.soc_dark);
            place(agent);
            agent.person.traits.Clear();
            agent.inner_menace = map.param.ua_armyBlockMenace + 10;
            agent.inner_profile = map.param.ua_armyBlockProfile + 10;
            // The agent works on the capital's first challenge. One inner tick of the idle army
            // takes exactly 1 hit point and posts ARMY_BLOCKS.
            agent.task = new Task_PerformChallenge(home.GetChallenges()[0]);
            int hp = agent.hp;

            army.turnTickInner(map);

            Assert.Equal(hp - 1, agent.hp);
            Assert.Contains(map.turnUnifiedMessages, m => m.msgType == UnifiedMessage.messageType.ARMY_BLOCKS);
        }
    }
}
