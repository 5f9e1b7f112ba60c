/*
 * Defines a Command-based ritual with complexity 20 that places no menace or profile on
 * completion. valid() offers it only when the caster holds at least
 * map.param.ch_spreadInfluenceGoldCost gold and its location is a human settlement with
 * infiltration above zero that has no Pr_MammonsInfluence property yet.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Assets.Code;

namespace Assets.Code
{
    public class Rt_SpreadInfluence : Ritual
    {
        public UA caster;
        public Rt_SpreadInfluence(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        override public string getName()
        {
            return "Spread Influence";
        }

        override public string getDesc()
        {
            return "Spreads Mammon's Influence to a human settlement if it is not already present. Raises profile of The Mountain's wealth.";
        }

        override public string getRestriction()
        {
            return "Requires a Human Settlement with Infiltration above 0% and " + map.param.ch_spreadInfluenceGoldCost.ToString() + " <b>gold</b>";
        }

        public override string getCastFlavour()
        {
            return "Mammon is a creature born of the sins of humanity, and where there are humans there is Mammon, waiting to drive them to greed, avarice, envy and decadence.";
        }

        override public double getProfile()
        {
            return 10;
        }

        override public double getMenace()
        {
            return 20;
        }

        override public Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.COMMAND;
        }

        override public double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                // Command is floored at 1, so an agent with a zero stat still makes 1 progress per
                // turn.
                msgs.Add(new ReasonMsg("Stat: Command", Math.Max(1, unit.getStatCommand())));
            }
            return Math.Max(1, unit.getStatCommand());
        }

        override public double getComplexity()
        {
            return 20;
        }

        public override int getCompletionMenace()
        {
            return 0;
        }

        public override int getCompletionProfile()
        {
            return 0;
        }

        override public bool validFor(UA ua)
        {
            return true;
        }

        override public Sprite getSprite()
        {
            return map.world.iconStore.mammonsInfluence;
        }


        public override int isGoodTernary()
        {
            return -1;
        }
        override public void complete(UA u)
        {
        }

        override public bool valid()
        {
            // The checks run in order: gold, then an existing influence property, then the
            // settlement type and infiltration. The first failure returns false.
            if (caster.person.gold < map.param.ch_spreadInfluenceGoldCost)
                return false;
            foreach (Property p in caster.location.properties)
            {
                // One Pr_MammonsInfluence property is enough to block the ritual, so it can't be
                // stacked on the same location.
                if (p is Pr_MammonsInfluence)
                    return false;
            }
            // This also rejects a location with no settlement, because an is test on null is
            // false.
            if (caster.location.settlement is SettlementHuman == false)
                return false;
            SettlementHuman s = caster.location.settlement as SettlementHuman;
            SettlementHuman settlement = (s as SettlementHuman);
            // Infiltration must be strictly positive, so exactly 0 fails.
            if (settlement != null && settlement.infiltration > 0)
                return true;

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
