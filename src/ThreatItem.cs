using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class ThreatItem
    {
        public ThreatItem(Map map, Person person)
        {
        }
        public SocialGroup group;
        public double threat;
        public double temporaryDread;
        public double threatBeforeTemporaryDread;
        public void turnTick()
        {
            throw new NotImplementedException();
        }
    }
}
