/*
 * Defines a Blood-magic ritual that places a Pr_TauntingLure property at the caster's location.
 * Any caster with at least 1 Blood mastery can start it, valid never blocks it, and it adds no
 * menace or profile while being cast or on completion. Progress comes from Lore against a
 * complexity taken from map parameters.
 */
using System;
using Assets.Code;
using UnityEngine;

namespace Assets.Code {
    public class Mg_Rt_TauntingLure : Ritual {
        
        public Mg_Rt_TauntingLure(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            return "Blood Magic: Taunting Lure";
        }

        public override string getDesc()
        {
            return "Creates a Taunting Lure in this location. If a hero purges this lure, they will drop a <b>personal item</b> as an item cache, which you can collect to use against them in blood magic rituals. Lure will gain bonus purge motivation for heroes if the lure is in their home location and/or the location of a family member ruler.";
        }

        public override string getRestriction()
        {
            // The restriction text is empty because the only condition, Blood mastery 1, is
            // checked in validFor.
            return "";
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
                "The apparition is oddly familiar, and seems to whisper just at the edge of hearing regardless of how close or far it is to the witness. The snippets heard speak of secrets which no-one should know, and of threats which are too eerily personal to be dismissed safely.";
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        /// <summary>
        /// Progress is Lore floored at 1. The reason message records the raw Lore value.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", unit.getStatLore()));
            return Math.Max(1,unit.getStatLore());
        }

        public override double getComplexity()
        {
            return map.param.mg_tauntingLureComplexity;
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
            return ua.getBloodMastery() >= 1;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.tauntingLure;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        /// <summary>
        /// Each completion adds a new lure property. Nothing here checks whether a lure already
        /// exists in the location, so repeated casts stack.
        /// </summary>
        public override void complete(UA u)
        {
            Pr_TauntingLure pr = new Pr_TauntingLure(u.location);
            u.location.properties.Add(pr);
        }

        public override bool valid()
        {
            return true; // can always try to cast.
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
