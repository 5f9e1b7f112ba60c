/*
 * Defines an Intrigue ritual that gives the performing agent a new I_PersonalItem bound to the
 * person returned by person() on the caster's location. It is offered at any human settlement with
 * infiltration above zero. Its complexity rises with that settlement's security: 20 plus 5 per
 * security point, or 30 when there is no settlement.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Assets.Code;

namespace Assets.Code
{
    public class Rt_StealRulerItem : Ritual
    {
        public UA caster;
        public Rt_StealRulerItem(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        override public string getName()
        {
            return "Steal Ruler's Item";
        }

        override public string getDesc()
        {
            return "Steal a personal item belonging to the ruler of this settlement, for use in later schemes and rituals. This challenge increases in complexity with location security.";
        }

        override public string getRestriction()
        {
            return "Requires a Human Settlement with Infiltration above 0%";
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
            // Progress equals Intrigue, floored at 1, so a zero stat still advances the challenge.
            return Math.Max(1, unit.getStatIntrigue());
        }

        override public double getComplexity()
        {
            if (caster.location.settlement != null)
            {
                // Example: security 4 yields 20 + 5*4 = 40 complexity, so an agent making 4
                // progress a turn needs 10 turns.
                return 20 + 5 * caster.location.settlement.getSecurity(null);
            }
            else
                return 30;
        }

        public override int getCompletionMenace()
        {
            return 10;
        }

        public override int getCompletionProfile()
        {
            return 3;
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
			// person() is called again inside the block. If it returns null at completion, the
			// agent receives nothing.
			if (caster.location.person() != null)
            {
                u.person.gainItem(new I_PersonalItem(map, caster.location.person()), false);
			}
        }

        override public bool valid()
        {
            SettlementHuman settlement = caster.location.settlement as SettlementHuman;
            // Only the settlement type and its infiltration are checked here; whether a person is
            // present is checked in complete().
            if (settlement != null && settlement.infiltration > 0)
                return true;
            return false;
        }

        override public int[] buildPositiveTags()
        {
            return new int[] { Tags.DISEASE };
        }
        override public int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
