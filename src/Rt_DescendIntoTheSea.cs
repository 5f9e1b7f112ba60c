/*
 * Turns an agent answering a call of the abyss into an uncontrolled Deep One. The ritual is tied
 * to one T_CallOfTheAbyss instance and stays valid only while that call's strength is above 0.
 * getUtility weighs call strength and exhaustion against the person's light of soul and sanity.
 * complete zeroes the call, removes the agent from the map, adds a UAEN_DeepOne for the same
 * person under the dark society, and gives up any rulership the person held.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;


namespace Assets.Code
{
    public class Rt_DescendIntoTheSea : Ritual
    {
        /// <summary>
        /// The call object is shared with whatever created this ritual. Zeroing its strength in
        /// complete also makes valid return false afterwards.
        /// </summary>
        public T_CallOfTheAbyss call;
        public UA caster;
        public Rt_DescendIntoTheSea(Location loc, UA parent, T_CallOfTheAbyss call) : base(loc)
        {
            caster = parent;
            this.call = call;
        }

        public override string getName()
        {
            return "Descend into the Sea";
        }

        public override string getCastFlavour()
        {
            return "The skin falls off, the body frees itself from the last human flesh, and the creature is reborn into a shape more suitable for its future beneath the waves";

        }

        public override string getDesc()
        {
            return "Turns this unit into a non-controllable Deep One, who will automatically travel the world attempting to spread Deep One Cults. Agents removed in this fashion will no longer count towards the agent cap.";

        }

        public override string getRestriction()
        {
            return "";
        }

            public override double getProfile()
        {
            return 10;
        }

        public override double getMenace()
        {
            return 0;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.LORE;
        }


        /// <summary>
        /// Progress is the agent's Lore, floored at 1, against a complexity of 30.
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
            return true;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.deepOnes;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        /// <summary>
        /// Builds on the base utility. Example: shadow 0.2 gives -30 × 0.8 = -24; strength 10 gives
        /// +20; exhaustion 5 gives +5; a sane person with sanity 8 gives -16; the total is base -
        /// 15. An insane person skips the sanity term.
        /// </summary>
        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double u = base.getUtility(ua, msgs);

            // A fully shadowed person (shadow 1) gets no penalty here, and a person with shadow 0
            // gets the full -30.
            double r = -30 * (1 - ua.person.shadow);
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Light of Soul", r));
            }
            u += r;

            u += call.strength * 2;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Strength of the Call X 2", call.strength * 2));
            }
            u += call.exhaustion;
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Exhaustion", call.exhaustion));
            }

            if (!ua.person.isInsane())
            {
                u -= ua.person.sanity * 2;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Sanity X 2", -2 * ua.person.sanity));
                }
            }
            
            return u;
        }

        public override void complete(UA cast)
        {
            // Resetting strength ends the call, so this ritual becomes invalid immediately.
            call.strength = 0;
            // The agent is taken off the map's unit list and its location's unit list and marked
            // dead before the replacement is added.
            map.units.Remove(cast);
            cast.isDead = true;

            cast.location.units.Remove(cast);

            // The new Deep One reuses the same Person object, so the person's traits and relations
            // carry over.
            UAEN_DeepOne deepOne = new UAEN_DeepOne(cast.location, map.soc_dark, cast.person);
            map.units.Add(deepOne);
            // The Deep One must be registered both globally and at its location, as the caster
            // was.
            deepOne.location.units.Add(deepOne);

            //cease ruling settlement
            if (cast.person.rulerOf != -1)
            {
                SettlementHuman humanSettlement = map.locations[cast.person.rulerOf].settlement as SettlementHuman;
                // The settlement's ruler is cleared only if it still points to this person, but
                // rulerOf is reset whenever it was set.
                if (humanSettlement != null && humanSettlement.ruler == cast.person)
                {
                    humanSettlement.ruler = null;
                }
                cast.person.rulerOf = -1;
            }


            map.addUnifiedMessage(cast, deepOne, "Returned to the Sea", cast.getName() + " has lost their humanity, slipping from their human skin like a glove, their new scaled flesh gleaming in the moonlight. They will seek to return to the ocean, and then serve the Deep Ones as their new faith demands, their loyalties now towards the great powers of the abyss.", UnifiedMessage.messageType.DEEP_ONE_MATURATION, true);
        }
        
        public override bool valid()
        {
            return call.strength > 0;
        }



        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.DEEPONES };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
