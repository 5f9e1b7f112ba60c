using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class MapMaskManager
    {
        public enum maskType { MODIFIER_VIEWER, POI_VIEWER, HERO_VIEWER, TRAIT, PREFERENCE, TRADE_ROUTE, HOUSE, NATION, PROFILE, INTERNATIONAL, AWARENESS, INFILTRATION, NONE, SPECIFIC_NATION }
        public MapMaskManager.maskType mask;
        public static SocialGroup group;
        public string getTitleText()
        {
            throw new NotImplementedException();
        }
    }
}
