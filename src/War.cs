using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class War
    {
        public enum warType { RAID, INVASION }
        public War.warType attackerObjective;
        public SocialGroup att;
        public SocialGroup def;
        public int turnOfEnd()
        {
            throw new NotImplementedException();
        }
    }
}
