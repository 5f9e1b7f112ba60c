using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class AwarenessManager
    {
        public Map map;
        public Unit chosenOne;
        public double data_allianceSizeRelativeToHumanity;
        public double data_awarenessDelta;

        public AwarenessManager(Map map)
        {
            this.map = map;
        }

        /// <summary>
        /// The chosen one as an agent, or null while there is none.
        /// </summary>
        public UA getChosenOne()
        {
            return chosenOne as UA;
        }

        public int heroLevelCap()
        {
            throw new NotImplementedException();
        }
    }
}
