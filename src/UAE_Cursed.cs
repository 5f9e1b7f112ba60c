using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class UAE_Cursed : UAE
    {
        public UAE_Cursed(Location loc, Society sg) : base(loc, sg)
        {
        }
    }
}
