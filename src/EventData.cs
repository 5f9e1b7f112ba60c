using System;
using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// One event as read from an event file (README, "Event data").
    /// </summary>
    public class EventData
    {
        public enum Type { MOVE, INERT, MIDCHALLENGE, DEATH }
        public class Effect
        {
            public string command;
            public string argument;
        }

        /// <summary>
        /// A choice offered to the player: its effects run in order, then its variables are set
        /// on the context's person.
        /// </summary>
        public class Option
        {
            public string text;
            public List<Effect> effects = new List<Effect>();
            public Dictionary<string, string> variables = new Dictionary<string, string>();
        }
        public string id;
        public Type type = Type.INERT;
        public double probability = 1;
        public string conditional = "true";
        public string title = "";
        public string description = "";
        public string image;
        public List<Option> options = new List<Option>();
    }
}
