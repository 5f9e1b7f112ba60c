using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class UAE_Baroness : UAE
    {
        public UAE_Baroness(Location loc, Society sg) : base(loc, sg)
        {
        }
    }
}
