/*
 * Defines a lore challenge attached to one Pr_ArcaneSecret that sets the dangerous knowledge flag
 * on that secret. valid() offers it only while the flag is unset and the secret's teamLocked value
 * is 0. complete sets the flag, so each secret takes the effect at most once.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_DangerousKnowledge : Challenge
    {
        /// <summary>
        /// The secret this challenge changes; complete writes the flag to this object, so its owner
        /// sees the change too.
        /// </summary>
        public Pr_ArcaneSecret secret;

        public Ch_DangerousKnowledge(Location loc, Pr_ArcaneSecret secret) : base(loc)
        {
            this.secret = secret;
        }

        public override string getName()
        {
            return "Dangerous Knowledge";
        }

        public override string getDesc()
        {
            return "Causes this arcane secret to inflict " + map.param.ch_dangerousKnowledgeSanityDamage + " <b>sanity</b> damage to any hero mage who studies it.";
        }

        public override string getCastFlavour()
        {
            return "Humanity is blessed by its ignorance, as the true horror of the world, the profound nightmare which engulfs reality outside of humanity's tiny world,"
                + " is too terrible for their minds to handle. Those who learn too much will discover, too late, why the knowledge has been shunned for so many centuries.";
        }

        public override string getRestriction()
        {
            return "Requires an arcane secret available to humanity which hasn't yet received the dangerous knowledge effect";
        }

        public override double getProfile()
        {
            return 50;
        }

        public override double getMenace()
        {
            return 50;
        }

        public override int getCompletionProfile()
        {
            return map.param.ch_dangerousKnowledgeProfileGain;
        }

        public override int getCompletionMenace()
        {
            return map.param.ch_dangerousKnowledgeMenaceGain;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs = null)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            }

            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return map.param.ch_dangerousKnowledgeComplexity;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.madness;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA u)
        {
            // Setting the flag also makes valid() return false from now on, which removes the
            // challenge.
            secret.dangerousKnowledge = true;
        }

        public override bool valid()
        {
            // teamLocked must be 0, which matches the restriction that the secret be available to
            // humanity; a secret already flagged is excluded so the effect is never applied twice.
            return !secret.dangerousKnowledge && secret.teamLocked == 0;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] {Tags.CRUEL };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
