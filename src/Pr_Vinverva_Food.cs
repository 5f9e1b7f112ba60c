namespace Assets.Code
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Stores a vinerva hook
    /// </summary>
    public class Pr_Vinverva_Food : Property
    {
        /// <summary>
        /// Associated challenge
        /// </summary>
        public Challenge challenge;

        /// <summary>
        /// Trivial
        /// </summary>
        public List<Action> actions = new List<Action>();

        /// <summary>
        /// This create new instances in the savefile loader
        /// </summary>
        /// <param name="loc"></param>
        public Pr_Vinverva_Food(Location loc) : base(loc)
        {
            // The temptation is offered through this action alone; there are no challenges.
            this.actions.Add(new Act_Vinerva_Food(loc));
        }

        /// <summary>
        /// Display name
        /// </summary>
        /// <returns></returns>
        public override string getName()
        {
            return "Temptation of Nectar";
        }

        /// <summary>
        /// Main AI loop for this property
        /// </summary>
        public override void turnTick()
        {
        }

        /// <summary>
        /// Description text
        /// </summary>
        /// <returns></returns>
        public override string getDesc()
        {
            // The gain is read from map parameters, so the text always shows the current value.
            return "These growths promise sweet nectars to any who would taste them, and seem to flow so abundantly if the grove were harvested a city could be fed. If the ruler is unaware of the danger and allows them to eat, you will gain +" + map.param.power_vinervaGiftGainFood + "% increase on the Vinerva's Gift modifier";
        }

        /// <summary>
        /// This modifier is controlled by vinerva
        /// </summary>
        /// <returns></returns>
        public override bool canTriggerCrisis()
        {
            return false;
        }

        /// <summary>
        /// This returns the list of Actions
        /// </summary>
        /// <returns></returns>
        public override List<Action> getActions()
        {
            return this.actions;
        }

        /// <summary>
        /// get the sprite
        /// </summary>
        /// <param name="world"></param>
        /// <returns></returns>
        public override Sprite getSprite(World world)
        {
            return world.iconStore.vinervaNectar;
        }

        /// <summary>
        /// Get this type
        /// </summary>
        /// <returns></returns>
        public override standardProperties getPropType()
        {
            return standardProperties.OTHER;
        }
    }
}
