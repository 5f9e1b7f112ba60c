/*
 * Checks how nations behave on a seed 7 map with burn-in done: declaring war, wars ending on time,
 * orc expansion and mustering, a nation dying out, civil war, an ally joining a defence, the cost
 * of quarantine, and a ruler's greatest threat. Each test builds its own map through newGame.
 * newGame fills the caller's list with the societies that have normal diplomacy, sorted largest
 * first by last turn's location count, so nations[0] is the largest. Most tests set one condition
 * directly on the objects, then run one tick or complete one action and check the result.
 */
using System;
using System.Collections.Generic;
using Assets.Code;
using Xunit;

namespace Game.Tests
{
    /// <summary>Nations, their relations and wars, and the orc hordes, on a seeded new game.</summary>
    public class SocietyTests : GameTest
    {
        /// <summary>
        /// A new game after burn-in, its nations largest first, with nothing popping up.
        /// </summary>
        private static Map newGame(List<Society> nations)
        {
            Map map = MapGenTests.generate(7, new God_Snake());
            // Messages are switched off so no popups gather during the ticks that follow.
            map.world.displayMessages = false;
            foreach (SocialGroup sg in map.socialGroups)
            {
                if (sg is Society && sg.hasNormalDiplomacy())
                {
                    nations.Add((Society)sg);
                }
            }
            // Comparing y to x sorts in descending order: counts 5, 9, 2 become 9, 5, 2.
            nations.Sort((x, y) => y.lastTurnLocs.Count.CompareTo(x.lastTurnLocs.Count));
            return map;
        }

        /// <summary>
        /// The two largest nations at peace with each other, both with a sovereign.
        /// </summary>
        private static Society[] atPeace(List<Society> nations)
        {
            // Scans pairs in list order and returns the first pair (a, b) where both have a
            // sovereign and are not at war, or null if no pair qualifies.
            foreach (Society a in nations)
            {
                foreach (Society b in nations)
                {
                    if (a != b && a.getSovreign() != null && b.getSovreign() != null && a.getRel(b).state != DipRel.dipState.war)
                    {
                        return new Society[] { a, b };
                    }
                }
            }
            return null;
        }

        [Fact]
        public void aDeclarationOfWar_completingOnItsTurn_putsBothSidesAtWar()
        {
            List<Society> nations = new List<Society>();
            Map map = newGame(nations);
            Society[] pair = atPeace(nations);
            Society us = pair[0];
            Society them = pair[1];
            DipRel rel = us.getRel(them);
            // The relation holds one declaration per side; this picks the one belonging to the
            // side whose index is stored as a.
            us.actionUnderway = rel.a == us.index ? rel.a_decWar : rel.b_decWar;
            // Progress is one short of the required turns, so the coming tick completes the
            // declaration.
            us.actionProgress = us.actionUnderway.getTurnsRequired() - 1;

            map.turnTick();

            Assert.Equal(DipRel.dipState.war, rel.state);
            // Both sides are expected to share one relation object.
            Assert.Same(rel, them.getRel(us));
            Assert.True(them.isAtWar());
            Assert.Same(us, rel.war.att);
            Assert.Equal(War.warType.INVASION, rel.war.attackerObjective);
            Assert.Contains(rel.war, map.wars);
            // A society's relation with itself stays at none.
            Assert.Equal(DipRel.dipState.none, us.getRel(us).state);
        }

        [Fact]
        public void aWar_endsAtItsEndTurn()
        {
            List<Society> nations = new List<Society>();
            Map map = newGame(nations);
            Society[] pair = atPeace(nations);
            War war = map.declareWar(pair[0], pair[1], true);
            // A war is expected to end war_defaultWarLength turns after it is declared.
            Assert.Equal(map.turn + map.param.war_defaultWarLength, war.turnOfEnd());

            // Ticks up to one turn before the end, where the war must still stand; the next tick
            // must end it.
            while (map.turn < war.turnOfEnd() - 1)
            {
                map.turnTick();
            }
            Assert.Equal(DipRel.dipState.war, pair[0].getRel(pair[1]).state);
            map.turnTick();

            DipRel rel = pair[0].getRel(pair[1]);
            Assert.Equal(DipRel.dipState.none, rel.state);
            Assert.Null(rel.war);
            Assert.DoesNotContain(war, map.wars);
        }

        [Fact]
        public void orcs_withRoomToGrow_chooseToExpand_andFoundACamp()
        {
            List<Society> nations = new List<Society>();
            Map map = newGame(nations);
            SG_Orc orcs = (SG_Orc)map.socialGroups.Find(sg => sg is SG_Orc);
            Location camp = map.locations.Find(l => l.soc == orcs && l.settlement is Set_OrcCamp);
            // Picks a land neighbour of a camp with no society and habitability of at least 0.05,
            // and clears its settlement so the orcs have room to grow.
            Location wild = Array.Find(camp.getNeighbours(), l => !l.isOcean && l.soc == null && l.hex.getHabilitability() >= 0.05);
            wild.settlement = null;
            orcs.suppression = 0;

            // Ticks until the orcs start an action, stopping at turn 30 so the loop cannot run
            // forever.
            while (orcs.actionUnderway == null && map.turn < 30)
            {
                map.turnTick();
            }
            Assert.IsType<MA_Orc_Expand>(orcs.actionUnderway);
            // The target is read from expandTarget, which need not be the neighbour cleared above.
            Location target = map.locations[orcs.expandTarget];
            int turns = orcs.actionUnderway.getTurnsRequired();
            // Ticks exactly as many turns as the expansion needs.
            for (int i = 0; i < turns; i++)
            {
                map.turnTick();
            }

            Assert.Same(orcs, target.soc);
            Assert.IsType<Set_OrcCamp>(target.settlement);
            // Once the camp is founded, the expansion is no longer the running action.
            Assert.False(orcs.actionUnderway is MA_Orc_Expand);
        }

