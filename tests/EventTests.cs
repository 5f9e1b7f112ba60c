using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Assets.Code;
using Xunit;

namespace Game.Tests
{
    public class EventTests
    {
        private static bool holds(string condition, EventContext ctx)
        {
            return EventRuntime.evaluate(EventParser.parse(condition), ctx);
        }

        [Fact]
        public void conditions_bindAsDocumented_andUnsetVariablesReadAsZero()
        {
            EventContext ctx = new EventContext();
            Assert.True(holds("2 + 3 % 2 == 3", ctx));
            Assert.True(holds("1 + 2 > 2 == true", ctx));
            Assert.True(holds("-2 < 1 && !false", ctx));
            Assert.False(holds("!(true || false) || 1 > 2", ctx));
            Assert.True(holds("never_set == 0 && 0.5 + 1 > 1", ctx));
        }

        [Fact]
        public void conditionWithSyntaxError_isRejectedByTheParser()
        {
            Assert.ThrowsAny<Exception>(() => EventParser.parse("person.gold >"));
            Assert.ThrowsAny<Exception>(() => EventParser.parse("(1 < 2"));
            Assert.ThrowsAny<Exception>(() => EventParser.parse("1 < 2 3"));
            Assert.ThrowsAny<Exception>(() => EventParser.parse("army.size > 2"));
            Assert.ThrowsAny<Exception>(() => EventParser.parse("1 <= 2"));
        }

        [Fact]
        public void shippedData_holdsEveryEventTheCodeAsksFor_withKnownCommands()
        {
            string before = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
            string dir = Path.Combine(Path.GetTempPath(), "events-" + Guid.NewGuid());
            try
            {
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
                EventManager.load();
            }
            finally
            {
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", before);
                Directory.Delete(dir, true);
            }

            string[] fixedIds = { "anw.modifierMadnessCrisis", "anw.modifierUnrestCrisis", "anw.modifierOphanimCrisis", "anw.modifierDeathCrisis",
                "anw.deepOneSanctum", "anw.deepOneCurse", "anw.vinervaGiftAccepted", "anw.darkCoronation", "anw.firstDaughter1",
                "anw.cursedVengeance1", "anw.cursedVengeance2", "anw.harvesterDeath", "anw.postEventTest" };
            foreach (string id in fixedIds)
            {
                Assert.True(EventManager.events.ContainsKey(id), id);
            }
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
                if (e.data.id.Contains("exploreGeneric")) Assert.Equal(EventData.Type.INERT, e.type);
                if (e.data.id.Contains("moveEntranceEvent")) Assert.Equal(EventData.Type.MOVE, e.type);
                kinds.Add(e.type);
            }
            Assert.Contains(EventData.Type.MIDCHALLENGE, kinds);
            Assert.Contains(EventData.Type.DEATH, kinds);
            Assert.True(EventManager.loadedModImages.ContainsKey("default.icon_daughter_shadow.png"));

            // A misspelt command would only fail when the player picks the option.
            IDictionary commands = (IDictionary)typeof(EventRuntime).GetField("properties", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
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
    }
}
