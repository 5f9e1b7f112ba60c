/*
 * Defines a commandable agent with fixed stats that starts one XP short of its next level and
 * holds one skill point. Its starting traits, whether it has any, and its portrait all come from
 * the overmind's god, so they vary with that god.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class UAE_Supplicant : UAE
    {
        public UAE_Supplicant(Location loc, Society sg) : base(loc, sg)
        {
            this.person.stat_might = 2;
            this.person.stat_command = 3;
            this.person.stat_intrigue = 4;
            this.person.stat_lore = 2;

            // XP is set to XPForNextLevel minus 1. A threshold of 10 would give 9, leaving it one
            // point short.
            this.person.XP = person.XPForNextLevel - 1;
            this.person.skillPoints = 1;
        }

        /// <summary>
        /// Both trait methods defer to the god, so getStartingTraits is only relevant when this
        /// returns true.
        /// </summary>
        public override bool hasStartingTraits()
        {
            return map.overmind.god.hasSupplicantStartingTraits();
        }

        public override List<Trait> getStartingTraits()
        {
            return map.overmind.god.getSupplicantStartingTraits();
        }

        public override string getName()
        {
            if (person.overrideName != null && person.overrideName.Length > 0)
            {
                return person.overrideName;
            }
            else
            {
                return "The Supplicant";
            }
        }

        public override bool isCommandable()
        {
            return true;
        }

        public override Sprite getPortraitBackground()
        {
            return this.map.world.iconStore.standardBack;
        }

        public override Sprite getPortraitForeground()
        {
            return map.overmind.god.getSupplicant();
        }
    }
}
