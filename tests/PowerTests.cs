/*
 * Casts god powers through the UI as a player would and checks each power's effect, its cost and
 * the popups it opens. pick presses the Powers button and the row with the power's label, target
 * clicks a hex until the wanted location or unit is selected, and confirm presses the targeting
 * panel's confirm button. Each test starts a new game with one god and sets power, broken seals or
 * the target's state before casting. World.demo and World.victory_snake are static, so their
 * values are saved when the test object is built and put back in Dispose, keeping one test's
 * unlock from reaching the next.
 */
using System;
using Assets.Code;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Casting god powers: the powers popup, the targeting panel, and the choices a power opens.</summary>
    public class PowerTests : GameTest
    {
        /// <summary>
        /// Field initializers run before the constructor body, so these hold the values from before
        /// any newGame changes them.
        /// </summary>
        private readonly bool demo = World.demo;
        private readonly bool victorySnake = World.victory_snake;

        public PowerTests()
        {
            start();
        }

        public override void Dispose()
        {
            World.demo = demo;
            World.victory_snake = victorySnake;
            base.Dispose();
        }

        /// <summary>
        /// A new game with the god (its entry in the main menu is named after its class); the popups of its start are dismissed.
        /// The gods the trial locks are reached with the trial off and the victory that unlocks them.
        /// </summary>
        private Map newGame(string god, bool locked)
        {
            if (locked)
            {
                // Static flags that unlock the gods the trial locks; Dispose restores them.
                World.demo = false;
                World.victory_snake = true;
            }
            // Transform.Find looks up the menu entry by its child name, which is the god's class
            // name.
            newGame(world.ui.uiMainMenu.godList.Find(god).GetComponent<Button>(), "7");
            dismissAll(world.ui);
            Runtime.frame();
            return world.map;
        }

        /// <summary>As the host presses a button: only an interactable one takes the click.</summary>
        private static void press(Button b)
        {
            // A disabled or hidden button is skipped with no error, but a frame still runs, so a
            // test can press and then check that nothing happened.
            if (b.interactable && b.gameObject.activeInHierarchy)
            {
                b.onClick.Invoke();
            }
            Runtime.frame();
        }

        private Button labelled(GameObject parent, string label)
        {
            foreach (Button b in parent.GetComponentsInChildren<Button>())
            {
                // The first button whose child Text matches wins; with no match the result is
                // null.
                if (b.GetComponentInChildren<Text>().text == label) return b;
            }
            return null;
        }

        /// <summary>The Powers button, then the power's row.</summary>
        private void pick(string power)
        {
            press(world.ui.uiLeftPrimary.powerButton);
            press(labelled(world.ui.blocker, power));
        }

        /// <summary>Clicks on the hex until it has the target selected: the location, or one of its units.</summary>
        private void target(Location loc, Unit unit = null)
        {
            do
            {
                // Repeated clicks on one hex move the selection between the location and the units
                // on it; the loop ends once both the hex and the unit match, with a null unit
                // meaning the location itself.
                click(loc.hex, 0);
            } while (GraphicalMap.selectedHex != loc.hex || GraphicalMap.selectedUnit != unit);
        }

        private void confirm()
        {
            press(world.ui.uiTopRight.selectConfirm.GetComponentInChildren<Button>());
        }

        [Fact]
        public void cloudSenses_onAHeroAtAChallenge_spendsThePower_andThenItsRowTakesNoClick()
        {
            Map map = newGame("God_Snake", false);
            P_CloudSenses power = (P_CloudSenses)map.overmind.god.powers.Find(p => p is P_CloudSenses);
            // The first unit the power accepts; the cast below takes for granted that it is
            // performing a challenge.
            Unit hero = map.units.Find(u => power.validTarget(u));
            Task_PerformChallenge task = (Task_PerformChallenge)hero.task;
            double progress = task.progress;

            pick("Cloud Senses");
            Assert.Equal("Casting: Cloud Senses", world.ui.uiTopRight.selectorTitle.text);
            target(hero.location);
            // Targeting the location alone is refused and hides the confirm button.
            Assert.StartsWith("INVALID: ", world.ui.uiTopRight.selectorDesc.text);
            Assert.False(world.ui.uiTopRight.selectConfirm.activeSelf);
            target(hero.location, hero);
            Assert.Equal("Target: " + hero.getName(), world.ui.uiTopRight.selectorTarget.text);
            confirm();

            // The hit comes off the challenge's progress and is floored at 0: progress 5 with a
            // hit of 8 leaves 0.
            Assert.Equal(Math.Max(0, progress - map.param.power_cloudSenseHit), task.progress);
            Assert.Equal(0, map.overmind.power);
            Assert.Null(world.selector);
            Assert.False(world.ui.uiTopRight.selectorBox.activeSelf);
            // With no power left the row takes no click, so no selector opens.
            pick("Cloud Senses");
            Assert.Null(world.selector);
        }

        [Fact]
        public void devilFindsWork_cancelledRefunds_andAChosenTagIsDisliked()
        {
            Map map = newGame("God_LaughingKing", true);
            // Seals exactly at the unlock count make the power available.
            map.overmind.sealsBroken = map.param.power_devilMakesWorkUnlock;
            map.overmind.power = 2;
            UA agent = (UA)map.units.Find(u => u.isCommandable());

            pick("The Devil Finds Work...");
            target(agent.location, agent);
            confirm();
            // The cost is taken on confirm, before a tag is chosen.
            Assert.Equal(2 - map.param.power_devilMakesWorkCost, map.overmind.power);
            PopupScrollSet choices = world.ui.blocker.GetComponent<PopupScrollSet>();
            Assert.Equal("Choose a tag to make " + agent.person.getName() + " dislike", choices.body.text);
            press(choices.bDismiss);
            // Dismissing the choice hands the cost back.
            Assert.Equal(2, map.overmind.power);

            pick("The Devil Finds Work...");
            target(agent.location, agent);
            confirm();
            choices = world.ui.blocker.GetComponent<PopupScrollSet>();
            string first = choices.content.GetComponentInChildren<UIE_SelectableText>().body.text;
            press(labelled(choices.gameObject, first));
            // The chosen tag is added at the end of the person's dislikes.
            Assert.Equal(first, Tags.getName(agent.person.hates[agent.person.hates.Count - 1]));
            Assert.Equal(2 - map.param.power_devilMakesWorkCost, map.overmind.power);
            Assert.StartsWith(agent.person.getName() + " now dislikes " + first, world.ui.blocker.GetComponent<PopupMsg>().text.text);
        }

        [Fact]
        public void heartOfTheForest_isFreeAtFirst_andPlantsAHeart()
        {
            Map map = newGame("God_Vinerva", true);
            God_Vinerva god = (God_Vinerva)map.overmind.god;
            Power power = god.powers.Find(p => p is P_Vinerva_HeartOfForest);
            // An empty location the power accepts, so a settlement appears only through the cast.
            Location loc = map.locations.Find(l => power.validTarget(l) && l.settlement == null);
            double before = map.overmind.power;

            pick("Heart of the Forest");
            target(loc);
            confirm();

            Assert.Contains(loc.index, god.hearts);
            Assert.Contains(loc.settlement.subs, s => s is Sub_Vinerva_HeartOfForest);
            // Power unchanged shows the first heart cost nothing; the cost afterwards is 1.
            Assert.Equal(before, map.overmind.power);
            Assert.Equal(1, power.getCost());
        }

        [Fact]
        public void peaceLilies_nearAHeart_growAtFullCharge()
        {
            Map map = newGame("God_Vinerva", true);
            God_Vinerva god = (God_Vinerva)map.overmind.god;
            Power heart = god.powers.Find(p => p is P_Vinerva_HeartOfForest);
            // Cast directly, not through the UI, to put a heart on the map before the lily targets
            // are searched.
            heart.cast(map.locations.Find(l => heart.validTarget(l) && l.settlement == null));
            Power power = god.powers.Find(p => p is P_Vinerva_Tempt_PeaceLily);
            Location loc = map.locations.Find(l => power.validTarget(l));
            map.overmind.sealsBroken = map.param.power_vinvervaPeaceReq;
            // Exactly the cost, so ending at 0 shows the full cost was charged.
            map.overmind.power = power.getCost();

            pick("Grove of Peace Lillies");
            target(loc);
            confirm();

            Assert.Equal(100, loc.properties.Find(p => p is Pr_Vinverva_Peace).charge);
            Assert.Equal(0, map.overmind.power);
        }

        [Fact]
        public void startFaith_onAnInfiltratedSettlement_plantsTheFaith()
        {
            Map map = newGame("God_Ophanim", true);
            Location loc = map.locations.Find(l => l.settlement is SettlementHuman);
            // Half infiltrated, which the power accepts as a target.
            loc.settlement.infiltration = 0.5;
            map.overmind.power = map.param.power_opha_faithCost;

            pick("Start Faith");
            target(loc);
            confirm();

            Assert.Equal(1, loc.properties.Find(p => p is Pr_Opha_Faith).charge);
            Assert.Equal(0, map.overmind.power);
        }

        [Fact]
        public void callOfTheMountain_sendsACrowdFromAnInfluencedSettlement()
        {
            Map map = newGame("God_Mammon", true);
            Power power = map.overmind.god.powers.Find(p => p is P_CallOfTheMountain);
            Location loc = map.locations.Find(l => power.validTarget(l));
            SettlementHuman sh = (SettlementHuman)loc.settlement;
            int pop = sh.population;
            map.overmind.power = power.getCost();

            pick("Call of the Mountain");
            target(loc);
            confirm();

            UM_LuredCrowd crowd = (UM_LuredCrowd)loc.units.Find(u => u is UM_LuredCrowd);
            // The share leaving is truncated by the int cast: population 37 with a share of 0.25
            // sends 9 and leaves 28.
            Assert.Equal(pop - (int)(pop * map.param.power_callOfTheMountainPercentage), sh.population);
            Assert.Contains(crowd, map.units);
            Assert.Equal(0, map.overmind.power);
        }
    }
}
