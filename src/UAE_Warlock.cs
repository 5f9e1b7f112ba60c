/*
 * Defines a commandable male agent with lore-leaning stats, no rituals and an empty positive-tag
 * list. Its name is "Warlock" followed by the person's first name unless an override is set. Its
 * starting traits are three mastery traits.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class UAE_Warlock : UAE
    {
        public UAE_Warlock(Location loc, Society sg) : base(loc, sg)
        {
            person.stat_might = 1;
            person.stat_command = 2;
            person.stat_intrigue = 2;
            person.stat_lore = 3;
            person.isMale = true;
        }

        public override bool definesName()
        {
            return true;
        }

        public override string getName()
        {
            // Only null is checked, so an empty override name is shown as an empty name.
            if (person.overrideName != null)
            {
                return person.overrideName;
            }
            else
            {
                return "Warlock " + person.firstName;
            }
        }

        public override bool isCommandable()
        {
            return true;
        }
        /// <summary>
        /// This returns an empty array in place of any tags the base class would give.
        /// </summary>
        public override int[] getPositiveTags()
        {
            return new int[] { };
        }
        public override bool hasStartingTraits()
        {
            return true;
        }
        /// <summary>
        /// The mastery traits are created with their default levels, since no level is set here.
        /// </summary>
        public override List<Trait> getStartingTraits()
        {
            List<Trait> traits = new List<Trait>();
            traits.Add(new T_MasteryGeomancy());

            traits.Add(new T_MasteryDeath());
            traits.Add(new T_MasteryBlood());
            return traits;
        }

        public override Sprite getPortraitBackground()
        {
            return this.map.world.iconStore.standardBack;
        }

        public override Sprite getPortraitForeground()
        {
            return this.map.world.textureStore.agent_warlock;
        }
    }
}
