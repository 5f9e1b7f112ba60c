/*
 * Defines a commandable female agent with high intrigue and a soul. At creation it gets a fixed
 * age and a random female portrait and is embedded into its society. It carries three rituals and
 * offers three starting traits. Name and portrait overrides supply its display.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class UAE_Trickster : UAE
    {
        public UAE_Trickster(Location loc, Society sg) : base(loc, sg)
        {
            person.stat_might = 3;
            person.stat_command = 2;
            person.stat_intrigue = 4;
            person.stat_lore = 1;

            person.hasSoul = true;

            person.isMale = false;
            person.age = 23;
            // The random index falls in the range from 0 to one less than the female portrait
            // count, matching isMale being false above.
            person.portraitIndex = Eleven.random.Next(this.map.world.textureStore.portraits_f.Length);
            // Embedding runs after sex, age and portrait are set, so those values are already in
            // place when the person joins the society.
            person.embedIntoSociety();

            rituals.Add(new Rt_MisleadingClues(loc, this));
            rituals.Add(new Rt_StealHerosItem(loc, this));
            rituals.Add(new Rt_SnakeOil(loc, this));
        }

        public override string getName()
        {
            if (person.overrideName != null && person.overrideName.Length > 0)
            {
                return person.overrideName;
            }
            else
            {
                return "The Trickster";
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
        /// A new list of new trait instances is built on each call.
        /// </summary>
        public override List<Trait> getStartingTraits()
        {
            List<Trait> traits = new List<Trait>();
            traits.Add(new T_MonkeyAttack());
            traits.Add(new T_MonkeyPickpocket());
            traits.Add(new T_MonkeyAdorable());
            return traits;
        }

        public override Sprite getPortraitBackground()
        {
            return this.map.world.iconStore.standardBack;
        }

        public override Sprite getPortraitForeground()
        {
            return this.map.world.textureStore.agent_trickster;
        }
    }
}
