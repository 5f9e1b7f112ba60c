using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class UAE_Abstraction : UAE
    {
        public UAE_Abstraction(Map map, int n) : base(null, (Society)null)
        {
        }
        public UAE_Abstraction(Map map, UAG ua) : base(null, (Society)null)
        {
        }
        public UA ua;
        public bool validTarget(Location location)
        {
            throw new NotImplementedException();
        }
        public int code;
        public static int CODE_CURSED;
        public static int CODE_HEIROPHANT;
        public static int CODE_MONARCH;
        public void createAgent(Location location)
        {
            throw new NotImplementedException();
        }
        public Sprite getBoxImg()
        {
            throw new NotImplementedException();
        }
        public Sprite getForeground()
        {
            throw new NotImplementedException();
        }
        public string getRestrictions()
        {
            throw new NotImplementedException();
        }
        public static int CODE_BARONESS;
        public static int CODE_BUCCANEER;
        public static int CODE_COURTIER;
        public static int CODE_DOCTOR;
        public static int CODE_HARVESTER;
        public static int CODE_SURVIVOR;
        public static int CODE_TRICKSTER;
        public static int CODE_WARLOCK;
        public static int CODE_WARLORD;
        public Sprite getBackground()
        {
            throw new NotImplementedException();
        }
        public string getDesc()
        {
            throw new NotImplementedException();
        }
        public string getFlavour()
        {
            throw new NotImplementedException();
        }
    }
}
