/*
 * Produces an arcane secret in a plague-struck human settlement. valid() requires the caster's
 * location to hold a SettlementHuman with a plague level of at least 75. Completion adds a new
 * Pr_ArcaneSecret, with teamLocked set to -1, to the completing unit's location. Progress per turn
 * is Lore floored at 1.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{

    public class Rt_MedicalExperimentation : Ritual
    {
        /// <summary>
        /// The unit whose location valid() checks for a human settlement and plague.
        /// </summary>
        public UA caster;

        public Rt_MedicalExperimentation(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        public override string getName()
        {
            return "Medical Experimentation";
        }

        public override string getDesc()
        {
            return "Produces an <b>Arcane Secret</b> here, which is only accessible to agents. You may use this secret to gain magical mastery, at the risk of causing a magical arms race";
        }

        public override string getRestriction()
        {
            return "Requires a Human Settlement with <b>plague</b> at least 75%";
        }

        public override string getCastFlavour()
        {
            return "A lot can be learnt, by how the plague affects the human physiology, as long as one lacks any form of morality or restraint. In the darkness, they are doing terrible things, in the pursuit of unholy knowledge.";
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
            return 70;
        }
        public override int getCompletionMenace()
        {
            return 15;
        }
        public override int getCompletionProfile()
        {
            return 5;
        }
        public override bool validFor(UA ua)
        {
            return true;
        }
        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.medicalExperimentation;
        }
        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA u)
        {
            // The secret is built for the completing unit's location, while valid() looks at the
            // stored caster's location.
            Pr_ArcaneSecret prop = new Pr_ArcaneSecret(u.location);
            prop.teamLocked = -1;
            // Each completion adds another property rather than replacing an existing one, so
            // repeating the ritual at one place stacks secrets.
            u.location.properties.Add(prop);
        }
        /// <summary>
        /// Requires a human settlement with a plague level of at least 75.
        /// </summary>
        public override bool valid()
        {
            // The as cast yields null both for non-human settlements and for a missing settlement,
            // so either fails. A plague level of exactly 75 passes.
            SettlementHuman sh = caster.location.settlement as SettlementHuman;
            return sh != null && caster.location.getStandardPropertyLevel(Property.standardProperties.PLAGUE) >= 75;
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
