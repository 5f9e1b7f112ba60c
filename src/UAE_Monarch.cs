/*
 * Defines a commandable female agent with command-leaning stats and four rituals. It defines its
 * own name, using the override name or a fixed default. It offers three starting traits through
 * getStartingTraits. The portrait comes from the world's texture and icon stores.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class UAE_Monarch : UAE
    {
        public UAE_Monarch(Location loc, Society sg) : base(loc, sg)
        {
            person.stat_might = 2;
            person.stat_command = 4;
            person.stat_intrigue = 2;
            person.stat_lore = 2;
            person.isMale = false;

            // The four rituals are bound to the starting location and to this agent as their
            // owner.
            rituals.Add(new Rt_DarkEmpire(loc, this));
            rituals.Add(new Rt_DarkCrusade(loc, this));
            rituals.Add(new Rt_WelcomeDefeat(loc, this));
            rituals.Add(new Rt_MakeAnExample(loc, this));
        }

        /// <summary>
        /// Returning true makes getName below the source of the displayed name.
        /// </summary>
        public override bool definesName()
        {
            return true;
        }

        public override string getName()
        {
            // A null or empty override name falls back to the default.
            if (person.overrideName != null && person.overrideName.Length > 0)
            {
                return person.overrideName;
            }
            else
            {
                return "The Monarch";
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

        /// <summary>
        /// A fresh list with new trait instances is built on every call, so callers never share
        /// trait objects.
        /// </summary>
        public override List<Trait> getStartingTraits()
        {
            List<Trait> traits = new List<Trait>();
            traits.Add(new T_TheSettingSun());
            traits.Add(new T_TheyWillObey());
            traits.Add(new T_DarkAristocracy());
            return traits;
        }

        public override Sprite getPortraitBackground()
        {
            return this.map.world.iconStore.standardBack;
        }

        public override Sprite getPortraitForeground()
        {
            return this.map.world.textureStore.agent_monarch;
        }
    }
}
