/*
 * An Intrigue ritual that uses a personal item carried by the agent to turn the local ruler
 * against the item's owner. valid needs a human settlement with infiltration above 0 and a ruler
 * at the caster's location. validFor needs at least one personal item whose owner is not that
 * ruler. complete repeats that item check, applies the grudge for the first matching item only,
 * and removes that item from the agent's inventory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;


namespace Assets.Code
{
    public class Rt_CauseCourtScandal : Ritual
    {
        public UA caster;
        public Rt_CauseCourtScandal(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        public override string getName()
        {
            return "Cause Court Scandal";
        }

        public override string getDesc()
        {
            return "If you have a personal item belonging to a character, cause the ruler of this location to gain disliking towards that character. This challenge increases in complexity with location security.";

        }

        public override string getRestriction()
        {
            return "Requires a Human Settlement with a ruler and Infiltration above 0%, and a personal item belonging to a different person";
        }

        public override string getCastFlavour()
        {
            return "\"I follow him to serve my turn upon him.\"\n\n-Iago, Othello, Shakespeare";

        }

            public override double getProfile()
        {
            return 25;
        }

        public override double getMenace()
        {
            return 25;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.INTRIGUE;
        } 


        /// <summary>
        /// Progress is the agent's Intrigue, floored at 1 so a zero-Intrigue agent still advances.
        /// The message list gets the same value when one is supplied.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Intrigue", Math.Max(1, unit.getStatIntrigue())));
            }
            return Math.Max(1, unit.getStatIntrigue());
        }

        
        /// <summary>
        /// Complexity grows linearly with security. Security 3 gives 15 + 21 = 36; a location
        /// without a settlement stays at 15.
        /// </summary>
        public override double getComplexity()
        {
            if (location.settlement != null)
            {
                return 15 + 7 * location.settlement.getSecurity(null);
            }
            else
            {
                return 15;
            }
        }

        public override int getCompletionMenace()
        {
            return 10;
        }

        public override int getCompletionProfile()
        {
            return 5;
        }

        /// <summary>
        /// Returns true at the first personal item whose owner index differs from the local
        /// ruler's. It returns false when the agent holds no personal items, when there is no
        /// ruler, or when every personal item belongs to the ruler.
        /// </summary>
        public override bool validFor(UA ua)
        {
            foreach (Item i in ua.person.items)
            {
                I_PersonalItem p = i as I_PersonalItem;
                if (p != null)
                {
                    if (ua.location.person() != null && ua.location.person().index != p.personID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.i_personalItem;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA u)
        {
            // Iterates by index rather than with foreach so that the matching slot can be cleared
            // in place.
            for (int l = 0; l < u.person.items.Length; l++)
            {
                I_PersonalItem p = u.person.items[l] as I_PersonalItem;
                if (p != null)
                {
                    if (u.location.person() != null && u.location.person().index != p.personID)
                    {
                        // The grudge is applied by passing the owner's person index offset by
                        // 10000 to the ruler's preference system.
                        u.location.person().decreasePreference(10000 + p.personID);
                        msgString = u.getName()+" strategically places personal belongings of "+map.persons[p.personID].getName()+" near the home of "+u.location.person().getName()+", causing suspicions of misdeeds, betrayals of trust and deceits. This has caused "+u.location.person().getName()+" to gain a personal grudge towards "+map.persons[p.personID].getName();
                        // Clearing the slot consumes the item. A second qualifying item stays in
                        // the inventory for a later cast.
                        u.person.items[l] = null;
                        // Returning here limits each completion to one item and one grudge. If no
                        // item qualifies, nothing changes and msgString is left as it was.
                        return;
                    }
                }
            }

        }


        public override bool valid()
        {
            // Checks the caster's current location rather than the ritual's stored location. The
            // ruler requirement here is what lets validFor and complete expect a ruler to be
            // present.
            SettlementHuman human = caster.location.settlement as SettlementHuman;
            return human != null && human.infiltration > 0 && caster.location.person() != null;
        }



        public override int[] buildPositiveTags()
        {
            return new int[] { };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
