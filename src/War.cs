using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// A war between an attacker and a defender, ending war_defaultWarLength turns after it
    /// starts.
    /// </summary>
    public class War
    {
        public enum warType { RAID, INVASION }
        public War.warType attackerObjective;
        public SocialGroup att;
        public SocialGroup def;
        public Map map;
        public int turnStarted;

        public War(Map map, SocialGroup att, SocialGroup def)
        {
            this.map = map;
            this.att = att;
            this.def = def;
            turnStarted = map.turn;
        }
        public int turnOfEnd()
        {
            return turnStarted + map.param.war_defaultWarLength;
        }
    }
}
