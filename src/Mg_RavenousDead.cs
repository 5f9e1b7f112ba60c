/*
 * Defines a Death-magic channelled challenge that turns the location's **death** charge into a
 * hostile undead army. While the challenge stands, the Pr_Death property it was built with is its
 * single source of state. valid and getMenace read the charge, and complete spends it. The
 * caster's Lore sets the progress rate, so a stronger caster finishes the 120 complexity sooner.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class Mg_RavenousDead : Challenge
    {
        /// <summary>
        /// The death modifier of this location. Its charge gates casting and is drained by
        /// complete.
        /// </summary>
        public Pr_Death prDeath;

        public Mg_RavenousDead(Location loc, Pr_Death death) : base(loc)
        {
            this.prDeath = death;
        }

        public override string getName()
        {
            return "Death: Ravenous Dead";
        }

        public override string getDesc()
        {
            return
                "Channelled Magic: Raises the dead from this location into an army of Ravenous Dead, with HP equivalent to the level of <b>death</b> here (max " + (int)map.param.mg_ravenousDeadMax + "%). This army will automatically attack non-enshadowed human settlements, and can feast on any <b>death</b> in their location to increase their numbers. They will feast after destroying a settlement, and can split into new armies if they grow large enough. They lose max HP every turn."
                ;
        }

        public override string getRestriction()
        {
            return "Requires the modifier <b>death</b> to be at least 15% and Mastery of Death at least " + map.param.mg_ravenousDeadReq;
        }

        public override string getCastFlavour()
        {
            return
                "The dead crawl from the cold earth, driven by maddening hunger and rage, less than animals, just twitching flesh shambling towards their next victims. They cannot be controlled or guided, they seek only further death, to condemn others to their nightmarish undying, unliving, fate.";
        }

        /// <summary>
        /// This is the profile while the challenge is being worked. getCompletionProfile gives the
        /// separate amount added on finishing.
        /// </summary>
        public override double getProfile()
        {
            return 50;
        }

        /// <summary>
        /// Menace while casting scales with the current death level, so a location with more
        /// **death** looks more threatening.
        /// </summary>
        public override double getMenace()
        {
            return location.getStandardPropertyLevel(Property.standardProperties.DEATH);
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.ravenousDead;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        /// <summary>
        /// Only the caster's Death mastery is checked here. The 15% death requirement sits in
        /// valid, which does not depend on the caster.
        /// </summary>
        public override bool validFor(UA ua)
        {
            return ua.getDeathMastery() >= map.param.mg_ravenousDeadReq;
        }

        /// <summary>
        /// The number 15 matches the 15% minimum quoted in getRestriction.
        /// </summary>
        public override bool valid()
        {
            return prDeath.charge >= 15;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override int getCompletionMenace()
        {
            return 30;
        }

        public override int getCompletionProfile() 
        {
            return 10;
        }

        /// <summary>
        /// Lore is floored at 1, so a caster with zero or negative Lore still makes progress, and
        /// the reason message shows the same floored figure.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            return Math.Max(1,unit.getStatLore());
        }

        public override double getComplexity()
        {
            return 120;
        }

        public override bool isChannelled()
        {
            return true;
        }

        public override double getChannellingDanger()
        {
            return map.param.mg_channellingDanger_level3;
        }

        public override void complete(UA u)
        {
            // The army's size is capped at mg_ravenousDeadMax. For example, charge 40 with max 30
            // gives a 30-strength army and leaves 10 charge, while charge 20 gives 20 and leaves
            // 0.
            double cost = Math.Min(prDeath.charge,map.param.mg_ravenousDeadMax);
            // The army joins soc_dark, not the caster's own faction or control.
            UM_RavenousDead ustyUn = new UM_RavenousDead(u.location, u.map.soc_dark, (int) cost);
            // The unit has to go into both the location's list and the map's global unit list so
            // that it appears locally and is processed with every other unit.
            u.location.units.Add(ustyUn);
            u.map.units.Add(ustyUn);
            // Only the amount spent is removed, so charge above the cap stays for later casts.
            prDeath.charge -= cost;
        }

        public override int[] buildPositiveTags()
        {
            return new[] {Tags.UNDEAD};
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
