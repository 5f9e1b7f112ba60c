/*
 * Builds the Baroness as a female undead agent with the stats UAE_Abstraction.getStats lists for
 * her, two rituals bound to her summoning location and three starting traits.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Undead unique agent. Her sworn dead answer her call at her home, the location where she was
    /// summoned, where she also rests in her grave.
    /// </summary>
    public class UAE_Baroness : UAE
    {
        public UAE_Baroness(Location loc, Society sg) : base(loc, sg)
        {
            person.stat_might = 3;
            person.stat_command = 3;
            person.stat_intrigue = 2;
            person.stat_lore = 2;
            person.isMale = false;

            // Both rituals receive loc, the location she is summoned in, which fixes her home. The
            // resting ritual is given no reference to her.
            rituals.Add(new Rt_EternalServitude(loc, this));
            rituals.Add(new Rt_Vamp_Rest(loc));
        }

        public override string getName()
        {
            // A null or empty overrideName falls back to the title.
            if (person.overrideName != null && person.overrideName.Length > 0)
            {
                return person.overrideName;
            }
            else
            {
                return "The Baroness";
            }
        }

        public override bool isCommandable()
        {
            return true;
        }

        public override int[] getPositiveTags()
        {
            // Adds UNDEAD to whatever tags the base class reports.
            return Eleven.splice(base.getPositiveTags(), new int[] { Tags.UNDEAD });
        }

        public override bool hasStartingTraits()
        {
            return true;
        }

        public override List<Trait> getStartingTraits()
        {
            // A fresh list is built on each call, so changing it affects no other caller.
            List<Trait> traits = new List<Trait>();
            traits.Add(new T_MistressOfTheNight());
            traits.Add(new T_VampiricCurse());
            traits.Add(new T_PoweredByDeath());
            return traits;
        }

        public override Sprite getPortraitBackground()
        {
            return this.map.world.iconStore.standardBack;
        }

        public override Sprite getPortraitForeground()
        {
            // Uses the clear texture, as the recruitment screen does, so her portrait shows only
            // the standard background.
            return this.map.world.textureStore.clear;
        }
    }
}
