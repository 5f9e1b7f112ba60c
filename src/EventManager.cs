using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public static class EventManager
    {
        public class ActiveEvent
        {
            public EventData data;
            public bool willTrigger(EventContext context)
            {
                throw new NotImplementedException();
            }
            public EventData.Type type;
            public EventParser.SyntaxNode conditionalRoot;
        }
        public static Dictionary<string, EventManager.ActiveEvent> events;
        public static Dictionary<string, Sprite> loadedModImages;
        public static void onEnthralledUnitMove(Map map, Unit unit)
        {
            throw new NotImplementedException();
        }
    }
}
