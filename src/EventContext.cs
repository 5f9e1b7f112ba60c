using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// What an event is about: the subjects its condition reads and its effects act on.
    /// </summary>
    public class EventContext
    {
        /// <summary>
        /// A person's event variables, kept between events. Options write them ("set" lines),
        /// conditions read them.
        /// </summary>
        public class State
        {
            public Dictionary<string, string> variables = new Dictionary<string, string>();

            public State()
            {
            }
        }
        public Location location;
        public Person person;
        public Unit unit;
        public Map map;
        public Person _person2;
        public BattleAgents combat;

        /// <summary>
        /// The location, with its ruler (if any) as the person.
        /// </summary>
        public static EventContext withLocation(Map map, Location location)
        {
            EventContext c = new EventContext();
            c.map = map;
            c.location = location;
            c.person = location.person();
            return c;
        }
        public static EventContext withUnit(Map map, Unit ua)
        {
            EventContext c = new EventContext();
            c.map = map;
            c.unit = ua;
            c.person = ua.person;
            c.location = ua.location;
            return c;
        }

        /// <summary>
        /// Seen from the player's side: the unit is the commandable one of the two (the victor if
        /// neither is), the second person its opponent. The commands that name the attacker or the
        /// defender read the battle itself.
        /// </summary>
        public static EventContext withCombat(Map map, BattleAgents battleAgents)
        {
            UA side = battleAgents.victor;
            UA other = battleAgents.defeat;
            if (!side.isCommandable() && other.isCommandable())
            {
                side = battleAgents.defeat;
                other = battleAgents.victor;
            }
            EventContext c = withUnit(map, side);
            c._person2 = other.person;
            c.combat = battleAgents;
            return c;
        }
        public static EventContext withTwoPersons(Map map, Person person, Person person2)
        {
            EventContext c = withPerson(map, person);
            c._person2 = person2;
            return c;
        }

        /// <summary>
        /// An event variable of the context's person; "" when unset or when there is no person.
        /// </summary>
        public string readEnvironment(string value)
        {
            if (person == null || !person.eventState.variables.ContainsKey(value))
            {
                return "";
            }
            return person.eventState.variables[value];
        }
        public static EventContext withPerson(Map map, Person person)
        {
            EventContext c = new EventContext();
            c.map = map;
            c.person = person;
            c.unit = person.unit;
            c.location = person.getLocation();
            return c;
        }
    }
}
