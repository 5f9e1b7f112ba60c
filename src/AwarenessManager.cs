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
        public double lastAvrgAwareness;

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
        /// Each turn: when there is no Chosen One, or the last has died, the highest-level hero the
        /// player does not command is called and takes the trait (the first found, on a tie). Then
        /// the turn's change in the rulers' average awareness, and the share of human settlements
        /// that belong to The Alliance, are recorded.
        /// </summary>
        public void turnTick()
        {
            if (chosenOne == null || chosenOne.isDead)
            {
                UAG best = null;
                foreach (Unit u in map.units)
                {
                    UAG hero = u as UAG;
                    if (hero != null && !hero.isDead && !hero.isCommandable() && (best == null || hero.person.level > best.person.level))
                    {
                        best = hero;
                    }
                }
                if (best != null)
                {
                    chosenOne = best;
                    best.person.receiveTrait(new T_ChosenOne());
                }
            }

            double sumAwareness = 0;
            int nRulers = 0;
            int nHuman = 0;
            int nAlliance = 0;
            foreach (Location l in map.locations)
            {
                if (l.person() != null)
                {
                    sumAwareness += l.person().awareness;
                    nRulers++;
                }
                Society soc = l.soc as Society;
                if (soc != null && l.settlement is SettlementHuman)
                {
                    nHuman++;
                    if (soc.isAlliance)
                    {
                        nAlliance++;
                    }
                }
            }
            double avrgAwareness = nRulers == 0 ? 0 : sumAwareness / nRulers;
            data_awarenessDelta = avrgAwareness - lastAvrgAwareness;
            lastAvrgAwareness = avrgAwareness;
            data_allianceSizeRelativeToHumanity = nHuman == 0 ? 0 : (double)nAlliance / nHuman;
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
