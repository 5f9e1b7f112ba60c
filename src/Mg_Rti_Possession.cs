/*
 * Defines a Blood-magic ritual that places the owner of a personal item under the T_Possessed
 * trait for a set number of turns. On completion the victim comes to hate the caster. One random
 * eligible member of the victim's house also comes to hate the caster and is sent a message about
 * it. Casting again on someone already possessed adds turns to the existing trait instead of
 * adding a second one. valid excludes dead targets, non-agent targets and the Chosen One.
 */
using System;
using System.Collections.Generic;
using Assets.Code;
using UnityEngine;

namespace Assets.Code
{
    public class Mg_Rti_Possession : Ritual
    {
        public I_PersonalItem item;

        public Mg_Rti_Possession(Location loc, I_PersonalItem item) : base(loc)
        {
            this.item = item;
        }

        public override string getName()
        {
            return "Blood Magic: Possession";
        }

        public override string getDesc()
        {
            return "Takes control of " + item.person().getName() + ", allow you to use them as one of your own agents for " +
                   map.param.mg_possessionDuration +
                   " turns, after which they return to normal. They gain an extreme hatred for the caster, and retain all menace, profile and other effects gained during their possessed state. No effect on the Chosen One.";
        }

        public override string getRestriction()
        {
            return "Cannot use on the Chosen One, requires the person to be a hero. Requires blood magic " +
                   map.param.mg_possessionReq;
        }

        public override double getProfile()
        {
            return 0;
        }

        public override double getMenace()
        {
            return 0;
        }

        public override string getCastFlavour()
        {
            return
                "There are few horrors as intense as having control of one's body taken away. To be trapped inside, with another moving your body like a puppet, watching in horror as they undermine everything and everyone you hold dear, as they destroy your possessions, nation, family, body and reputation.";
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        /// <summary>
        /// Progress is Lore floored at 1. The reason message shows the raw Lore value.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", unit.getStatLore()));
            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return map.param.mg_possessionComplexity;
        }

        public override int getCompletionMenace()
        {
            return map.param.mg_possessionMenace;
        }

        public override int getCompletionProfile()
        {
            return map.param.mg_possessionProfile;
        }

        public override bool validFor(UA ua)
        {
            return ua.getBloodMastery() >= map.param.mg_possessionReq;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.possession;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA u)
        {
            // The victim's preference keyed by the caster's personID plus 10000 is set straight to
            // -2, the strongest hate level.
            item.person().setPreference(u.personID + 10000, -2);
            Person target = null;
            int count = 0;
            // Goes through every living agent of the victim's house who is not commandable, and picks one at random.
            // It's a very roundabout way of selecting one person out of the list at random but it does work.
            foreach (Person pp in map.persons)
            {
                // The candidates are living persons of the victim's house whose unit is a UA the
                // player cannot command. The victim qualifies as well, unless already commandable,
                // for example through an earlier possession.
                if (pp.isDead) continue;
                if (pp.house != item.person().house) continue;
                if (!(pp.unit is UA)) continue;
                if (((UA) pp.unit).isCommandable()) continue;
                count++;
                // Replacing the pick with probability 1/count gives each candidate an equal
                // chance. With three candidates, the first is always taken, then replaced by the
                // second with 1/2 chance, then by the third with 1/3 chance, which leaves each at
                // 1/3.
                if (Eleven.random.Next(count) == 0)
                {
                    target = pp;
                }
            }
            // If no candidate exists, nobody else is told and only the victim's hatred is set.
            if (target != null)
            {
                target.setPreference(u.personID + 10000, -2);
                map.addUnifiedMessage(target.unit,u,"Hate Blood Mage", target.getName()+" realises the possession being employed by "+u.getName()+" and has grown to hate them for this unholy violation",UnifiedMessage.messageType.RELATIVE_HATES_BLOOD_MAGE,false);
            }
            foreach (Trait t in item.person().traits)
            {
                T_Possessed getit = t as T_Possessed;
                if (getit != null)
                {
                    // prolong by adding extra turns.
                    getit.turnsLeft += map.param.mg_possessionDuration;
                    // Returning here keeps the victim from ever carrying two possession traits.
                    return;
                }
            }

            T_Possessed ps = new T_Possessed(map.param.mg_possessionDuration);
            item.person().receiveTrait(ps);
        }

        public override bool valid()
        {
            UA getit = item.person().unit as UA;
            if (getit == null) return false;
            // The victim must have a UA unit, both unit and person must be alive, and the unit
            // must not be the Chosen One.
            return !(getit.isDead || item.person().isDead || getit == getit.map.awarenessManager.getChosenOne());
        }

        public override int[] buildPositiveTags()
        {
            return new int[0];
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
