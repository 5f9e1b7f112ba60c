/*
 * Location property offering the Temptation of Salvation: it creates one Ch_Vinerva_Salvation
 * challenge for its location and returns it from getChallenges.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Pr_Vinverva_Salvation : Property
    {
        public Challenge challenge;
        /// <summary>
        /// Holds challenges despite its name; getChallenges returns this list.
        /// </summary>
        public List<Challenge> actions = new List<Challenge>();
        public Pr_Vinverva_Salvation(Location loc) : base(loc)
        {
            actions.Add(new Ch_Vinerva_Salvation(loc));
        }

        public override string getName()
        {
            return "Temptation of Salvation";
        }

        /// <summary>
        /// No per-turn effect.
        /// </summary>
        public override void turnTick()
        {

        }

        public override string getDesc()
        {
            return "The flowers, yellow like the sun, clear the mind of sin, but the cost of erasing parts of one's mind is the risk of losing it " +
            "entirely. Heroes can use these flowers to remove shadow from themselves, but will suffer sanity damage when they do so.";
        }

        public override bool canTriggerCrisis()
        {
            return false;
        }

        public override List<Challenge> getChallenges()
        {
            // The same list instance is returned on each call, so anything added to it is visible
            // to callers.
            return actions;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.vinervaSalvation;
        }

        public override standardProperties getPropType()
        {
            // Reported as OTHER rather than a standard property type.
            return standardProperties.OTHER;
        }
    }
}
