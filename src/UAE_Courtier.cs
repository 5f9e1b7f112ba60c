using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class UAE_Courtier : UAE
    {
        public UAE_Courtier(Location loc, Society sg) : base(loc, sg)
        {
        }
    }
}
