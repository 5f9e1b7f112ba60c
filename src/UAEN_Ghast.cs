using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class UAEN_Ghast : UAEN
    {
        public UAEN_Ghast(Location location, Society society, Person ghastEmbryo) : base(location, society, ghastEmbryo)
        {
        }
    }
}
