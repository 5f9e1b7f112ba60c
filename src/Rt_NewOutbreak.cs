/*
 * Starts a plague in an infiltrated human settlement. valid() requires a SettlementHuman at the
 * caster's location with infiltration above 0 and a plague level of exactly 0. Completion adds
 * plague through Property.addToPropertySingleShot at rt_newOutbreakStartStrength. It then sets
 * every Pr_PlagueImmunity charge at the location to 0. Progress per turn is Lore floored at 1.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Rt_NewOutbreak : Ritual
    {
        /// <summary>
        /// The unit whose location valid() checks; complete uses its own argument.
        /// </summary>
        public UA caster;

        public Rt_NewOutbreak(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        public override string getName()
        {
            return "New Outbreak";
        }

        public override string getDesc()
        {
            return "Causes a plague to start in this location. Drops plague immunity to 0% in this location.";
        }

        public override string getRestriction()
        {
            return "Requires a Human Settlement with <b>infiltration</b> above 0% with <b>plague</b> at 0%";
        }

        public override string getCastFlavour()
        {
            return "The disease seems to reappear with terrifying regularity. Despite all best efforts, all innoculations and quarantine procedures, it returns to take its terrible toll.";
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
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            }
            // Lore floored at 1 gives at least one point of progress per turn.
            return Math.Max(1, unit.getStatLore());

        }
        public override double getComplexity()
        {
            return 30;
        }
        public override int getCompletionMenace()
        {
            return 20;
        }
        public override int getCompletionProfile()
        {
            return 15;
        }
        public override bool validFor(UA ua)
        {
            return true;
        }
        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.plague;
        }
        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA u)
        {
            // Plague is added at the completing unit's location under the label "Deliberate
            // Outbreak", with its strength read from map parameters.
            Property.addToPropertySingleShot("Deliberate Outbreak", Property.standardProperties.PLAGUE, map.param.rt_newOutbreakStartStrength, u.location);
            // Every plague-immunity property at the location is zeroed, not only the first.
            foreach (Property p in u.location.properties)
            {
                if (p is Pr_PlagueImmunity)
                {
                    p.charge = 0;
                }
            }
        }

        public override bool valid()
        {
            SettlementHuman sh = caster.location.settlement as SettlementHuman;
            // Plague must be exactly 0, so any existing plague level blocks the ritual.
            // Infiltration must be strictly above 0, and a location without a human settlement
            // fails through the null check.
            return sh != null && sh.infiltration > 0 && caster.location.getStandardPropertyLevel(Property.standardProperties.PLAGUE) == 0;
        }
        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.DISEASE };
        }
        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
