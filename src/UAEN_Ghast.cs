using UnityEngine;

namespace Assets.Code
{
    //non-human agent : ghast, which enshadows human settlements until heroes kill it
    public class UAEN_Ghast : UAEN
    {
        public Rt_GhastEnshadow rt_enshadow;

        /// <summary>
        /// Mg_DeathsShadow overwrites lore, might and HP after construction to match the death it
        /// absorbed.
        /// </summary>
        public UAEN_Ghast(Location location, Society society, Person ghastEmbryo) : base(location, (SocialGroup)society, ghastEmbryo)
        {
            ghastEmbryo.shadow = 1;
            ghastEmbryo.alert_aware = true;
            ghastEmbryo.alert_halfShadow = true;
            ghastEmbryo.stat_might = 2;
            ghastEmbryo.stat_lore = 3;
            ghastEmbryo.stat_intrigue = 1;
            ghastEmbryo.stat_command = 1;

            rt_enshadow = new Rt_GhastEnshadow(location, this);
            rituals.Add(rt_enshadow);
        }

        /// <summary>
        /// Enshadows the human settlement it stands in while it can; otherwise heads for the closest
        /// one it could enshadow.
        /// </summary>
        public override void turnTickAI()
        {
            if (canEnshadow(location))
            {
                task = new Task_PerformChallenge(rt_enshadow);
                return;
            }

            double distance = 0;
            Location bestLoc = null;
            foreach (Location loc in map.locations)
            {
                if (canEnshadow(loc))
                {
                    if (bestLoc == null || map.getStepDist(loc, location) < distance)
                    {
                        distance = map.getStepDist(loc, location);
                        bestLoc = loc;
                    }
                }
            }
            if (bestLoc != null)
            {
                task = new Task_GoToLocation(bestLoc);
            }
        }

        // The same stop conditions as Rt_GhastEnshadow.turnTick
        public bool canEnshadow(Location loc)
        {
            SettlementHuman sh = loc.settlement as SettlementHuman;
            return sh != null && sh.shadow < 1 && loc.getStandardPropertyLevel(Property.standardProperties.WARD) <= 0.9;
        }

        public override bool definesName()
        {
            return true;
        }

        public override string getName()
        {
            return "Ghast";
        }

        public override bool isCommandable()
        {
            return false;
        }

        public override int[] getPositiveTags()
        {
            return Eleven.splice(base.getPositiveTags(), new int[] { Tags.UNDEAD });
        }

        public override Sprite getPortraitBackground()
        {
            return map.world.iconStore.standardBack;
        }

        public override Sprite getPortraitForeground()
        {
            return map.world.textureStore.evil_ghast;
        }
    }
}
