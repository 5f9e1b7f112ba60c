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

        /// <summary>
        /// Heroes' levels are capped at 1, and each panic effect the world's panic has reached
        /// raises the cap by one, so heroes grow stronger as the world wakes to the threat.
        /// </summary>
        public int heroLevelCap()
        {
            int cap = 1;
            foreach (ReasonMsg effect in map.overmind.panicEffects())
            {
                if (map.worldPanic >= effect.value)
                {
                    cap++;
                }
            }
            return cap;
        }
    }
}
