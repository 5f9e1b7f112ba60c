/*
 * Represents a non-human settlement of ruins: it is named after its location, gets one ruins
 * subsettlement and full shadow flow, and draws its sprite from the world's texture store.
 */
using UnityEngine;

namespace Assets.Code
{
    public class Set_AncientRuins : Settlement
    {
        public int stochasticAge;

        public Set_AncientRuins(Location loc) : base(loc)
        {
            name = "Ruins at " + loc.shortName;
            isHuman = false;
            subs.Add(new Sub_AncientRuins(this));
            shadowPolicy = shadowResponse.FULL_FLOW;
        }

        public override string getName()
        {
            return name;
        }

        public override void turnTick()
        {
            base.turnTick();
        }



        /// <summary>
        /// Left empty, so calling this on ruins never runs the base Settlement ruin handling.
        /// </summary>
        public override void fallIntoRuin(string v = "", object killer = null)
        {

        }

        public override Sprite getSprite()
        {
            return location.map.world.textureStore.loc_minor_ruins;
        }
    }
}
