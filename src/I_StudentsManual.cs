/*
 * Rare neutral item that raises XP gains by the fraction set in item_studentsManualGain; the
 * description shows that fraction as a whole-number percent.
 */
using System;

namespace Assets.Code
{
    public class I_StudentsManual : Item
    {
        public I_StudentsManual(Map map)  : base(map)
        {
        }

        public override String getName() 
        {
            return "Student's Manual";
        }

           
        public override String getShortDesc()
        {
            return "This book teaches how to learn to learn, for those inquisitive about questions. Grants +" + (int)(map.param.item_studentsManualGain*100) + "% <b>XP</b>";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_studentManual;
        }
        public override int getLevel()
        {
            return LEVEL_RARE;
        }
        public override int getMorality()
        {
            return MORALITY_NEUTRAL;
        }
        /// <summary>
        /// Returns only the extra XP, truncated: an amount of 15 with a gain of 0.1 gives 1.5,
        /// which is returned as 1.
        /// </summary>
        public override int getXPModifier(Person person, int amount)
        {
            return (int)(amount * map.param.item_studentsManualGain);
        }
    }
}
