/*
 * A Lore ritual that removes plague from a human settlement and lowers the completing agent's
 * menace by 5. valid requires a human settlement at the caster's location whose plague level is
 * above 0. validFor accepts any agent. Completion applies a single large negative change to the
 * location's plague property.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;


namespace Assets.Code
{
    public class Rt_CurePlague : Ritual
    {
        public UA caster;
        public Rt_CurePlague(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        public override string getName()
        {
            return "Cure Plague";
        }

        public override string getDesc()
        {
            // The 5 in the text matches the addMenace(-5) in complete; both must be changed
            // together.
            return "Cures all plague in this location, reduces this agent's menace by "+5;

        }

        public override string getRestriction()
        {
            return "Requires a Human Settlement with <b>plague</b> above 0%";
        }

        public override string getCastFlavour()
        {
            return "The pestillence abates, for now at least. The doctor operates in silence, but with incredible skill and precision.";

        }

            public override double getProfile()
        {
            return 10;
        }

        public override double getMenace()
        {
            return 20;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.LORE;
        }


        /// <summary>
        /// Progress is the agent's Lore, floored at 1, against a complexity of 15.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            }
            return Math.Max(1, unit.getStatLore());
        }


        public override double getComplexity()
        {
            return 15;
        }

        public override int getCompletionMenace()
        {
            return 0;
        }

        public override int getCompletionProfile()
        {
            return 5;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.plagueImmunity;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA u)
        {
            // Applies a one-off change of -400 to the plague property at the agent's current
            // location, recorded under the label Cure.
            Property.addToPropertySingleShot("Cure", Property.standardProperties.PLAGUE, -400, u.location);
            // Lowers the agent's own menace by 5, while getCompletionMenace adds none.
            u.addMenace(-5);
        }
        
        public override bool valid()
        {
            SettlementHuman human = caster.location.settlement as SettlementHuman;
            // The human-settlement test and the plague test both use the caster's location; plague
            // exactly at 0 is rejected.
            return human != null && caster.location.getStandardPropertyLevel(Property.standardProperties.PLAGUE)>0;
        }



        public override int[] buildPositiveTags()
        {
            // DISEASE is the only positive tag, and there are no negative tags.
            return new int[] {Tags.DISEASE};
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
