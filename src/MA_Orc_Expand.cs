using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class MA_Orc_Expand : MonsterAction
    {
        public MA_Orc_Expand(SG_Orc sG_Orc)
        {
        }
    }
}
