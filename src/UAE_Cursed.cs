using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Unique agent made to harass heroes: her gaze paralyses whoever she fights, and she vows
    /// vengeance on the ruler nearest to where she is summoned.
    /// </summary>
    public class UAE_Cursed : UAE
    {
        public UAE_Cursed(Location loc, Society sg) : base(loc, sg)
        {
            person.stat_might = 3;
            person.stat_command = 2;
            person.stat_intrigue = 3;
            person.stat_lore = 2;
            person.isMale = false;

            person.receiveTrait(new T_PetrifyingGaze());

            // The one who wronged her: the ruler of the closest human settlement that has one.
            Person target = null;
            int dist = 0;
            foreach (Location l in map.locations)
            {
                SettlementHuman sh = l.settlement as SettlementHuman;
                if (sh != null && sh.ruler != null)
                {
                    if (target == null || map.getStepDist(loc, l) < dist)
                    {
                        dist = map.getStepDist(loc, l);
                        target = sh.ruler;
                    }
                }
            }
            if (target != null)
            {
                person.receiveTrait(new T_CursedVowOfVengeance(target.index));
            }
        }

        public override string getName()
        {
            if (person.overrideName != null && person.overrideName.Length > 0)
            {
                return person.overrideName;
            }
            else
            {
                return "The Cursed";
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
            return this.map.world.textureStore.clear;
        }
    }
}
