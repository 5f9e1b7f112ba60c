using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class MA_Orc_Muster
    {
        public MA_Orc_Muster(SG_Orc sG_Orc)
        {
        }
    }
}
