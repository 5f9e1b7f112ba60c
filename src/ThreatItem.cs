using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// How much a person fears one group. Person.processThreats fills threat; temporary dread
    /// wears off by threat_FearDecayPerTurn each turn.
    /// </summary>
    public class ThreatItem
    {
        public Map map;
        public Person person;
        public SocialGroup group;
        public double threat;
        public double temporaryDread;
        public double threatBeforeTemporaryDread;

        public ThreatItem(Map map, Person person)
        {
            this.map = map;
            this.person = person;
        }
        public void turnTick()
        {
            temporaryDread -= map.param.threat_FearDecayPerTurn;
            if (temporaryDread < 0)
            {
                temporaryDread = 0;
            }
        }
    }
}
