/*
 * Defines a Blood-magic ritual that puts a Curse_ThroughTheirEyes on the whole house of a personal
 * item's owner instead of on that one person. A house holds at most one copy of the curse. valid
 * stops the ritual from being offered once the curse exists, and complete checks again before
 * adding it.
 */
using System;
using Assets.Code;
using UnityEngine;

namespace Assets.Code
{
    public class Mg_Rti_ThroughTheirEyes : Ritual
    {
        public I_PersonalItem item;

        public Mg_Rti_ThroughTheirEyes(Location loc, I_PersonalItem item) : base(loc) 
        {
            this.item = item;
        }

        public override string getName()
        {
            return "Blood Magic: Through their Eyes";
        }

        public override string getDesc()
        {
            return "Curses a family to allow you to see through their eyes, reducing security in any location where they are a ruler, or any location a hero of that family is in, by " +
                   map.param.mg_seeThroughTheirEyesSecurityChange + ".";
        }

        public override string getRestriction()
        {
            return "Requires blood magic "+map.param.mg_throughTheirEyesReq;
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
                "It is an eery, unnerving sensation like being watched, but somehow closer, as if the watcher was right over one's shoulder. The victims find themselves looking behind themselves constantly, expecting a face to be there, watching as they write, as they eat, staring at them as they sleep.";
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
            return Math.Max(1,unit.getStatLore());
        }

        public override double getComplexity()
        {
            return map.param.mg_throughTheirEyesComplexity;
        }

        public override int getCompletionMenace()
        {
            return map.param.mg_throughTheirEyesMenace;
        }

        public override int getCompletionProfile()
        {
            return map.param.mg_throughTheirEyesProfile;
        }

        public override bool validFor(UA ua)
        {
            return ua.getBloodMastery() >= map.param.mg_throughTheirEyesReq;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.throughTheirEyes;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA u)
        {
            // The check is repeated at completion because the curse could have been added after
            // the ritual started, for example by another caster.
            foreach (Curse c in item.person().house.curses)
            {
                if (c is Curse_ThroughTheirEyes)
                {
                    // already in place.
                    return;
                }
            }
            // The curse is attached to the house, so every member is affected, not only the item's
            // owner.
            item.person().house.curses.Add(new Curse_ThroughTheirEyes());
        }

        /// <summary>
        /// This returns false as soon as the house already carries the curse, which removes the
        /// ritual from the available options.
        /// </summary>
        public override bool valid()
        {
            foreach (Curse c in item.person().house.curses)
            {
                if (c is Curse_ThroughTheirEyes)
                {
                    // already in place.
                    return false;
                }
            }
            return true;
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
