/*
 * Defines a Might challenge to kill a manticore at its location. Completion removes the first
 * PrWM_Manticore property found there and always gives the completing unit an I_ManticoreTrophy
 * item. Profile and menace are higher when the location belongs to a Society. getUtility makes the
 * challenge less attractive to units that already carry a trophy, and valid keeps it unavailable
 * until the map's burn-in has completed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_DefeatManticore : Challenge
    {
        public Ch_DefeatManticore(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            return "Defeat Manticore";
        }


        public override double getProfile()
        {
            // Profile is 70 when the location's soc is a Society and 30 otherwise, which includes
            // a null soc because the is check fails on null.
            if (location.soc is Society)
                return 70d;
            return 30;
        }


        public override double getMenace()
        {
            // Menace is likewise 80 inside a Society and 45 elsewhere.
            if (location.soc is Society)
                return 80d;
            return 45;
        }
        public override int getInherentDanger()
        {
            return 5;
        }
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Might", System.Math.Max(1, unit.getStatMight())));
            }
            // Progress per turn is the might stat, never below 1.
            return System.Math.Max(1, unit.getStatMight());
        }



        public override double getComplexity()
        {
            return 40;
        }

        public override int getCompletionProfile()
        {
            return 5;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.MIGHT;
        }

        public override bool validFor(UA ua)
        {

            return true;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.manticore;
        }

        public override int isGoodTernary()
        {
            return 0;
        }


        public override string getDesc()
        {
            return "Kill the wandering manticore in this location, gaining its head as a trophy (grants +1 might and command, only one trophy at a time can be used by an agent)";
        }


        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {


            // Starts from the base utility and then subtracts 50 for every trophy already held.
            double final = base.getUtility(ua,msgs);

            double val = 0;

            // Each I_ManticoreTrophy in the person's items counts, so two trophies give val =
            // -100.
            foreach (Item i in ua.person.items)
            {
                if(i is I_ManticoreTrophy)
                {
                    val -= 50;
                }
            }

            // The reason line is added only when there is a penalty, so units without a trophy see
            // no entry for it.
            if (val != 0)
            {
                final += val;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Already have a trophy", val));
                }
            }
            return final;
        }


        public override void complete(UA u)
        {
            Property target = null;
            // Only the first manticore property is taken. It is removed after the loop, so the
            // list is not changed while it is being enumerated.
            foreach (Property pr in location.properties)
            {
                if (pr is PrWM_Manticore)
                {
                    target = pr;
                    break;
                }
            }
            if (target != null)
            {
                location.properties.Remove(target);
            }

            // The trophy is granted even when no manticore property was found to remove.
            u.person.gainItem(new I_ManticoreTrophy(map),false);
        }

        public override bool valid()
        {
            // Unavailable until the map's burn-in is complete.
            return map.burnInComplete;
        }


        public override int[] buildPositiveTags()
        {
            return new int[] {Tags.COMBAT, Tags.DANGER, Tags.AMBITION };
        }
        public override int[] buildNegativeTags()

        {
            return new int[] { };
        }
    }
}
