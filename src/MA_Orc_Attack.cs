using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class MA_Orc_Attack : MonsterAction
    {
        public MA_Orc_Attack(SG_Orc sG_Orc, SocialGroup soc2)
        {
        }
        public SocialGroup target;
    }
}
