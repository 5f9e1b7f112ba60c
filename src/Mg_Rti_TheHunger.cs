/*
 * Defines a Blood-magic ritual that gives the T_TheHunger trait to the owner of a personal item.
 * It can only be started where a fallen soul from the victim's house lies (a Pr_FallenHuman
 * property) and only with enough Blood mastery. On completion the victim comes to hate the caster.
 * The trait is then either refreshed to full strength or added new, so a person never holds two
 * copies.
 */
using System;
using Assets.Code;
using UnityEngine;

namespace Assets.Code {
    public class Mg_Rti_TheHunger : Ritual {

        public I_PersonalItem item;

        public Mg_Rti_TheHunger(Location loc, I_PersonalItem item) : base(loc)
        {
            this.item = item;
        }

        public override string getName()
        {
            return "Blood Magic: The Hunger";
        }

        public override string getDesc()
        {
            return "Inflicts 'The Hunger' on " + item.person().getName() +
                   ", which causes them to periodically be compelled to feed on the civilians of the location they are in, increasing shadow there by " +
                   (int) (100 * map.param.mg_theHungerLocationShadowGain) + "%, their own shadow by " +
                   (int) (100 * map.param.mg_theHungerPersonalShadowGain) +
                   " and their menace by "+map.param.mg_theHungerMenace+" (if they are a hero) or increases unrest (if they are a rule). The feeding's motivation is affected by their personal shadow and their preferences for cruelty and shadow.";
        }

        public override string getRestriction()
        {
            return "Must be cast in a location with a soul of a family member of the victim (must be same House). Has no effect on the Chosen One. Requires blood magic " + map.param.mg_theHungerReq;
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
                "The Hunger slowly changes its victim, over the course of months, as their humanity is sapped. What they previously valued, the people they previously cherished, are lost to them. Their previous desires slip away, to be replaced by a near animalistic desire to feed, a constant yearning for the sensation of blood flowing past their ever-sharpening teeth.";
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        /// <summary>
        /// Progress is Lore floored at 1. The reason message shows the unfloored value.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", unit.getStatLore()));
            return Math.Max(1, unit.getStatLore());
        }

        public override double getComplexity()
        {
            return map.param.mg_theHungerComplexity;
        }

        public override int getCompletionMenace()
        {
            return map.param.mg_theHungerMenaceCaster;
        }

        public override int getCompletionProfile()
        {
            return map.param.mg_theHungerProfile;
        }

        public override bool validFor(UA ua)
        {
            // The loop runs through every property at the caster's location. Any one
            // Pr_FallenHuman whose person shares the victim's house is enough.
            bool found = false;
            foreach(Property p in ua.location.properties) {
                Pr_FallenHuman getit = p as Pr_FallenHuman;
                if (getit != null) {
                    // The fallen person is looked up by index in map.persons, which assumes
                    // personIndex is a valid position in that list.
                    Person target = map.persons[getit.personIndex];
                    if (target.house == item.person().house) found = true;
                }
            }
            if (found == false) return false;
            return ua.getBloodMastery() >= map.param.mg_theHungerReq;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.theHunger;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA u)
        {
            // Hatred is set to the strongest level, -2, whether or not the trait was already
            // present.
            item.person().setPreference(u.personID+10000,-2);
            T_TheHunger tsee;
            // hunger is refreshed.
            foreach (Trait t in item.person().traits)
            {
                T_TheHunger getit = t as T_TheHunger;
                if (getit != null) {
                    // Recasting on a victim who already hungers resets strength to 1000 instead of
                    // stacking a second trait.
                    getit.strength = 1000;
                    return;
                }
            }
            // add anew.
            tsee = new T_TheHunger();
            item.person().receiveTrait(tsee);

        }

        public override bool valid()
        {
            // A victim with no unit at all, such as a ruler, is allowed. Only a Chosen One unit
            // and a dead person are excluded.
            return (item.person().unit==null || item.person().unit != map.awarenessManager.getChosenOne()) && item.person().isDead == false;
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
