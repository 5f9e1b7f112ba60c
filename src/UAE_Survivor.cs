/*
 * Defines a commandable male agent with high might and lore and five extra maximum hit points. It
 * gets geomancy mastery at level 2 on creation and offers three more traits through
 * getStartingTraits. Name and portrait overrides supply its display.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class UAE_Survivor : UAE
    {
        public UAE_Survivor(Location loc, Society sg) : base(loc, sg)
        {
            person.stat_might = 4;
            person.stat_command = 1;
            person.stat_intrigue = 1;
            person.stat_lore = 4;
            person.isMale = true;
            // maxHp is raised before hp is filled, so a base of 10 becomes 15 and the agent starts
            // at 15.
            maxHp += 5;
            hp = maxHp;

            // The mastery is added straight to the person with its level set to 2, instead of
            // coming from the starting-trait list.
            T_MasteryGeomancy mg = new T_MasteryGeomancy();
            mg.level = 2;
            person.traits.Add(mg);
        }

        public override string getName()
        {
            if (person.overrideName != null && person.overrideName.Length > 0)
            {
                return person.overrideName;
            }
            else
            {
                return "The Survivor";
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
        /// Each call returns a new list of new trait instances.
        /// </summary>
        public override List<Trait> getStartingTraits()
        {
            List<Trait> traits = new List<Trait>();
            traits.Add(new T_OnlyCompanions());
            traits.Add(new T_MagicalBulwalk());
            traits.Add(new T_MagicalConduit());
            return traits;
        }

        public override Sprite getPortraitBackground()
        {
            return this.map.world.iconStore.standardBack;
        }

        public override Sprite getPortraitForeground()
        {
            return this.map.world.textureStore.agent_survivor;
        }
    }
}
