using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class EventData
    {
        public enum Type { MOVE, INERT, MIDCHALLENGE, DEATH }
        public class Effect
        {
            public string command;
            public string argument;
        }
        public double probability;
        public List<string> id;
    }
}
