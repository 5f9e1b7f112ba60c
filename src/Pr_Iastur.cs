/*
 * Holds a single Ch_WavesOfMadness challenge, which gets this instance. turnTick does nothing, and
 * the actions list stays empty unless outside code fills it. The property shows a hex overlay and
 * never counts as a crisis.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Code
{
    public class Pr_Iastur : Property
    {
        public Challenge challenge;

        public List<Challenge> challenges = new List<Challenge>();
        public List<Action> actions = new List<Action>();


        public Pr_Iastur(Location loc)
            : base(loc)
        {
            challenge = new Ch_WavesOfMadness(loc, this);
            challenges.Add(challenge);
            
        }

        public override string getName()
        {
            return "Iastur";
        }

        public override void turnTick()
        {
          

        }

        public override bool hasHexView()
        {
            return true;
        }

        public override Sprite hexViewSprite()
        {
            return map.world.iconStore.iasturFaded;
        }

        public override bool canTriggerCrisis()
        {
            return false;
        }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override List<Action> getActions()
        {
            return actions;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.iastur;
        }

        public override Property.standardProperties getPropType()
        {
            return global::Assets.Code.Property.standardProperties.OTHER;
        }

        public override string getDesc()
        {
            return "Iastur's Soul is here. Those who possess the tome can strengthen or weaken the Laughing King, perhaps either winning or losing the game.";
        }
    }

}
