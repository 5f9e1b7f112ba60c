/*
 * Builds the Buccaneer with might 4, command 3, intrigue 2 and lore 1, the last row of
 * UAE_Abstraction.getStats. He gets amphibious movement and two raiding rituals tied to his
 * summoning location.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Unique seafaring agent: sails the ocean as well as the land, raiding shipping and ports.
    /// </summary>
    public class UAE_Buccaneer : UAE
    {
        public UAE_Buccaneer(Location loc, Society sg) : base(loc, sg)
        {
            person.stat_might = 4;
            person.stat_command = 3;
            person.stat_intrigue = 2;
            person.stat_lore = 1;
            person.isMale = true;
            // AQUAPHIBIOUS lets him cross the ocean, though the recruiter still places him only on
            // coastal land.
            moveType = MoveType.AQUAPHIBIOUS;

            // Both raids receive loc and this agent when they are built.
            rituals.Add(new Rt_RaidShipping(loc, this));
            rituals.Add(new Rt_RaidPort(loc, this));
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
                return "The Buccaneer";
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
            traits.Add(new T_GhostShip());
            traits.Add(new T_TerrorOfTheSeas());
            traits.Add(new T_WithTheWind());
            return traits;
        }

        public override Sprite getPortraitBackground()
        {
            return this.map.world.iconStore.standardBack;
        }

        public override Sprite getPortraitForeground()
        {
            // Uses the ship sprite, the same image the recruitment screen shows for him.
            return this.map.world.textureStore.unit_ship;
        }
    }
}
