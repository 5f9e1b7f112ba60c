/*
 * A decoy property with no effect of its own. It loses 1 charge per turn and offers one purge
 * challenge. It stays when the settlement is ruined and never counts as a crisis.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class Pr_FleetingServant : Property
    {

        public Challenge challenge;

        public List<Challenge> challenges = new List<Challenge>();

        public Pr_FleetingServant(Location loc)
            : base(loc)
        {
            // The purge challenge is given only the location, not this property.
            challenge = new Ch_PurgeFleetingServant(loc);
            challenges.Add(challenge);
        }

        public override string getName()
        {
            return "Fleeting Servant";
        }

        public override void turnTick()
        {
            // Decays every turn, tutorial included, because no tutorial check comes first.
            influences.Add(new ReasonMsg("Disappearing", -1));
        }


        public override bool canTriggerCrisis()
        {
            return false;
        }

        public override bool removedOnRuin()
        {
            return false;
        }

        public override string getDesc()
        {

            return "Does nothing by itself, but the heroes believe it to be a threat, and will move to purge it, wasting their time and efforts. Timed well, it can prevent the heroes from responding to the real threats your plans create.";
        }

        public override double getProsperityInfluence()
        {
            return 0;
        }

        public override List<Challenge> getChallenges()
        {
            return challenges;
        }

        public override Sprite getSprite(World world)
        {
            return world.iconStore.fleetingServant;
        }

        public override Property.standardProperties getPropType()
        {
            return global::Assets.Code.Property.standardProperties.OTHER;
        }
    }

}
