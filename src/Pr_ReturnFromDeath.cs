namespace Assets.Code
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Simple modifier to make a character return fwom death
    /// </summary>
    public class Pr_ReturnFromDeath : Property
    {
        /// <summary>
        /// Associated chalelnge
        /// </summary>
        public Challenge challenge;

        /// <summary>
        /// Let's return
        /// </summary>
        public Unit toReturn;

        /// <summary>
        /// List of challenges
        /// </summary>
        public List<Challenge> challenges = new List<Challenge>();

        /// <summary>
        /// List of actions
        /// </summary>
        public List<Action> actions = new List<Action>();

        /// <summary>
        /// This create new instances in the savefile loader
        /// </summary>
        /// <param name="loc"></param>
        public Pr_ReturnFromDeath(Location loc, Unit ua) : base(loc)
        {
            toReturn = ua;
        }

        /// <summary>
        /// Display name
        /// </summary>
        /// <returns></returns>
        public override string getName()
        {
            return "Imminent Return";
        }

        /// <summary>
        /// Main AI loop for this property
        /// </summary>
        public override void turnTick()
        {
            // Runs on the first tick, bringing the unit back with 1 hp, menace 0 and profile 0.
            // Charge is set to 0 so the base class can clear this property.
            charge = 0;
            toReturn.location = location;
            // Adds the unit to both the location and map unit lists; nothing here checks whether
            // it is already in either.
            location.units.Add(toReturn);
            map.units.Add(toReturn);
            toReturn.isDead = false;
            toReturn.setMenace(0, false);
            toReturn.setProfile(0, false);
            // A unit may have no person, so that flag is cleared only when a person exists.
            if (toReturn.person != null)
            {
                toReturn.person.isDead = false;
            }
            toReturn.hp = 1;
        }

        /// <summary>
        /// Description text
        /// </summary>
        /// <returns></returns>
        public override string getDesc()
        {
            return toReturn.getName() + " will return to life here next turn";
        }

        /// <summary>
        /// Some modifiers shouldn't go
        /// </summary>
        /// <returns></returns>
        public override bool survivesRuin()
        {
            return true;
        }

        /// <summary>
        /// No crisis
        /// </summary>
        /// <returns></returns>
        public override bool canTriggerCrisis()
        {
            return false;
        }

        /// <summary>
        /// This returns the list of challenges
        /// </summary>
        /// <returns></returns>
        public override List<Challenge> getChallenges()
        {
            return this.challenges;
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
            return toReturn.getPortraitForeground();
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
