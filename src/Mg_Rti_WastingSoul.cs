/*
 * Defines a Blood-magic ritual that curses the house of a personal item's owner with
 * Curse_WastingSouls. It can only be cast outside any settlement, on a hex whose purity is below
 * 0.5, by a caster with enough Blood mastery. A successful completion also uses up the personal
 * item by removing it from the caster's inventory.
 */
using System;
using Assets.Code;
using UnityEngine;

namespace Assets.Code {
    public class Mg_Rti_WastingSoul : Ritual {

        public I_PersonalItem item;

        public Mg_Rti_WastingSoul(Location loc, I_PersonalItem item) : base(loc)
        {
            this.item = item;
        }

        public override string getName()
        {
            return "Blood Magic: Wasting Soul";
        }

        public override string getDesc()
        {
            return "Afflicts the family of "+item.person().getName()+" with the curse of Wasting Souls, which will drain their XP by "+map.param.mg_wastingSoulXPDrain+" per turn, including removing stat points if they lose a level. Does not affect the Chosen One";
        }

        public override string getRestriction()
        {
            return "Requires Blood Magic Mastery at least " + map.param.mg_wastingSoulMasteryReq +
                   " and the caster to be in a location outside civilisation with shadow at least 50%";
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
                "The soul is vulnerable, if it can be found, tethered to the body in the aether. Clinging to the human body, just beyond out world, it can be harmed, and damaged, in ways which very slowly cause its essence to bleed out into the void, leaving the victim drained, weakened and less alive with every passing day.";
        }

        /// <summary>
        /// The type is OTHER even though progress is driven by Lore.
        /// </summary>
        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.OTHER;
        }

        public override double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            return Math.Max(1,unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 40;
        }

        public override int getCompletionMenace()
        {
            return 10;
        }

        public override int getCompletionProfile()
        {
            return 5;
        }

        public override bool validFor(UA ua)
        {
            // The restriction's "shadow at least 50%" is checked as hex purity below 0.5. For
            // example, purity 0.4 passes, while 0.5 fails.
            return ua.getBloodMastery() >= map.param.mg_wastingSoulMasteryReq && ua.location.settlement == null && ua.location.hex.purity < 0.5;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.wastingSoul;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA u)
        {
            // The message is cleared so that no earlier text is shown after this completion.
            msgString = "";
            foreach (Curse c in item.person().house.curses)
            {
                // When the house is already cursed, the ritual returns before the item-removal
                // loop, so the caster keeps the item.
                if (c is Curse_WastingSouls)
                {
                    // already in place.
                    return;
                }
            }
            item.person().house.curses.Add(new Curse_WastingSouls());
            // destroys the item
            for (int i = 0; i < u.person.items.Length; i++)
            {
                if (u.person.items[i] == item) u.person.items[i] = null;
            }
        }

        /// <summary>
        /// Unlike Through their Eyes, validity does not depend on an existing curse. A cast on an
        /// already cursed house still completes, but with no effect.
        /// </summary>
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
