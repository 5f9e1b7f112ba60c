using Assets.Code;
using Assets.Code.Intents;
using Xunit;

namespace Game.Tests
{
    /// <summary>The console's automatic play: the game plays the god's agents.</summary>
    public class AutoTests : GameTest
    {
        /// <summary>
        /// A new game with the popups of its start dismissed, turned automatic from the console,
        /// with the console's own confirmation dismissed too.
        /// </summary>
        private static Map automaticGame()
        {
            Map map = MapGenTests.generate(7, new God_Snake());
            dismissAll(map.world.ui);
            Cheat.takeCommand(map, "automatic");
            Assert.True(map.automatic);
            Assert.False(map.world.displayMessages);
            map.world.ui.removeBlocker(map.world.ui.blocker);
            return map;
        }

        [Fact]
        public void automatic_recruitsAgentsAndSetsThemToChallenges_withoutPopups_untilTurnedOff()
        {
            Map map = automaticGame();
            int agents = map.units.FindAll(u => u.isCommandable()).Count;

            Cheat.takeCommand(map, "skip 50");

            Assert.Equal(50, map.turn);
            // Recruited up to the slots the seals allow, with a point still in the bank.
            Assert.True(map.overmind.agents.Count > agents);
            Assert.True(map.overmind.availableEnthrallments > 0);
            Assert.Equal(map.overmind.getAgentCap(), map.overmind.nEnthralled);
            Assert.Contains(map.overmind.agents, u => u is UAE && u.task is Task_PerformChallenge);
            Assert.Null(map.world.ui.blocker);
            Assert.Empty(map.world.ui.blockerQueue);

            Cheat.takeCommand(map, "automatic");
            Assert.True(map.world.displayMessages);
            map.world.ui.removeBlocker(map.world.ui.blocker);
            UA idle = (UA)map.overmind.agents.Find(u => u is UA);
            idle.task = null;
            map.turnTick();
            Assert.Null(idle.task);
        }

        [Fact]
        public void aCacheDroppedInAutomaticPlay_opensNoTradeScreen()
        {
            Map map = automaticGame();
            UA agent = (UA)map.units.Find(u => u is UAE_Supplicant);
            agent.person.gold = 10;
            agent.task = new Task_PerformChallenge(agent.rituals.Find(r => r is Rt_DropCache));

            for (int turn = 0; turn < 3; turn++)
            {
                map.turnTick();
            }

            Assert.Null(agent.task);
            Assert.Null(map.world.ui.blocker);
            Assert.Empty(map.world.ui.blockerQueue);
        }

        [Fact]
        public void aFullyEnshadowedHero_isCorruptedBeforeAnyNewAgent_andArcaneKnowledgeTurnsTheSideToMagic()
        {
            Map map = automaticGame();
            // Not the Chosen One, whose shadow is cleared every turn.
            UAG hero = (UAG)map.units.Find(u => u is UAG && !u.isDead && !u.person.traits.Exists(t => t is T_ChosenOne));
            hero.person.shadow = 1;
            // As a secret learnt gives it.
            hero.person.receiveTrait(new T_ArcaneKnowledge());
            int points = map.overmind.availableEnthrallments;

            map.turnTick();

            Assert.True(hero.corrupted);
            Assert.Equal(points - 1, map.overmind.availableEnthrallments);
            Assert.Contains(hero, map.overmind.agents);
            Assert.Equal(Overmind_Automatic.aiMode.MAGIC, map.overmind.autoAI.currentMode);
        }
    }
}
