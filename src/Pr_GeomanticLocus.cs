/*
 * A geomancy focus that builds charge up to 100 and offers ten spell challenges, each given this
 * instance so they can read its charge. It is not deleted at zero charge and survives the ruin of
 * the settlement, so the location keeps it for good unless outside code removes it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Pr_GeomanticLocus : Property
    {
        public Challenge challenge;
        public List<Challenge> challenges = new List<Challenge>();

        public Pr_GeomanticLocus(Location loc)
            : base(loc)
        {

            challenges.Add(new Mg_AraneFortress(loc, this));
            challenges.Add(new Mg_AssaultChanneller(loc, this));
            challenges.Add(new Mg_Tremor(loc,this));
            challenges.Add(new Mg_Volcano(loc, this));
            challenges.Add(new Mg_BringTheSnows(loc, this));
            challenges.Add(new Mg_DeathOfTheSun(loc, this));
            challenges.Add(new Mg_G_Nurture(loc, this));
            challenges.Add(new Mg_G_BountifulHarvest(loc, this));
            challenges.Add(new Mg_G_AssaultChanneller(loc, this));
            challenges.Add(new Mg_N_GeomanticSupport(loc, this));
        }

        public override string getName()
        {
            return "Geomantic Locus";
        }

        public override void turnTick()
        {
            // Passive growth stops at 100. Anything above that has to come from other sources.
            if (charge < 100)
            {
                influences.Add(new ReasonMsg("Arcane Accumulation", 1));
            }
        }

        // Does not show crisis for confused player
        public override bool canTriggerCrisis()
        {
            return false;
        }


        /// <summary>
        /// Returning false keeps the locus in place after spells drain charge to zero, so it can
        /// build up again.
        /// </summary>
        public override bool deleteOnZero()
        {
            return false;
        }

        public override bool survivesRuin()
        {
            return true;
        }


        public override string getDesc()
        {
            return "This place is a focal point for creation itself, the raw magics of the world are ready to reshape the landscape following the will of any skilled in geomatic magic. The higher the charge, the more powerful the spells cast here can be.";
       }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.geomanticLocus;

        }

        public override Property.standardProperties getPropType()
        {
            return global::Assets.Code.Property.standardProperties.GEOMANCY;
        }

    }

}
