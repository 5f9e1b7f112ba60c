/*
 * An NPC-only ritual tied to a T_CallOfTheAbyss trait. Utility rises with the call's strength, and
 * the ritual is valid only while that strength is above zero. Completing it sets the strength to
 * zero and adds 3 to the call's exhaustion. Progress per turn is Lore floored at 1.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Rt_MaintainHumanity : Ritual
    {
        /// <summary>
        /// The call trait given to the constructor; utility, validity and completion all read or
        /// change it.
        /// </summary>
        public T_CallOfTheAbyss call;
        /// <summary>
        /// Set by the constructor but not read in this class.
        /// </summary>
        public UA caster;

        public Rt_MaintainHumanity(Location loc, UA parent, T_CallOfTheAbyss call) : base(loc)
        {
            caster = parent;
            this.call = call;
        }

        public override string getName()
        {
            return "Maintain Humanity";
        }

        public override string getCastFlavour()
        {
            return "The enemy is insiduous, the cult slips in past even the most vigilant and watchful guards, and an atmosphere of suspicion and paranoia arises. Anyone could be a suspect, and any clues found will be taken as certain proof, as long as a few subtle magics are used to fascinate the investigators and further their fears and biases.";
        }

        public override string getDesc()
        {
            return "Human-only action, unable to be employed by agents";
        }

        public override string getRestriction()
        {
            return "";
        }
        public override double getProfile()
        {
            return 10;
        }
        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double u = base.getUtility(ua, msgs);

            // Strength is weighted by 1.4, so a call of strength 50 adds 70 to the base utility.
            // The same figure goes into msgs when a list is given.
            u += call.strength * 1.4;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Strength of the Call X 1.4", call.strength * 1.4));
            }
            return u;
        }
        public override double getMenace()
        {
            return 0;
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
            return Math.Max(1, unit.getStatLore());
        }
        public override double getComplexity()
        {
            return 30;
        }
        public override int getCompletionMenace()
        {
            return 0;
        }
        public override int getCompletionProfile()
        {
            return 0;
        }
        public override bool validFor(UA ua)
        {
            // Units the player can command are excluded, so only AI-run units take this action.
            if (ua.isCommandable())
            {
                return false;
            }
            return call.strength > 0;
        }

        public override bool npcOnly()
        {
            return true;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.deepOnes;
        }
        public override int isGoodTernary()
        {
            return 1;
        }

        public override void complete(UA cast)
        {
            // Zeroing strength makes valid and validFor false until the call regains strength.
            // Exhaustion grows by 3 on each completion, so 2 becomes 5.
            call.strength = 0;
            call.exhaustion += 3;
        }
        public override bool valid()
        {
            return call.strength > 0;
        }
        public override int[] buildPositiveTags()
        {
            return new int[] { };
        }
        public override int[] buildNegativeTags()
        {
            // DEEPONES is listed as a negative tag, while the positive tag list is empty.
            return new int[] { Tags.DEEPONES };
        }
    }
}
