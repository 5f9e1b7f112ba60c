/*
 * Trait for the death magic school, with up to three levels and no stat changes. Its only per-turn
 * effect is to push the overmind's magicalArmsRace up to at least its level while the holder's
 * unit is commandable. The description is fixed text and does not vary with level.
 */
using System;

namespace Assets.Code
{
    public class T_MasteryDeath : Trait
    {
        public T_MasteryDeath()
        {
        }

        public override string getName()
        {
            return "Mastery of Death (" + level.ToString() + ")";
        }

        public override string getDesc()
        {
            return "Unlocks ability to cast death magic spells. Death magic draws off recent death, from famine, plague, war or worse. <b>Death</b> modifiers allow a range of abilities to be cast by those who have mastered death magic. This school allows a number of summoning powers, granting minions, armies or shadow-spreading creatures.";
        }

        public override void turnTick(Person p)
        {
            if (p.unit != null && p.unit.isCommandable())
            {
                // Skipped when the person has no unit or the unit is not commandable.
                p.map.overmind.magicalArmsRace = Math.Max(level, p.map.overmind.magicalArmsRace);
            }
        }

        public override int getMaxLevel()
        {
            return 3;
        }

        public override int[] getTags()
        {
            return new int[0];
        }
    }
}
