namespace Assets.Code
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Stores a vinerva hook
    /// </summary>
    public class Pr_Vinverva_Health : Property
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
        public Pr_Vinverva_Health(Location loc) : base(loc)
        {
            // The temptation is offered through this action alone; there are no challenges.
            this.actions.Add(new Act_Vinerva_Health(loc));
        }

        /// <summary>
        /// Display name
        /// </summary>
        /// <returns></returns>
        public override string getName()
        {
            return "Temptation of Health";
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
            // The percentage is read from map parameters, so the text always shows the current
            // value.
            return "Throughout human history various herbs, roots and plants have been used as treatments for disease, but none appear quite so effective as these, especially against <b>plague</b>. If the ruler is unaware of the danger chooses this path, you will gain +" + map.param.power_vinervaGiftGainHealth + "% increase on the Vinerva's Gift modifier";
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
            return world.iconStore.vinervaHealth;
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
