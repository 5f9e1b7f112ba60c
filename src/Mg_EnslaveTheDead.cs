/*
 * Channels the death property at a location into an untamed dead unit bound to the caster. It is
 * valid while its Pr_Death holds at least 15 charge. It is open to units whose death mastery meets
 * mg_enslaveDeadReq, with lore-based progress against a complexity of 65. On completion up to
 * ch_releaseFromDeathMax charge is drained from the property and passed to the new unit, whose
 * master is set to the caster.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Mg_EnslaveTheDead : Challenge
    {
        /// <summary>
        /// Death property checked by valid() and drained by complete.
        /// </summary>
        public Pr_Death prDeath;

        public Mg_EnslaveTheDead(Location loc, Pr_Death death)
            : base(loc)
        {
            this.prDeath = death;
        }

        override public String getName()
        {
            return "Death: Enslave the Dead";
        }

        public override String getDesc()
        {
            return "Channelled Magic: Raises the dead from this location into an Enslaved Dead army, with HP equivalent to the level of <b>death</b> here (max " + ((int) map.param.ch_releaseFromDeathMax).ToString() + "%). This army will follow the caster and attack any human settlement they find themselves in, but if the caster is killed, the army will revert to an 'untamed dead' outside of your control, and will simply attack the nearest human settlement until destroyed. They lose max HP every turn.";
        }
        public override String getRestriction()
        {
            return "Requires the modifier <b>death</b> to be at least 15% and Mastery of Death at least " + this.map.param.mg_enslaveDeadReq.ToString();
        }

        public override String getCastFlavour()
        {
            return "The bodies twitch back to life, ghoulish gasps and inhuman cries coming from their rotting mouthes as they fall into the service of their new master. As long as they are lead, they will follow, but if their master dies they will attack any human nearby in their eternal hunger.";
        }

        override public double getProfile()
        {
            return 50;
        }
        override public double getMenace()
        {
            return this.location.getStandardPropertyLevel(Property.standardProperties.DEATH);
        }
        override public Sprite getSprite()
        {
            return map.world.iconStore.untamedDead;
        }
        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }
        override public bool validFor(UA ua)
        {
            return ua.getDeathMastery() >= this.map.param.mg_enslaveDeadReq;
        }
        override public bool valid()
        {
            // The same 15-charge threshold as Death's Shadow, so both can compete for one death
            // pool.
            return this.prDeath.charge >= 15;
        }

        public override int isGoodTernary()
        {
            return (-1);
        }
        /// <summary>
        /// The menace of the challenge on completion.
        /// </summary>
        public override int getCompletionMenace()
        {
            return (15);
        }
        /// <summary>
        /// The message profile of the challenge on completion.
        /// </summary>
        public override int getCompletionProfile()
        {
            return (10);
        }
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            return (Math.Max(1, unit.getStatLore()));
        }
        override public double getComplexity()
        {
            return 65.0;
        }
        public override bool isChannelled()
        {
            return true;
        }

        public override double getChannellingDanger()
        {
            // Uses the level2 danger; Mg_AssaultChanneller never targets this challenge, since it
            // is marked −1 rather than good.
            return map.param.mg_channellingDanger_level2;
        }

        public override void complete(UA u)
        {
            // Example: a charge of 37.5 with a cap of 50 takes all 37.5; the unit gets 37 after
            // truncation, while the full 37.5 is removed from the property.
            double ctp = Math.Min(this.prDeath.charge, map.param.ch_releaseFromDeathMax);
            UM_UntamedDead eae = new UM_UntamedDead(u.location, u.map.soc_dark, (int)ctp);
            // The master field binds the new unit to its caster.
            eae.master = u;
            // The unit joins the caster's location and the map's unit list.
            u.location.units.Add(eae);
            u.map.units.Add(eae);
            // The property is drained after the unit is created; a charge at or below the cap ends
            // at 0.
            this.prDeath.charge -= ctp;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.UNDEAD };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
