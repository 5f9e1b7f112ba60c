/*
 * Trait for the blood magic school, with up to three levels. Each turn, while its holder's unit is
 * commandable, it raises the overmind's magicalArmsRace to at least this trait's level. On
 * acquisition it gives an agent unit a Mg_Rt_TauntingLure ritual at its current location, and at
 * level 1 it also grants or advances T_ArcaneKnowledge.
 */
using System;

namespace Assets.Code
{
    public class T_MasteryBlood : Trait
    {
        public T_MasteryBlood()
        {
        }

        public override string getName()
        {
            return "Mastery of Blood Magic (" + level.ToString() + ")";
        }
        public override string getDesc()
        {
            return "Blood Magic revolves around hexes and curses which target individuals and families, and employs personal items as the link between caster and victim. Powers are available when holding a personal item from a character.";
        }

        public override void turnTick(Person p)
        {
            if (p.unit != null && p.unit.isCommandable())
            {
                // Math.Max means this can only raise the value: level 2 against a current value of
                // 3 leaves it at 3, while level 2 against 1 sets it to 2.
                p.map.overmind.magicalArmsRace = Math.Max(level, p.map.overmind.magicalArmsRace);
            }
        }

        public override void onAcquire(Person person)
        {
            base.onAcquire(person);

            UA ua = person.unit as UA;

            if (ua != null)
            {
                // Runs on every acquisition, whatever level has been reached, and only when the
                // unit is a UA.
                ua.rituals.Add(new Mg_Rt_TauntingLure(ua.location));
            }

            // Only the first level feeds arcane knowledge. An existing T_ArcaneKnowledge gains one
            // level; if none is found, a new one is received.
            if (level == 1)
            {
                bool foundSkill = false;
                foreach (Trait t in person.traits)
                {
                    if (t is T_ArcaneKnowledge)
                    {
                        t.level++;
                        foundSkill = true;
                        break;
                    }
                }
                if (foundSkill == false)
                {
                    T_ArcaneKnowledge t = new T_ArcaneKnowledge();
                    person.receiveTrait(t);
                }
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
