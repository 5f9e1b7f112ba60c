using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class EventContext
    {
        public class State
        {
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
        public static EventContext withLocation(Map map, Location location)
        {
            throw new NotImplementedException();
        }
        public static EventContext withUnit(Map map, Unit ua)
        {
            throw new NotImplementedException();
        }
        public static EventContext withCombat(Map map, BattleAgents battleAgents)
        {
            throw new NotImplementedException();
        }
        public static EventContext withTwoPersons(Map map, Person person, Person person2)
        {
            throw new NotImplementedException();
        }
        public string readEnvironment(string value)
        {
            throw new NotImplementedException();
        }
        public static EventContext withPerson(Map map, Person person)
        {
            throw new NotImplementedException();
        }
    }
}
