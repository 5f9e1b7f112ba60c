/*
 * Checks what a turn tick does on a seed 7 map built by MapGenTests.generate, which ends with
 * burn-in. It covers the state at turn 0, property charge and influences, a town falling into
 * ruins, shadow spreading and being blocked by wards, idle agent messages, and victory once no
 * human nation is left. Tests set up a situation directly, tick, and assert, mostly with
 * displayMessages switched off. Dispose clears the static victory flag, since a victory reached
 * here can set it.
 */
using System;
using System.Collections.Generic;
using Assets.Code;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The end of a turn, and burn-in, on a seeded new game.</summary>
    public class TurnTests : GameTest
    {
        public override void Dispose()
        {
            base.Dispose();
            World.victory_snake = false;
        }

        /// <summary>
        /// A new game as the new-game screen makes it: new Map(world, god, options), then gen(),
        /// which ends with burn-in.
        /// </summary>
        private static Map newGame()
        {
            return MapGenTests.generate(7, new God_Snake());
        }

        private static UA agent(Map map)
        {
            // Returns the first commandable unit in map order, cast to UA, or null when none is
            // commandable.
            foreach (Unit u in map.units)
            {
                if (u.isCommandable())
                {
                    return (UA)u;
                }
            }
            return null;
        }

        /// <summary>
        /// The pop-ups showing and waiting their turn.
        /// </summary>
        private static List<T> popups<T>(Map map) where T : Component
        {
            // Copies the queue before adding the current blocker, so the live queue is not
            // changed. The blocker may be null, and the loop skips it.
            List<GameObject> all = new List<GameObject>(map.world.ui.blockerQueue);
            all.Add(map.world.ui.blocker);
            List<T> found = new List<T>();
            foreach (GameObject g in all)
            {
                // The null check uses Unity's ==, so destroyed popups are skipped as well.
                if (g != null && g.GetComponent<T>() != null)
                {
                    found.Add(g.GetComponent<T>());
                }
            }
            return found;
        }

        [Fact]
        public void newGame_burnsInTheWorldsHistory_thenStartsPlayAtTurnZero()
        {
            Map map = newGame();

            Assert.True(map.burnInComplete);
            Assert.Equal(0, map.turn);
            // Counts the human settlements owned by a society and totals their population, noting
            // whether any moved away from city_popMin during burn-in.
            int nHuman = 0;
            double pop = 0;
            bool changed = false;
            foreach (Location l in map.locations)
            {
                if (l.soc is Society && l.settlement != null && l.settlement.isHuman)
                {
                    nHuman++;
                    SettlementHuman sh = (SettlementHuman)l.settlement;
                    pop += sh.population;
                    changed |= sh.population != map.param.city_popMin;
                }
            }
            Assert.True(nHuman > 0);
            // The overmind's starting count and starting population must match this count and
            // total.
            Assert.Equal(nHuman, map.overmind.nStartingHumanSettlements);
            Assert.Equal(pop, map.overmind.startingPop);
            Assert.True(changed);
            Assert.Contains(map.locations, l => l.settlement is Set_TombOfGods);
            Assert.NotNull(agent(map));
            UA chosenOne = map.awarenessManager.getChosenOne();
            // The chosen one is not commandable by the player and carries the T_ChosenOne trait.
            Assert.False(chosenOne.isCommandable());
            Assert.Contains(chosenOne.person.traits, t => t is T_ChosenOne);
            // What happened during burn-in is not news on the first turn.
            Assert.Empty(map.turnMessages);
            Assert.Empty(map.turnUnifiedMessages);
        }

        [Fact]
        public void turnTick_advancesTheTurn_andEachPropertysChargeMovesByItsInfluences()
        {
            Map map = newGame();
            map.world.displayMessages = false;
            Location wild = map.locations.Find(l => !l.isOcean && l.settlement == null && l.soc == null);
            Property.addToProperty("Riots", Property.standardProperties.UNREST, 40, wild);
            // The 40 points of unrest create a property on the location, which is then found in
            // its list.
            Property unrest = wild.properties.Find(p => p is Pr_Unrest);
            // Faith with no human settlement to hold it removes itself while the properties tick.
            Pr_Opha_Faith faith = new Pr_Opha_Faith(wild);
            wild.properties.Add(faith);

            for (int i = 0; i < 3; i++)
            {
                map.turnTick();
            }

            Assert.Equal(3, map.turn);
            // +40 from the riots on the first turn, and -1 a turn from the unrest's own decay.
            Assert.Equal(37.0001, unrest.charge, 6);
            // The last tick's delta is the decay alone, and the riots' influence has moved from
            // influences to lastTurnInfluences.
            Assert.Equal(-1, unrest.deltaCharge);
            Assert.Single(unrest.lastTurnInfluences);
            Assert.Empty(unrest.influences);
            Assert.DoesNotContain(faith, wild.properties);
        }

        [Fact]
        public void aSettlementThatLosesItsPeople_fallsIntoRuin_keepingOnlyWhatOutlastsRuin()
        {
            Map map = newGame();
            map.world.displayMessages = false;
            Location loc = map.locations.Find(l => l.settlement is Set_MinorHuman && l.soc is Society);
            SettlementHuman town = (SettlementHuman)loc.settlement;
            Person ruler = town.ruler;
            // A population of 3, together with the heat and riots below, is expected to empty the
            // town in one tick.
            town.population = 3;
            // Far too hot for anyone to live there.
            loc.hex.transientTempDelta = 10;
            Property.addToProperty("Riots", Property.standardProperties.UNREST, 40, loc);

            map.turnTick();

            Assert.IsType<Set_CityRuins>(loc.settlement);
            Assert.True(ruler.isDead);
            // Unrest does not outlast the ruin, while a death property is expected to appear.
            Assert.DoesNotContain(loc.properties, p => p is Pr_Unrest);
            Assert.Contains(loc.properties, p => p is Pr_Death);
        }

        [Fact]
        public void shadow_flowsFromAnEnshadowedSettlementIntoTheOneBesideIt_butNotThroughAFullWard()
        {
            Map map = newGame();
            map.world.displayMessages = false;
            // Finds a human settlement with a human neighbour; that neighbour is then made fully
            // enshadowed.
            Location next = map.locations.Find(l => l.settlement is SettlementHuman && Array.Exists(l.getNeighbours(), n => n.settlement is SettlementHuman));
            Location dark = Array.Find(next.getNeighbours(), n => n.settlement is SettlementHuman);
            dark.settlement.shadow = 1;
            Settlement town = next.settlement;
            Assert.Equal(0, town.shadow);
            // The gain is computed before the tick to show that shadow would flow in.
            Assert.True(town.computeShadowGain(null) > 0);

            map.turnTick();

            Assert.True(town.shadow > 0);
            // A single-shot ward of 100 is then expected to bring the computed gain to 0.
            Property.addToPropertySingleShot("Wards", Property.standardProperties.WARD, 100, next);
            Assert.Equal(0, town.computeShadowGain(null));
        }

        [Fact]
        public void agentMovesSpentInThePlayersTurn_silenceItsIdleMessage_andAreClearedByTheTurn()
        {
            Map map = newGame();
            UA supplicant = agent(map);
            // A suppressed type is still listed with last turn's messages, but does not pop up.
            map.suppressedMessageTypes.Add(UnifiedMessage.messageType.AGENT_IDLE);
            // One idle turn with a move already taken: the spent move is expected to keep the idle
            // message away, and the tick to reset movesTaken to 0.
            supplicant.turnsIdle = 1;
            supplicant.movesTaken = 1;

            map.turnTick();

            Assert.Equal(0, supplicant.movesTaken);
            Assert.DoesNotContain(map.turnUnifiedMessages, m => m.msgType == UnifiedMessage.messageType.AGENT_IDLE);

            // Six idle turns are expected to bring the message. Since its type is suppressed, it
            // is listed but does not appear among the popups.
            supplicant.turnsIdle = 6;
            map.turnTick();

            Assert.Contains(map.turnUnifiedMessages, m => m.msgType == UnifiedMessage.messageType.AGENT_IDLE);
            Assert.Empty(popups<PopupMsgUnified>(map));
        }

        [Fact]
        public void withNoHumanNationLeft_theTurnEndsTheGameInVictory()
        {
            Map map = newGame();
            map.world.displayMessages = false;
            // Taking the society away from every human settlement leaves no human nation.
            foreach (Location l in map.locations)
            {
                if (l.settlement is SettlementHuman)
                {
                    l.soc = null;
                }
            }

            map.turnTick();

            Assert.True(map.overmind.endOfGameAchieved);
            // Exactly one victory popup is expected across the blocker and its queue.
            Assert.StartsWith("Victory", Assert.Single(popups<PopupVictory>(map)).text.text);
        }
    }
}
