namespace Assets.Code
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Stores a vinerva hook
    /// </summary>
    public class Pr_Vinverva_Gold : Property
    {
        /// <summary>
        /// Associated challenge - remove on expire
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
        public Pr_Vinverva_Gold(Location loc) : base(loc)
        {
            // The temptation is offered through this action alone; there are no challenges.
            this.actions.Add(new Act_Vinerva_Gold(loc));
        }

        /// <summary>
        /// Display name
        /// </summary>
        /// <returns></returns>
        public override string getName()
        {
            return "Temptation of Gold";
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
            // The value shown is read from map parameters, so it always matches the current
            // setting.
            return "These golden roses turn any who eat the petals to gold. A sufficiently desperate ruler might use condemned prisoners, a sufficiently cruel might send debtors. Regardless, this would increase <b>lingering resentment</b> and increase Vinerva's Gift by " + map.param.power_vinervaGiftGainGold;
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
            return world.iconStore.vinervaGold;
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
