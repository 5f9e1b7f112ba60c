namespace Assets.Code
{
    using UnityEngine;

    /// <summary>
    /// Stores a vinerva hook
    /// </summary>
    public class Pr_Vinerva_Pheromones : Property
    {
        /// <summary>
        /// This create new instances in the savefile loader
        /// </summary>
        /// <param name="loc"></param>
        public Pr_Vinerva_Pheromones(Location loc) : base(loc)
        {
        }

        /// <summary>
        /// Display name
        /// </summary>
        /// <returns></returns>
        public override string getName()
        {
            return "Tempting Pheromones";
        }

        /// <summary>
        /// Automatically decays and can be manipulated
        /// </summary>
        public override void turnTick()
        {
            // Falls by 3 per turn, so pheromones at 60 are gone in 20 turns with nothing else
            // acting on them.
            this.influences.Add(new ReasonMsg("Dissipating", -3.0));
        }

        /// <summary>
        /// Description text
        /// </summary>
        /// <returns></returns>
        public override string getDesc()
        {
            return "The air here is thick with psychoactive chemicals which draw the human mind towards Vinerva's gifts";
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
        /// get the sprite
        /// </summary>
        /// <param name="world"></param>
        /// <returns></returns>
        public override Sprite getSprite(World world)
        {
            return world.iconStore.vinervaPheromones;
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
