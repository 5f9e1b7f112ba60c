/*
 * Location property offering the Temptation of Might: it builds one Ch_Vinerva_Might challenge for
 * its location at construction and hands that same list out from getChallenges.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Pr_Vinverva_Might : Property
    {
        public Challenge challenge;
        public List<Challenge> challenges = new List<Challenge>();
        public Pr_Vinverva_Might(Location loc) : base(loc)
        {
            challenges.Add(new Ch_Vinerva_Might(loc));
        }

        public override string getName()
        {
            return "Temptation of Might";
        }

        /// <summary>
        /// Nothing changes per turn; the property exists only to offer its challenge.
        /// </summary>
        public override void turnTick()
        {

        }

        public override string getDesc()
        {
            return "The Dragonflower grants <b>might</b> to any hero who consumes it, but causes them to begin to grow dependent on further doses, as they require a constant supply to maintain their strength once they have accepted this gift";
        }

        public override bool canTriggerCrisis()
        {
            return false;
        }

        public override List<Challenge> getChallenges()
        {
            // Returns the stored list itself, so callers see the one challenge created in the
            // constructor.
            return challenges;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.vinervaMight;
        }

        public override standardProperties getPropType()
        {
            // Reported as OTHER rather than a standard property type.
            return standardProperties.OTHER;
        }
    }
}
