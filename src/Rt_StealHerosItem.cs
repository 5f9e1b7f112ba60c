/*
 * Defines an Intrigue ritual that gives the performing agent a personal item tied to a hero whose
 * home location is the caster's current location. valid() needs at least one non-commandable UAG
 * homed there and a human settlement with infiltration above zero. complete() picks one UAG homed
 * there at random and gives the performing agent a new I_PersonalItem bound to that hero's person.
 * Complexity grows with the settlement's security.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Assets.Code;

namespace Assets.Code
{
    public class Rt_StealHerosItem : Ritual
    {
        public UA caster;
        public Rt_StealHerosItem(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        override public string getName()
        {
            return "Steal Hero's Item";
        }

        override public string getDesc()
        {
            return "Steal a personal item belonging to a hero with their home location here. Steals one at random if multiple heroes have their home location in this place. This challenge increases in complexity with location security.";
        }

        override public string getRestriction()
        {
            return "Requires a Human Settlement with Infiltration above 0% which is home to at least one hero";
        }

        public override string getCastFlavour()
        {
            return "The item may lack in monetary value, but its price may be a friendship, a marriage, a kingdom, an entire world.";
        }

        override public double getProfile()
        {
            return 25;
        }

        override public double getMenace()
        {
            return 25;
        }

        override public Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.INTRIGUE;
        }

        override public double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Intrigue", Math.Max(1, unit.getStatIntrigue())));
            }
            return Math.Max(1, unit.getStatIntrigue());
        }

        override public double getComplexity()
        {
            if (caster.location.settlement != null)
            {
                // Example: security 2 gives 20 + 5*2 = 30. A location with no settlement uses a
                // flat 30.
                return 20 + 5 * caster.location.settlement.getSecurity(null);
            }
            else
                return 30;
        }

        public override int getCompletionMenace()
        {
            return 5;
        }

        public override int getCompletionProfile()
        {
            return 5;
        }

        override public bool validFor(UA ua)
        {
            return true;
        }

        override public Sprite getSprite()
        {
            return map.world.iconStore.i_personalItem;
        }


        public override int isGoodTernary()
        {
            return -1;
        }
        override public void complete(UA u)
        {
            int x = 0;
            UAG tUAG = null;
            // This scans every unit on the map, not only those present, because the link is the
            // home location index.
            foreach (Unit tU in map.units)
            {
                UAG uag = tU as UAG;
                if (uag != null && tU.homeLocation == caster.location.index)
                {
                    x++;
                    // Reservoir pick: the k-th matching hero replaces the current choice with
                    // chance 1/k, so in one pass each matching UAG is chosen with equal
                    // probability.
                    if (Eleven.random.Next(x) == 0)
                    {
                        tUAG = uag;
                    }
                }
            }
            // With no match, nothing is given and the ritual ends without a message.
            if (tUAG != null)
            {
                // A new item is created that references the hero's person. Nothing in the hero's
                // own item list is touched here.
                u.person.gainItem(new I_PersonalItem(map, tUAG.person), false);
            }
        }

        override public bool valid()
        {
            foreach (Unit tU in map.units)
            {
                UAG uag = tU as UAG;
                // The first qualifying hero settles the answer. The settlement check doesn't
                // depend on which hero matched, so later heroes couldn't change it.
                if (uag != null && tU.homeLocation == caster.location.index && !tU.isCommandable())
                {
                    SettlementHuman settlement = caster.location.settlement as SettlementHuman;
                    if (settlement != null && settlement.infiltration > 0)
                        return true;
                    return false;
                }
            }
            return false;
        }

        override public int[] buildPositiveTags()
        {
            return new int[] { };
        }
        override public int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
