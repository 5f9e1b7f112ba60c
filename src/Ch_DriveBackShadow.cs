/*
 * Defines a Lore challenge bound to one SettlementHuman that pulls that settlement's shadow toward
 * the lowest shadow among neighbouring human settlements. getUtility rates how much more
 * enshadowed this location is than its least-shadowed human neighbour, scaled down by the unit's
 * own shadow. valid requires the settlement to still hold more than 0.05 shadow, and validFor
 * requires the unit's person to hold less than 0.5. Completion closes half the gap and posts a
 * SHADOW_DRIVEN_BACK message.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_DriveBackShadow : Challenge
    {

        /// <summary>
        /// This settlement's shadow is read by getUtility and valid and written by complete; it is
        /// set once in the constructor.
        /// </summary>
        public SettlementHuman hum;

        public Ch_DriveBackShadow(Location loc, SettlementHuman hum) : base(loc)
        {
            this.hum = hum;
        }

        public override string getName()
        {
            return "Drive Back Shadow";
        }

        public override double getProfile()
        {
            return 60;
        }

        public override string getDesc()
        {
            return "Reduce the shadow in this location. Amount removed is proportional to the neighbouring human settlement with the lowest shadow. The lower this location's neighbours' shadow, the more effect this quest will have.";
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }


        public override double getMenace()
        {
            return 0;
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {

            // With no shadow left to remove, the challenge is rated -50 and the base utility is
            // skipped.
            if(hum.shadow == 0)
            {
                return -50;
            }
            // This works out to (3 - shadow) / 3, so location shadow 0 gives 1 and shadow 1 gives
            // about 0.667.
            double threat = (1 - location.getShadow() + 2) / 3;

            // Holds the largest positive gap between this location's shadow and a human
            // neighbour's shadow, which comes from the least-shadowed neighbour. It starts at 0,
            // so neighbours darker than this location never count.
            double smallestThreat = 0;
            foreach(Link l in location.links)
            {
                if (!(l.other(location).settlement is SettlementHuman)) continue;
                double newThreat = location.getShadow() - l.other(location).getShadow();
                if (newThreat > smallestThreat)
                    smallestThreat = newThreat;
            }
            // With no human neighbour, or none less shadowed than this location, the challenge is
            // rated -50.
            if (smallestThreat == 0)
            {
                return -50;
            }
            // Example: location shadow 0.8 and a human neighbour at 0.2 give a gap of 0.6 and
            // threat (3 - 0.8) / 3 ≈ 0.733, so 130 * 0.6 * 0.733 ≈ 57.2. A person with shadow 0.25
            // then keeps 75% of this, about 42.9.
            double final = 130 * smallestThreat * threat;
            final *= 1 - ua.person.shadow;


            if(msgs != null)
            {
                msgs.Add(new ReasonMsg("Threat of shadow spread", final));
            }

            // The base utility is added last, after the shadow term has been recorded in msgs.
            return base.getUtility(ua,msgs) + final;
        }
        public override Sprite getSprite()
        {
            return map.world.iconStore.driveBackShadow;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }


        public override bool validFor(UA ua)
        {
            // Only units whose person has shadow below 0.5 can take this on.
            return ua.person.shadow < 0.5;
        }

        public override bool valid()
        {
            // The challenge lapses once the settlement's shadow is at or below 0.05.
            return hum.shadow > 0.05;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        public override int getCompletionProfile()
        {
            return 3;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", System.Math.Max(1,unit.getStatLore())));
            }
            return System.Math.Max(1,unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 40;
        }


        public override void complete(UA u)
        {
            // Starts from the settlement's own shadow, so a neighbour counts only if its shadow is
            // lower than that.
            double smallestThreat = hum.shadow;
            foreach (Link l in location.links)
            {
                if (!(l.other(location).settlement is SettlementHuman)) continue;
                if (l.other(location).getShadow() < smallestThreat)
                    smallestThreat = l.other(location).getShadow();
            }

            // Moves the shadow halfway to the lowest value: 0.8 with a neighbour at 0.2 becomes
            // 0.5. With no lower neighbour, the shadow is unchanged.
            hum.shadow = (hum.shadow + smallestThreat) / 2;

            map.addUnifiedMessage(u, location, "Shadow Driven Back", u.getName() + " has driven back the shadow at " + location.getName(true) + ", reducing the enshadowment of the location, but not the ruler.\n\nHeroes will attempt to drive back the shadow in the world, working away at the edges of the sea of darkness, as long as their own selves remain sufficiently free of shadow to see the danger it poses. Once they reach 100% shadow they will cease this defence altogether", UnifiedMessage.messageType.SHADOW_DRIVEN_BACK);
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { };
        }
        public override int[] buildNegativeTags()

        {
            return new int[] {Tags.SHADOW};
        }
    }
}
