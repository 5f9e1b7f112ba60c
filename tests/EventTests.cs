/*
 * Checks the event system in layers: the condition language, parsed by EventParser and evaluated
 * by EventRuntime against an EventContext; the loading of shipped and modded event files by
 * EventManager; and events that pop in play from exploring, long challenges and moves. loadShipped
 * points UNITY_PERSISTENT_DATA_PATH at a throwaway folder for the length of EventManager.load, so
 * the only mods it finds are those the test writes. It then restores the variable and deletes the
 * folder, even if loading throws. The play tests build a map with newGame, which runs the first
 * frame and clears popups before loading events, then read the popup left on ui.blocker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Assets.Code;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class EventTests : GameTest
    {
        /// <summary>
        /// The game's load, with the save folder in a fresh place holding only the given mods.
        /// </summary>
        private static void loadShipped(Dictionary<string, string> modFiles = null)
        {
            // The previous value, the data folder GameTest set for this test, is kept so the
            // finally block can put it back.
            string before = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
            // A Guid in the name keeps each call's folder apart from every other.
            string dir = Path.Combine(Path.GetTempPath(), "events-" + Guid.NewGuid());
            try
            {
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
                if (modFiles != null)
                {
                    foreach (KeyValuePair<string, string> f in modFiles)
                    {
                        // Keys are paths relative to the mods folder, such as testMod/a.event; the
                        // folder is asked for only after the variable changes, so whatever it
                        // derives from that variable lies inside the temporary folder.
                        string path = Path.Combine(EventManager.getModsFolder(), f.Key);
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        File.WriteAllText(path, f.Value);
                    }
                }
                // Loading runs inside try, so the variable is restored and the folder removed even
                // when it throws.
                EventManager.load();
            }
            finally
            {
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", before);
                Directory.Delete(dir, true);
            }
        }

        private static bool holds(string condition, EventContext ctx)
        {
            // Each call parses the condition anew and evaluates it against the given context.
            return EventRuntime.evaluate(EventParser.parse(condition), ctx);
        }

        [Fact]
        public void conditions_bindAsDocumented_andUnsetVariablesReadAsZero()
        {
            EventContext ctx = new EventContext();
            // % binds tighter than +: 3 % 2 is 1 and 2 + 1 is 3; if + came first, 5 % 2 would give
            // 1 and the check would fail.
            Assert.True(holds("2 + 3 % 2 == 3", ctx));
            // Arithmetic, then comparison, then equality: 1 + 2 is 3, 3 > 2 is true, and true ==
            // true holds.
            Assert.True(holds("1 + 2 > 2 == true", ctx));
            Assert.True(holds("-2 < 1 && !false", ctx));
            // !(true || false) is false and 1 > 2 is false, so the whole expression is false,
            // which also shows > binding tighter than ||.
            Assert.False(holds("!(true || false) || 1 > 2", ctx));
            // A variable never assigned reads as 0, and decimals take part in arithmetic.
            Assert.True(holds("never_set == 0 && 0.5 + 1 > 1", ctx));
        }

        [Fact]
        public void conditionWithSyntaxError_isReportedAndNotLoaded_whileAModsOtherEventsLoad()
        {
            Dictionary<string, string> mod = new Dictionary<string, string>();
            // One valid event, one whose comparison lacks its right side, and one reusing the
            // shipped id anw.darkCoronation to override its title.
            mod["testMod/a.event"] = "id: test.good\nconditional: unit.menace > 3\noption: Fine\n\nid: test.broken\nconditional: unit.menace >\noption: Fine\n"
                + "id: anw.darkCoronation\ntitle: Overridden\noption: Fine\n";
            // An empty .png in the mod is enough for it to be registered as an image, keyed as the
            // mod name, a dot, then the file name.
            mod["testMod/pic.png"] = "";
            // Console output is captured during the load so the report of the broken event can be
            // checked; the original writer is restored in finally.
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                loadShipped(mod);
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("test.broken", log.ToString());
            Assert.True(EventManager.events.ContainsKey("test.good"));
            // The broken event is left out while the mod's other events still load, and the mod's
            // version of the shipped event replaces it.
            Assert.False(EventManager.events.ContainsKey("test.broken"));
            Assert.Equal("Overridden", EventManager.events["anw.darkCoronation"].data.title);
            Assert.True(EventManager.loadedModImages.ContainsKey("testMod.pic.png"));

            // Each string is malformed in its own way: a dangling operator, an unclosed
            // parenthesis, a trailing token, a path rooted at army, and the <= operator; the
            // parser must reject all five.
            Assert.ThrowsAny<Exception>(() => EventParser.parse("person.gold >"));
            Assert.ThrowsAny<Exception>(() => EventParser.parse("(1 < 2"));
            Assert.ThrowsAny<Exception>(() => EventParser.parse("1 < 2 3"));
            Assert.ThrowsAny<Exception>(() => EventParser.parse("army.size > 2"));
            Assert.ThrowsAny<Exception>(() => EventParser.parse("1 <= 2"));
        }

        [Fact]
        public void shippedData_holdsEveryEventTheCodeAsksFor_withKnownCommands()
        {
            loadShipped();
            // Ids the code asks for by name; each assert carries the id as its message, so a
            // failure names the missing event.
            string[] fixedIds = { "anw.modifierMadnessCrisis", "anw.modifierUnrestCrisis", "anw.modifierOphanimCrisis", "anw.modifierDeathCrisis",
                "anw.deepOneSanctum", "anw.deepOneCurse", "anw.vinervaGiftAccepted", "anw.darkCoronation", "anw.firstDaughter1",
                "anw.cursedVengeance1", "anw.cursedVengeance2", "anw.harvesterDeath", "anw.postEventTest" };
            foreach (string id in fixedIds)
            {
                Assert.True(EventManager.events.ContainsKey(id), id);
            }
            // Two sides, four outcomes and two endings give 16 combat ids, for example
            // anw.combatOrcDefeatDefendingLethal.
            foreach (string side in new[] { "combat", "combatOrc" })
            {
                foreach (string outcome in new[] { "VictoryAttacking", "VictoryDefending", "DefeatAttacking", "DefeatDefending" })
                {
                    Assert.True(EventManager.events.ContainsKey("anw." + side + outcome + "Retreat"));
                    Assert.True(EventManager.events.ContainsKey("anw." + side + outcome + "Lethal"));
                }
            }
            List<EventData.Type> kinds = new List<EventData.Type>();
            foreach (EventManager.ActiveEvent e in EventManager.events.Values)
            {
                // Events are typed by their id: any id containing exploreGeneric must be INERT,
                // and any containing moveEntranceEvent must be MOVE.
                if (e.data.id.Contains("exploreGeneric")) Assert.Equal(EventData.Type.INERT, e.type);
                if (e.data.id.Contains("moveEntranceEvent")) Assert.Equal(EventData.Type.MOVE, e.type);
                kinds.Add(e.type);
            }
            // The collected types must include at least one MIDCHALLENGE event and one DEATH
            // event.
            Assert.Contains(EventData.Type.MIDCHALLENGE, kinds);
            Assert.Contains(EventData.Type.DEATH, kinds);
            Assert.True(EventManager.loadedModImages.ContainsKey("default.icon_daughter_shadow.png"));

            // A misspelt command would only fail when the player picks the option.
            IDictionary commands = (IDictionary)typeof(EventRuntime).GetField("properties", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // EventRuntime's private static properties field is read by reflection as a dictionary
            // keyed by command name; every effect of every option must name one of its keys, and
            // the message gives the event id and the command.
            foreach (EventManager.ActiveEvent e in EventManager.events.Values)
            {
                foreach (EventData.Option o in e.data.options)
                {
                    foreach (EventData.Effect eff in o.effects)
                    {
                        Assert.True(commands.Contains(eff.command), e.data.id + ": " + eff.command);
                    }
                }
            }
        }

        [Fact]
        public void locationContext_readsFieldsAndVariables_andEffectsChangeTheWorld()
        {
            // A generated map without a started World is enough for contexts and effects.
            Map map = MapGenTests.generate(7, new God_Snake());
            Location loc = map.locations.Find(l => l.person() != null);
            EventContext ctx = EventContext.withLocation(map, loc);
            // The ruler's shadow is zeroed so the effect's result can be checked exactly.
            ctx.person.shadow = 0;
            // world.turn > -1 holds on any turn, so that part only checks that the world field
            // resolves.
            Assert.True(holds("person.is_ruler && location.location_index == " + loc.index + " && world.turn > -1", ctx));

            // Applying the effect with argument 20 to a shadow of 0 makes the condition read
            // person.shadow as 20.
            EventRuntime.evaluate(new EventData.Effect { command = "LOCATION_RULER_GAIN_SHADOW", argument = "20" }, ctx);
            Assert.True(holds("person.shadow == 20", ctx));

            // Person variables are stored as strings; the string 3 is read as the number 3 in
            // conditions.
            ctx.person.eventState.variables["vow"] = "3";
            Assert.True(holds("vow + 1 == 4 && vow > 2", ctx));
            // An unknown command throws instead of being skipped.
            Assert.ThrowsAny<Exception>(() => EventRuntime.evaluate(new EventData.Effect { command = "NO_SUCH_COMMAND" }, ctx));
        }

        /// <summary>
        /// A map on a started World (its first frame run, the popups it opened dismissed), with
        /// the shipped events loaded.
        /// </summary>
        private static Map newGame()
        {
            Map map = MapGenTests.generate(7, new God_Snake());
            Runtime.frame();
            dismissAll(map.world.ui);
            loadShipped();
            return map;
        }

        private static UAE_Warlock agentAtRuins(Map map)
        {
            // The warlock is placed at the first ancient-ruins location on the map and added to
            // both unit lists.
            Location loc = map.locations.Find(l => l.settlement is Set_AncientRuins);
            UAE_Warlock agent = new UAE_Warlock(loc, map.soc_dark);
            loc.units.Add(agent);
            map.units.Add(agent);
            return agent;
        }

        [Fact]
        public void exploringRuins_popsAnExploreEvent_andTheChosenOptionApplies()
        {
            Map map = newGame();
            UAE_Warlock agent = agentAtRuins(map);
            // The ruins sub is taken to be the settlement's first sub.
            Sub_AncientRuins ruins = (Sub_AncientRuins)agent.location.settlement.subs[0];
            int explored = ruins.exploration;

            // Completing the explore challenge opens an event popup on the blocker, expected to be
            // a generic explore event.
            ruins.explore.complete(agent);
            PopupEvent popup = map.world.ui.blocker.GetComponent<PopupEvent>();
            Assert.Contains("exploreGeneric", popup.data.id);
            // Clicking the first option and running a frame applies it: exploration rises by one
            // and the popup closes.
            popup.options.transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
            Runtime.frame();

            Assert.Equal(explored + 1, ruins.exploration);
            Assert.True(map.world.ui.blocker == null);
        }

        [Fact]
        public void midChallengeEvent_popsOnTheTenthTurn_onlyWhenTheOptionIsOn()
        {
            Map map = newGame();
            UAE_Warlock agent = agentAtRuins(map);
            Task_PerformChallenge task = new Task_PerformChallenge(((Sub_AncientRuins)agent.location.settlement.subs[0]).explore);
            agent.task = task;
            // With turnsTaken at 9 this tick is the tenth turn, but with opt_evMidCh off no popup
            // may open.
            task.progress = 1;
            task.turnsTaken = 9;
            map.opt_evMidCh = false;
            task.turnTick(agent);
            Assert.True(map.world.ui.blocker == null);

            // Nineteen turns taken make this tick the twentieth, and with the option on it must
            // open a MIDCHALLENGE event.
            task.turnsTaken = 19;
            map.opt_evMidCh = true;
            task.turnTick(agent);
            Assert.Equal(EventData.Type.MIDCHALLENGE, EventManager.events[map.world.ui.blocker.GetComponent<PopupEvent>().data.id].type);
        }

        [Fact]
        public void moveEvent_popsOnAStepOntoTheEntrance_onlyWhenTheEventsOptionIsOn()
        {
            Map map = newGame();
            // The entrance is a location whose first sub is a Sub_Wonder_Doorway; the agent starts
            // on its first neighbour.
            Location entrance = map.locations.Find(l => l.settlement != null && l.settlement.subs.Count > 0 && l.settlement.subs[0] is Sub_Wonder_Doorway);
            Location before = entrance.getNeighbours()[0];
            UAE_Warlock agent = new UAE_Warlock(before, map.soc_dark);
            before.units.Add(agent);
            map.units.Add(agent);

            // With opt_eventsMain off, the step onto the entrance moves the agent but opens
            // nothing.
            map.opt_eventsMain = false;
            map.moveTowards(agent, entrance);
            Assert.Same(entrance, agent.location);
            Assert.True(map.world.ui.blocker == null);

            // The agent steps back and the option is switched on, so the same step must now open
            // anw.moveEntranceEvent.
            map.moveTowards(agent, before);
            map.opt_eventsMain = true;
            map.moveTowards(agent, entrance);
            Assert.Equal("anw.moveEntranceEvent", map.world.ui.blocker.GetComponent<PopupEvent>().data.id);
        }
    }
}
