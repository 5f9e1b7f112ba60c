/*
 * Defines a commandable agent with three preaching rituals that supplies a title instead of a
 * name. definesName returns false, and getTitle yields the override name or a fixed default.
 * Building one also pops the tags hint on the map.
 */
using UnityEngine;

namespace Assets.Code
{
    public class UAE_Hierophant : UAE
    {
        public UAE_Hierophant(Location loc, Society sg) : base(loc, sg)
        {
            person.stat_might = 1;
            person.stat_command = 3;
            person.stat_intrigue = 3;
            person.stat_lore = 1;

            rituals.Add(new Rt_PreachGospelofCowardice(loc, this));
            rituals.Add(new Rt_PreachGospelofCruelty(loc, this));
            rituals.Add(new Rt_PreachGospelofEnvy(loc, this));
            
            // The hint is popped from the constructor, so it fires each time one of these agents
            // is created.
            this.map.hintSystem.popHint(HintSystem.hintType.TAGS);
        }

        public override bool definesTitle()
        {
            return true;
        }

        public override string getTitle(Person p)
        {
            // Only null is checked here, so an empty override name comes back as an empty title
            // rather than the default.
            if (person.overrideName != null)
            {
                return person.overrideName;
            }
            else
            {
                return "Heirophant";
            }
        }

        public override bool definesName()
        {
            return false;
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
            return this.map.world.textureStore.agent_hierophant;
        }
    }
}
