/*
 * Marks where a person died and keeps what later challenges need about them. It stores the
 * person's full name, their unit if it was a UA, and their index into map.persons. Three
 * challenges that share this instance are built in the constructor. Charge drops by 1 each turn,
 * and the property survives the ruin of the settlement.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Pr_FallenHuman : Property
    {
        public Challenge challenge;

        public UA ua;
        public string nameOnDeath;

        public int personIndex;


        public List<Challenge> challenges = new List<Challenge>();

        public Pr_FallenHuman(Location loc, Person person)
            : base(loc)
        {
            // The name is copied at construction so the description still has it. Trait and icon
            // lookups instead go through personIndex each time.
            nameOnDeath = person.getFullName();
            if (person.unit is UA)
            {
                ua = (UA)person.unit;
            }

            personIndex = person.index;

            challenges.Add(new Ch_SecretsOfDeath(loc,this));
            challenges.Add(new Ch_SummonFirstDaughter(loc, this));
            challenges.Add(new Mg_Vampire(loc, this));
        }

        public override string getName()
        {
            return "Human Soul";
        }

        public override void turnTick()
        {
            influences.Add(new ReasonMsg("Spirit dissipating",-1));        
        }

        public override string getDesc()
        {
            string th = "";
            // Checks the person's current traits on each call. If any of them is T_TheHunger, the
            // vampire hint is added to the text.
            foreach(Trait t in map.persons[personIndex].traits)
            {
                if(t is T_TheHunger)
                {
                    th = " This character died under the effect of The Hunger, and may be returned to unlife as a vampire";
                }
            }
            return "This location has the spirit of the fallen human " + nameOnDeath + ". Certain powers or abilities can make use of this."+ th;
        }

        public override bool canTriggerCrisis()
        {
            return false;
        }


        public override bool survivesRuin()
        {
            return true;
        }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override Sprite getSprite(World world)
        {
            // Uses the stored index rather than a stored Person reference, so the icon comes from
            // whatever map.persons holds at that index.
            return world.map.persons[personIndex].getIconFore();
        }

        public override Property.standardProperties getPropType()
        {
            return global::Assets.Code.Property.standardProperties.OTHER;
        }
    }

}
