/*
 * Builds the Plague Doctor, whose best stat is lore 4, with three plague rituals bound to him and
 * his summoning location, and three starting traits.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// The Plague Doctor: starts and cures plagues, and researches arcane secrets on its victims.
    /// </summary>
    public class UAE_Doctor : UAE
    {
        public UAE_Doctor(Location loc, Society sg) : base(loc, sg)
        {
            person.stat_might = 1;
            person.stat_command = 2;
            person.stat_intrigue = 3;
            person.stat_lore = 4;
            person.isMale = true;

            // Each ritual receives loc and this agent, and they sit in rituals in the order they
            // are added here.
            rituals.Add(new Rt_NewOutbreak(loc, this));
            rituals.Add(new Rt_CurePlague(loc, this));
            rituals.Add(new Rt_MedicalExperimentation(loc, this));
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
                return "The Plague Doctor";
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
            traits.Add(new T_Epidemiologist());
            traits.Add(new T_Mortician());
            // This is the only one of the three starting traits built with an argument, the
            // DISEASE tag.
            traits.Add(new T_ChallengeBooster(Tags.DISEASE));
            return traits;
        }

        public override Sprite getPortraitBackground()
        {
            return this.map.world.iconStore.standardBack;
        }

        public override Sprite getPortraitForeground()
        {
            // Uses the clear texture, matching the recruitment screen's fallback for the Doctor.
            return this.map.world.textureStore.clear;
        }
    }
}
