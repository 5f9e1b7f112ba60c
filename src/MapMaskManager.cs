using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class MapMaskManager
    {
        public enum maskType { MODIFIER_VIEWER, POI_VIEWER, HERO_VIEWER, TRAIT, PREFERENCE, TRADE_ROUTE, HOUSE, NATION, PROFILE, INTERNATIONAL, AWARENESS, INFILTRATION, NONE, SPECIFIC_NATION }
        public Map map;
        public MapMaskManager.maskType mask = maskType.NONE;
        public static SocialGroup group;

        public MapMaskManager(Map map)
        {
            this.map = map;
        }

        public string getTitleText()
        {
            throw new NotImplementedException();
        }
    }
}
