/*
 * Offers an agent carrying shadow a trade: completing halves that shadow and removes a fixed
 * amount of sanity, floored at 0. validFor keeps out the chosen one and agents with no person or
 * no shadow. getUtility builds desire from shadow, awareness, world panic and pheromone properties
 * at the location. Progress is a flat 1 per turn.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class Ch_Vinerva_Salvation : Challenge
    {
        public Ch_Vinerva_Salvation(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            return "Gift of Salvation";
        }

        public override string getDesc()
        {
            return "Halves the shadow on the hero performing this challenge, but inflicts " + map.param.power_vinervaGiftSalvationSanityHit + " sanity damage";
        }

        public override double getProfile()
        {
            return 30;
        }

        public override double getMenace()
        {
            return 0;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.vinervaSalvation;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.OTHER;
        }

        public override bool validFor(UA ua)
        {
            if (ua == map.awarenessManager.getChosenOne())
            {
                return false;
            }


            return ua.person != null && ua.person.shadow > 0;
        }

        public override bool valid()
        {
            return true;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        public override int getCompletionProfile()
        {
            return 0;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Base", 1));
            }

            return 1;
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double ut = base.getUtility(ua, msgs);

            if (ua.person == null)
            {
                return ut;
            }

            // The factor s * (1 - s^2) is 0 at shadow 0 and at shadow 1, and peaks near s = 0.577
            // at about 0.385. At s = 0.5 it gives 0.375 of the parameter, so heavily shadowed
            // agents want this little.
            double mod = ua.person.shadow * map.param.ch_vinervaCleanseOwnSoulUtility * (1 - System.Math.Pow(ua.person.shadow, 2));
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Shadow", mod));
            }
            ut += mod;

            mod = ua.person.awareness * map.param.ch_vinervaCleanseOwnSoulUtilityAwareness;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Awareness", mod));
            }
            ut += mod;

            mod = map.worldPanic * map.param.ch_vinervaCleanseOwnSoulUtilityWorldPanic;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("World Panic", mod));
            }
            ut += mod;


            double pheromones = 0;
            foreach (Property p in location.properties)
            {
                if (p is Pr_Vinerva_Pheromones)
                {
                    // Charge counts as a percentage of the pheromone strength parameter. The term
                    // is reported only when positive.
                    pheromones += p.charge * 0.01 * map.param.power_vinervaPheromonesStrength;
                }
            }

            ut += pheromones;
            if (msgs != null && pheromones > 0)
            {
                msgs.Add(new ReasonMsg("Pheromones", pheromones));
            }

            return ut;
        }

        public override double getComplexity()
        {
            return 1;
        }

        public override void complete(UA u)
        {
            // One halving does not clear shadow: 0.8 becomes 0.4, which still passes the shadow
            // check in validFor.
            u.person.shadow /= 2f;
            u.person.sanity -= map.param.power_vinervaGiftSalvationSanityHit;
            // The clamp keeps sanity from going negative when the hit exceeds what remains.
            if (u.person.sanity < 0)
            {
                u.person.sanity = 0;
            }
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { (Tags.SHADOW) };
        }
    }
}