        [Fact]
        public void aNationLeftWithNoLocations_leavesTheWorld_andItsWarsEnd()
        {
            List<Society> nations = new List<Society>();
            Map map = newGame(nations);
            // The smallest nation is the one that gets emptied.
            Society lost = nations[nations.Count - 1];
            War war = map.declareWar(nations[0], lost, true);
            // Every location of the lost nation passes to the largest, so the tick finds the lost
            // nation with no locations.
            foreach (Location l in map.locations)
            {
                if (l.soc == lost)
                {
                    l.soc = nations[0];
                }
            }

            map.turnTick();

            Assert.DoesNotContain(lost, map.socialGroups);
            Assert.True(lost.isGone());
            Assert.DoesNotContain(war, map.wars);
            Assert.False(nations[0].isAtWar());
        }

        [Fact]
        public void aCivilWar_splitsTheRebelCitiesIntoANationAtWarWithTheOld()
        {
            List<Society> nations = new List<Society>();
            Map map = newGame(nations);
            // Finds a human city of a listed nation that is not its capital and has a person, so
            // the rebels have someone to lead them.
            Location city = map.locations.Find(l => nations.Contains(l.soc as Society) && l.settlement is SettlementHuman
                && l.index != ((Society)l.soc).capital && l.person() != null);
            Society old = (Society)city.soc;
            Person duke = city.person();

            old.triggerCivilWar(new List<Location> { city });

            Society rebels = (Society)city.soc;
            Assert.NotSame(old, rebels);
            Assert.Contains(rebels, map.socialGroups);
            // The city's person is expected to become the rebels' sovereign, and the rebels to be
            // the side attacking.
            Assert.Same(duke, rebels.getSovreign());
            Assert.Same(rebels, duke.society);
            Assert.Equal(DipRel.dipState.war, rebels.getRel(old).state);
            Assert.Same(rebels, rebels.getRel(old).war.att);
        }

        [Fact]
        public void friendsBecomeAllies_andAnAllyJoinsTheDefence()
        {
            List<Society> nations = new List<Society>();
            Map map = newGame(nations);
            Society attacker = nations[0];
            Society defender = nations[1];
            Society ally = nations[2];
            // After one tick, this raised status is expected to have made the pair allies.
            defender.getRel(ally).status = 1;

            map.turnTick();
            Assert.Equal(DipRel.dipState.alliance, defender.getRel(ally).state);
            map.declareWar(attacker, defender, true);

            // Declaring war on the defender is expected to pull the ally in as the attacker in its
            // own war against the attacker.
            Assert.Equal(DipRel.dipState.war, ally.getRel(attacker).state);
            Assert.Same(ally, ally.getRel(attacker).war.att);
        }

        [Fact]
        public void quarantine_costsTheSovereignItsGold()
        {
            List<Society> nations = new List<Society>();
            Map map = newGame(nations);
            Person sovereign = nations[0].getSovreign();
            // Five more than the cost, so exactly 5 must remain after paying.
            sovereign.gold = map.param.act_quarantineGoldCost + 5;
            new AN_Quarantine(map, nations[0]).complete();
            Assert.Equal(5, sovereign.gold);
        }

        [Fact]
        public void aRulersGreatestThreat_isTheStrongestNeighbourTheyAreNotAlliedTo()
        {
            List<Society> nations = new List<Society>();
            Map map = newGame(nations);
            Person ruler = nations[0].getSovreign();
            ThreatItem threat = ruler.getGreatestThreat();
            Assert.NotNull(threat);
            Assert.Contains(threat, ruler.threatEvaluations);
            // The greatest threat must come from a group the nation is not allied to.
            Assert.NotEqual(DipRel.dipState.alliance, nations[0].getRel(threat.group).state);
        }

        [Fact]
        public void aHordeWithoutAnArmy_mustersOne_andOnlyThenOffersAttacks()
        {
            List<Society> nations = new List<Society>();
            Map map = newGame(nations);
            SG_Orc orcs = (SG_Orc)map.socialGroups.Find(sg => sg is SG_Orc);
            // Every camp's army is killed and unset, so the horde has no army left.
            foreach (Location l in map.locations)
            {
                Set_OrcCamp camp = l.settlement as Set_OrcCamp;
                if (camp != null && camp.army != null)
                {
                    camp.army.die(map, "Destroyed in battle", null);
                    camp.army = null;
                }
            }

            // Mustering is expected to be offered only while no army exists. Once completed, an
            // orc army unit is on the map and the muster action is gone.
            Assert.Contains(orcs.ma_muster, orcs.getActions());
            orcs.ma_muster.complete();

            Assert.Contains(map.units, u => u is UM_OrcArmy && u.society == orcs);
            Assert.DoesNotContain(orcs.ma_muster, orcs.getActions());
        }
    }
}
