/*
 * Artefact item that adds 1 might and 1 command, but only for the first trophy of its kind in an
 * owner's item list. Each turn tick it checks whether another trophy comes before it, and if so it
 * zeroes both bonuses and tags its description as disabled.
 */
using System;

namespace Assets.Code
{
    public class I_ManticoreTrophy : Item
    {

        public bool doublesHeld = false;

        public I_ManticoreTrophy(Map map) : base(map)
        {
        }

        public override String getName()
        {
            return "Manticore Trophy";
        }
        public override String getShortDesc()
        {
            return "A mark of strength and personal prestige. Increases might and command by 1 (max of only one will have effect per agent)." + (doublesHeld ? "[DISABLED]" : "");
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.manticore;
        }
        /// <summary>
        /// Recomputes doublesHeld from scratch, and the scan stops at this item, so only trophies
        /// placed earlier count. With items [A, axe, B], A finds none and stays active, while B
        /// finds A and is disabled. The flag keeps its value until the next tick.
        /// </summary>
        public override void turnTick(Person owner)
        {
            doublesHeld = false;
            foreach(Item i in owner.items)
            {
                if (i == this) break;
                if(i != this && i is I_ManticoreTrophy)
                {
                    doublesHeld = true;
                }
            }
        }
        public override int getLevel()
        {
            return LEVEL_ARTEFACT;
        }
        public override int getMorality()
        {
            return MORALITY_NEUTRAL;
        }
        public override int getCommandBonus()
        {
            if (doublesHeld) return 0;
            return 1;
        }
        public override int getMightBonus()
        {
            if (doublesHeld) return 0;
            return 1;
        }
    }
}
