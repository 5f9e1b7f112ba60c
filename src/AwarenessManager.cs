using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class AwarenessManager
    {
        public UA getChosenOne()
        {
            throw new NotImplementedException();
        }
        public Unit chosenOne;
        public int heroLevelCap()
        {
            throw new NotImplementedException();
        }
        public double data_allianceSizeRelativeToHumanity;
        public double data_awarenessDelta;
    }
}
