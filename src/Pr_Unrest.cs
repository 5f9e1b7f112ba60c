namespace Assets.Code
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Stores an Unrest event
    /// Unrest is a local disturbance to the peace caused by the local populace
    /// </summary>
    public class Pr_Unrest : Property
    {
        /// <summary>
        /// Associated challenge
        /// </summary>
        public Challenge challenge;

        /// <summary>
        /// A list of possible challenges
        /// </summary>
        public List<Challenge> challenges = new List<Challenge>();

        /// <summary>
        /// Available actions
        /// </summary>
        public List<Action> actions = new List<Action>();

        /// <summary>
        /// This create new instances in the savefile loader
        /// </summary>
        /// <param name="loc"></param>
        public Pr_Unrest(Location loc) : base(loc)
        {
            // In the tutorial only the actions are offered, with no challenges.
            if (!map.tutorial)
            {
                // Reduce unrest
                challenge = new Ch_ReduceUnrest(loc);
                challenges.Add(challenge);

                // Fuelling the fire
                challenge = new Ch_FuelTheFire(loc);
                challenges.Add(challenge);
            }

            // Act Reduce Unrest
            actions.Add(new Act_ReduceUnrest(loc));

            // Brutal crackdown
            actions.Add(new Act_BrutalCrackdown(loc));
        }

        /// <summary>
        /// Display name
        /// </summary>
        /// <returns></returns>
        public override string getName()
        {
            return "Unrest";
        }

        /// <summary>
        /// Main AI loop for this property
        /// </summary>
        public override void turnTick()
        {
            this.influences.Add(new ReasonMsg("Natural Tendency towards Peace", -1.0));

            // Tutorial cap at 200 to prevent deaths
            if (map.tutorial && charge > 200)
            {
                charge = 200;
            }

            // Trigger the special event!
            if (this.charge >= 300.0)
            {
                // After the crisis the charge drops back to 150, not 0, so a second crisis can
                // come sooner. The drop happens even if the event key is missing.
                this.charge = 150.0;

                string evKey = "anw.modifierUnrestCrisis";
                if (EventManager.events.ContainsKey(evKey))
                {
                    EventContext cont = EventContext.withLocation(location.map, location);
                    cont.map.world.prefabStore.popEvent(EventManager.events[evKey].data, cont, null, false);
                }
            }
        }

        /// <summary>
        /// Give it a background
        /// </summary>
        /// <returns></returns>
        public override bool hasHexView()
        {
            return true;
        }

        /// <summary>
        /// Fading icon
        /// </summary>
        /// <returns></returns>
        public override Sprite hexViewSprite()
        {
            return map.world.iconStore.fadedUnrest;
        }

        /// <summary>
        /// Yes
        /// </summary>
        /// <returns></returns>
        public override bool canTriggerCrisis()
        {
            return true;
        }

        /// <summary>
        /// Custom prosperity influence
        /// </summary>
        /// <returns></returns>
        public override double getProsperityInfluence()
        {
            // Charge 200 reduces prosperity by 1.
            return -(charge / 200.0);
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
            return world.iconStore.unrest;
        }

        /// <summary>
        /// Get this type
        /// </summary>
        /// <returns></returns>
        public override standardProperties getPropType()
        {
            return standardProperties.UNREST;
        }

        /// <summary>
        /// Description text
        /// </summary>
        /// <returns></returns>
        public override string getDesc()
        {
            return "The population of this location is angered against their rulers, and protests can lead to riots which can lead to violent uprisings. Unrest decreases security, allowing easier infiltration, and can spread to nearby locations. Nobles will prioritise actions which reduce unrest.";
        }

        /// <summary>
        /// Crisis text
        /// </summary>
        /// <returns></returns>
        public override string getCrisis()
        {
            return "If this modifier reaches 300% the people will rise up and execute their current ruler.";
        }
    }
}
