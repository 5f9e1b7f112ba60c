/*
 * Common neutral item tied to one society, whose name it writes into its description; its only
 * behaviour is the founding-outpost challenge it registers when created.
 */
using System;
using UnityEngine;

namespace Assets.Code
{
    public class I_OutpostFlag : Item
    {

        public Society society;

        public I_OutpostFlag(Map map, Society soc) : base(map)
        {
            this.society = soc;
            // Adds the outpost-founding challenge to the challenges list inherited from Item,
            // built with the first map location and this flag.
            challenges.Add(new Rti_FoundOutpost(map.locations[0], this));
        }

        public override String getName()
        {
            return "Outpost Flag";
        }
        public override String getShortDesc()
        {
            return "This flag allows you to claim new lands for " + society.getName() + ", leading their colonists to slowly build up an outpost, until it becomes a full fledged settlement, under the control of a new noble.";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.wrestleForControl;
        }
        public override int getLevel()
        {
            return LEVEL_COMMON;
        }
        public override int getMorality()
        {
            return MORALITY_NEUTRAL;
        }
    }
}
