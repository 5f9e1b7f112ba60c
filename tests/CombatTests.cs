/*
 * Combat is tested through the interface. A hero is placed on the agent's location with an attack
 * task, and one end turn lets it engage the agent. The roster's Fight button then opens the duel
 * popup, whose step button is pressed until it reads End. The army test places two armies of
 * warring societies on one location and reads the battle popup. The last test calls the battle row
 * attack directly, with no interface.
 */
using System;
using System.Collections.Generic;
using Assets.Code;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Combat in the interface: a hero's attack fought through the roster's Fight button, and an army battle watched.</summary>
    public class CombatTests : GameTest
    {
        private readonly Map map;
        private readonly UA agent;

        public CombatTests()
        {
            start();
            map = newGame(godEntry("She Who Will Feast"), "7");
            // The agent is the first commandable unit of the new game; every test fights with it.
            agent = (UA)map.units.Find(u => u.isCommandable());
        }

        /// <summary>
        /// Popups are dismissed both before and after the end turn, so neither a start popup nor a
        /// turn's messages leave a blocker in the way of the next click.
        /// </summary>
        private void endTurn()
        {
            dismissAll(world.ui);
            world.ui.uiInputs.endTurn();
            dismissAll(world.ui);
        }

        /// <summary>A hero hunting the player's agent reaches it in a turn and engages it, to be fought by the player.</summary>
        private UAG_Warrior heroAttacks()
        {
            Location city = map.locations.Find(l => l.settlement is SettlementHuman);
            // The hero is created at a human city's society, then moved by hand into the agent's
            // location list and the map's unit list so that the turn processes it.
            UAG_Warrior hero = new UAG_Warrior(city, (Society)city.soc);
            hero.location = agent.location;
            agent.location.units.Add(hero);
            map.units.Add(hero);
            hero.task = new Task_AttackUnit(hero, agent);
            endTurn();
            return hero;
        }

        private UIE_AgentRoster rosterRow()
        {
            return world.ui.uiLeftPrimary.uiAgentRoster.rosterElements.Find(r => r.agent == agent);
        }

        /// <summary>The step button pressed until it reads End; the popup is left open with the outcome decided.</summary>
        private PopupBattleAgent fight()
        {
            rosterRow().bFight.onClick.Invoke();
            PopupBattleAgent popup = world.ui.blocker.GetComponent<PopupBattleAgent>();
            Button step = popup.transform.Find("bStep").GetComponent<Button>();
            // The loop is capped at 100 presses, so a fight that never reaches End fails the next
            // assertion instead of looping forever.
            for (int i = 0; i < 100 && popup.buttonName.text != "End"; i++)
            {
                step.onClick.Invoke();
            }
            Assert.Equal("End", popup.buttonName.text);
            return popup;
        }

        [Fact]
        public void anAgentEngagedThisTurn_isRefusedOtherActions_untilTheFight()
        {
            UAG_Warrior hero = heroAttacks();
            Assert.True(rosterRow().bFight.gameObject.activeSelf);

            rosterRow().bAgent.onClick.Invoke();
            challengeRow(c => true).button.onClick.Invoke();

            Assert.Equal(agent.getName() + " is currently being attacked by " + hero.getName() + " and must resolve this combat before taking action.", world.ui.blocker.GetComponent<PopupMsg>().text.text);
            Assert.Null(agent.task);
        }

        [Fact]
        public void theFightButton_opensTheDuel_whichStepsToTheDefendersDeath_andTheEndAppliesIt()
        {
            // With one hit point, the defender dies within the duel.
            agent.hp = 1;
            UAG_Warrior hero = heroAttacks();

            PopupBattleAgent popup = fight();
            BattleAgents battle = popup.battle;

            Assert.Equal(hero.getName() + " attacking " + agent.getName(), popup.title.text);
            Assert.Equal(BattleAgents.OUTCOME_DEATH_DEF, battle.outcome);
            Assert.False(rosterRow().bFight.gameObject.activeSelf);
            // Pressing the step button once more, while it reads End, applies the outcome; the
            // frame then lets the popup's destroy take effect before the null check.
            click(popup, "bStep");
            Runtime.frame();
            Assert.True(popup == null);
            Assert.Same(hero, battle.victor);
            Assert.True(agent.isDead);
            Assert.DoesNotContain(agent, map.units);
            Assert.Equal(1, hero.person.statistic_kills);
        }

        [Fact]
        public void aHeroOutmatched_retreatsAtTheRoundsEnd_soOnlyEndIsOffered_andItFleesToANeighbour()
        {
            // Raising both hp and maxHp to 100 makes the hero the weaker side, so it retreats
            // instead of killing.
            agent.hp = agent.maxHp = 100;
            UAG_Warrior hero = heroAttacks();
            Location field = agent.location;

            PopupBattleAgent popup = fight();

            Assert.Equal(BattleAgents.OUTCOME_RETREAT_ATT, popup.battle.outcome);
            Assert.Equal(2, popup.battle.round);
            // Only End is offered, so the retreat control on the right is hidden.
            Assert.False(popup.retreatRight.gameObject.activeSelf);
            click(popup, "bStep");
            Assert.False(agent.isDead);
            Assert.Same(field, agent.location);
            // The hero flees to a neighbour of the field, while the agent stays where it was.
            Assert.Contains(hero.location, field.getNeighbours());
            Assert.Null(agent.engagedBy);
        }

        [Fact]
        public void anArmyInBattle_showsItsRound_inThePopupItsSeeBattleButtonOpens()
        {
            // Only societies whose capital is a human settlement are kept; socs[1] below throws if
            // fewer than two are found.
            List<Society> socs = new List<Society>();
            foreach (SocialGroup sg in map.socialGroups)
            {
                if (sg is Society s && s.getCapital() != null && s.getCapital().settlement is SettlementHuman) socs.Add(s);
            }
            Location field = socs[0].getCapital();
            UM_HumanArmy ours = new UM_HumanArmy(field, socs[0]);
            // Each new army is set to its full recomputed strength before the battle.
            ours.hp = ours.recomputeMaxHP();
            UM_HumanArmy theirs = new UM_HumanArmy(socs[1].getCapital(), socs[1]);
            theirs.hp = theirs.recomputeMaxHP();
            // Their army is built at its own capital but then placed on our capital, so the two
            // meet on one location.
            theirs.location = field;
            foreach (UM um in new UM[] { ours, theirs })
            {
                field.units.Add(um);
                map.units.Add(um);
            }
            map.declareWar(socs[1], socs[0], false);
            BattleArmy battle = null;
            // Up to ten turns are ended, and each turn re-reads the battle from our army's task,
            // until a battle exists that has logged at least one message.
            for (int i = 0; i < 10 && (battle == null || battle.messages.Count == 0); i++)
            {
                endTurn();
                battle = ours.task is Task_InBattle fighting ? fighting.battle : null;
            }

            GraphicalMap.selectedUnit = ours;
            // The army is selected and the views refreshed, so that the army panel and its See
            // Battle button match it.
            world.ui.checkData();
            world.ui.uiLeftPrimary.uiArmy.buttonSeeBattle.GetComponentInChildren<Button>().onClick.Invoke();

            PopupBattleArmy popup = world.ui.blocker.GetComponent<PopupBattleArmy>();
            Assert.Equal("Battle of " + field.getName(true), popup.title.text);
            // The popup shows one Text per battle message.
            Assert.Equal(battle.messages.Count, popup.col_msgs.GetComponentsInChildren<Text>().Length);
            Assert.Contains(Array.ConvertAll(popup.col_msgs.GetComponentsInChildren<Text>(), t => t.text), m => m.Contains(ours.getName() + " attacks " + theirs.getName() + " for "));
            // The column is chosen by the side our army is on, and its first viewer is expected to
            // be our army.
            UIE_HeroViewer side = (battle.attackers.Contains(ours) ? popup.col_atts : popup.col_defs).GetComponentInChildren<UIE_HeroViewer>();
            Assert.Equal(ours.getName(), side.title.text);
            Assert.Equal(ours.hp + "/" + ours.maxHp, side.task.text);
            // Our army has taken damage, so the shown hp is not simply the maximum.
            Assert.True(ours.hp < ours.maxHp);
            popup.bDismiss.onClick.Invoke();
            Assert.Null(world.ui.blocker);
        }

        [Fact]
        public void aMinionKilledInItsRow_doesNotStrikeBack()
        {
            Location city = map.locations.Find(l => l.settlement is SettlementHuman);
            UAG_Warrior hero = new UAG_Warrior(city, (Society)city.soc);
            // The battle is built directly; no turn or popup is involved.
            BattleAgents battle = new BattleAgents(agent, hero);
            agent.minions[0] = new M_Knight(map);
            hero.minions[0] = new M_Knight(map);
            // A knight with one hit point and no defence dies from the first blow in row 0.
            hero.minions[0].hp = 1;
            hero.minions[0].defence = 0;
            // The agent's knight hp is recorded before the attack, so that unchanged hp proves no
            // counter-strike.
            int hp = agent.minions[0].hp;

            battle.attackDownRow(0, agent, hero, null);

            Assert.True(hero.minions[0].hp <= 0);
            Assert.Equal(hp, agent.minions[0].hp);
        }
    }
}
