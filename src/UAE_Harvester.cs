/*
 * Defines a commandable agent whose constructor fixes its four stats and its sex, fills its hit
 * points, gives it a harvest ritual and one trait. It offers two more traits through
 * getStartingTraits. Name and portrait overrides supply its display.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class UAE_Harvester : UAE
    {
        public UAE_Harvester(Location loc, Society sg) : base(loc, sg)
        {
            person.stat_might = 3;
            person.stat_command = 1;
            person.stat_intrigue = 1;
            person.stat_lore = 4;
            person.isMale = true;
            // Stats are set first, then hp is filled from whatever maxHp the base constructor
            // left.
            hp = this.maxHp;

            rituals.Add(new Rt_Harvest(loc, this));
            // This trait is added directly to the person at creation, apart from the
            // starting-trait list returned below.
            person.traits.Add(new T_Howl_DeathCurse());
        }

        public override string getName()
        {
            // A null or empty override name counts as unset, so the default name is used.
            if (person.overrideName != null && person.overrideName.Length > 0)
            {
                return person.overrideName;
            }
            else
            {
                return "The Harvester";
            }
        }

        public override bool isCommandable()
        {
            return true;
        }

        public override bool hasStartingTraits()
        {
            return true;
        }

        public override List<Trait> getStartingTraits()
        {
            List<Trait> traits = new List<Trait>();
            traits.Add(new T_Howl_Sin());
            traits.Add(new T_Howl_Madness());
            return traits;
        }

        public override Sprite getPortraitBackground()
        {
            return this.map.world.iconStore.standardBack;
        }

        public override Sprite getPortraitForeground()
        {
            return this.map.world.textureStore.agent_reaper;
        }
    }
}
