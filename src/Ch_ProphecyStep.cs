/*
 * Defines the Lore challenge that advances the chosen one's prophecy; completion raises the level
 * of each T_ChosenOne trait by one. validFor admits only the chosen one, only while world panic is
 * at least 0.25, and only while that trait is still at level 0, so one completion closes the
 * challenge to that unit. valid separately requires panic at or above panic_forProphecyStep.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_ProphecyStep : Challenge
    {
        public Ch_ProphecyStep(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            return "Hero's Journey";
        }

        public override string getDesc()
        {
            return "The prophecy describes the Chosen One as searching for the truth in ruins from the ages before humanity";
        }


        public override double getProfile()
        {
            return 1000;
        }


        public override double getMenace()
        {
            return 0;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {


            // Starts from the base utility, subtracts 25, then adds 100 times the person's
            // awareness and 100 times world panic.
            double final = base.getUtility(ua, msgs);

            double val = -25;
            final += val;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Cost to Self", val));
            }

            val = 100 * ua.person.awareness;
            final += val;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Awareness", val));
            }

            // Example: awareness 0.4 and panic 0.3 give -25 + 40 + 30 = 45 on top of the base
            // utility.
            val = 100 * map.worldPanic;
            final += val;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("World Panic", val));
            }
            return final;
        }


        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", unit.getStatLore()));
            }
            // Progress is the raw lore stat, with no floor.
            return unit.getStatLore() ;
        }

        



        public override double getComplexity()
        {
            return 25;
        }


        public override bool validFor(UA ua)
        {
            if(map.awarenessManager.getChosenOne() != ua)
            {
                return false;
            }
            // This fixed panic threshold is checked in addition to the parameter used by valid.
            if (map.worldPanic < 0.25) return false;

            foreach (Trait t in ua.person.traits)
            {
                if (t is T_ChosenOne)
                {
                    // The first T_ChosenOne trait decides the result, and a unit without one is
                    // rejected.
                    return t.level == 0;
                }
            }
            return false;

        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.theProphecy;
        }

        public override int isGoodTernary()
        {
            return 1;
        }


        public override void complete(UA u)
        {

            foreach (Trait t in u.person.traits)
            {
                if (t is T_ChosenOne)
                {
                    // Raises every T_ChosenOne trait, so after one completion the level-0 check in
                    // validFor fails.
                    t.level++;
                }
            }
        }

        public override bool valid()
        {
            return map.worldPanic >= map.param.panic_forProphecyStep;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] {Tags.AMBITION };
        }
        public override int[] buildNegativeTags()

        {
            return new int[] {};
        }
    }
}
