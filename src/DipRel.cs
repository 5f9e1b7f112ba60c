using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class DipRel
    {
        public enum dipState { war, hostile, alliance, none }
        public double status;
        public DipRel.dipState state;
        public War war;
        public SocialGroup other(SocialGroup orcs)
        {
            throw new NotImplementedException();
        }
        public int a;
        public AN a_decWar;
        public AN a_decWarThreat;
        public AN b_decWar;
        public AN b_decWarThreat;
    }
}
