/*
 * Location property offering the Temptation of Peace: unlike the Might and Salvation temptations
 * it exposes an action, one Act_Vinerva_Peace built for its location, through getActions rather
 * than a challenge.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Pr_Vinverva_Peace : Property
    {
        public Challenge challenge;
        public List<Action> actions = new List<Action>();
        public Pr_Vinverva_Peace(Location loc) : base(loc)
        {
            actions.Add(new Act_Vinerva_Peace(loc));
        }

        public override string getName()
        {
            return "Temptation of Peace";
        }

        /// <summary>
        /// Has no per-turn effect.
        /// </summary>
        public override void turnTick()
        {

        }

        public override string getDesc()
        {
            // The text embeds map.param.power_vinervaGiftGainPeace each time it is built, so the
            // shown percentage tracks the current parameter.
            return "If ground up and dropped into the well, the people drinking the waters of this place will " +
            "feel peace and obedience overcome them, and all unrest will be quelled, for the moment. If the ruler is unaware of the danger " +
            "chooses this path, you will gain +" + map.param.power_vinervaGiftGainPeace + "% increase on the Vinerva's Gift modifier";
        }

        public override bool canTriggerCrisis()
        {
            return false;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.vinervaPeace;
        }

        public override standardProperties getPropType()
        {
            return standardProperties.OTHER;
        }

        public override List<Action> getActions()
        {
            // Returns the stored list, holding the single action made in the constructor.
            return actions;
        }
    }
}
