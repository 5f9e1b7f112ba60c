/*
 * Defines a commandable male agent with high might and command and three orc rituals. Its name is
 * "Warlord" followed by the first name unless an override is set. Its positive tags are the base
 * tags plus the orc tag.
 */
using UnityEngine;

namespace Assets.Code
{
    public class UAE_Warlord : UAE
    {
        public UAE_Warlord(Location loc, Society sg) : base(loc, sg)
        {
            person.stat_might = 4;
            person.stat_command = 4;
            person.stat_intrigue = 1;
            person.stat_lore = 1;
            person.isMale = true;

            // These rituals are built from the location alone, without this agent as owner.
            rituals.Add(new Rt_Orcs_ClaimTerritory(loc));
            rituals.Add(new Rt_Orcs_RaidingParty(loc));
            rituals.Add(new Rt_Orcs_CommandeerShips(loc));
        }

        public override bool definesName()
        {
            return true;
        }

        public override string getName()
        {
            // Only null is checked, so an empty override name gives an empty name.
            if (person.overrideName != null)
            {
                return person.overrideName;
            }
            else
            {
                return "Warlord " + person.firstName;
            }
        }

        public override bool isCommandable()
        {
            return true;
        }
        
        public override int[] getPositiveTags()
        {
            // This combines the base class's positive tags with Tags.ORC.
            return Eleven.splice(base.getPositiveTags(), new int[] { Tags.ORC });
        }

        public override Sprite getPortraitBackground()
        {
            return this.map.world.iconStore.standardBack;
        }

        public override Sprite getPortraitForeground()
        {
            return this.map.world.textureStore.agent_warlord;
        }
    }
}
