namespace Assets.Code
{
    using UnityEngine;

    /// <summary>
    /// Stores a ruler being permissive to Vinerva
    /// </summary>
    public class Pr_Vinverva_Tempt_Nectar : Property
    {
        /// <summary>
        /// This create new instances in the savefile loader
        /// </summary>
        /// <param name="loc"></param>
        public Pr_Vinverva_Tempt_Nectar(Location loc) : base(loc)
        {
        }

        /// <summary>
        /// Display name
        /// </summary>
        /// <returns></returns>
        public override string getName()
        {
            return "Gift of Nectar";
        }

        /// <summary>
        /// Awesome food
        /// </summary>
        /// <returns></returns>
        public override double foodGenMult()
        {
            // A multiplier rather than a flat amount; getFoodGeneratedFlat also adds a flat 50.
            return 2.0; // 200%
        }

        /// <summary>
        /// Main AI loop for this property
        /// </summary>
        public override void turnTick()
        {
            // Falls by 1.25 per turn: a boon at 100 ends after 80 turns.
            this.influences.Add(new ReasonMsg("Temporary Boon", -1.25));
        }

        /// <summary>
        /// Description text
        /// </summary>
        /// <returns></returns>
        public override string getDesc()
        {
            return "The ruler of this place has permitted the citizens to eat the fruits Vinerva provides, and has increased food production by 200% as a result, but at a terrible cost.";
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
        /// Vinerva growths grow there
        /// </summary>
        /// <returns></returns>
        public override int getFoodGeneratedFlat()
        {
            return 50;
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
