using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class UAE_Doctor : UAE
    {
        public UAE_Doctor(Location loc, Society sg) : base(loc, sg)
        {
        }
    }
}
