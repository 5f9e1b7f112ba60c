/*
 * Channels the death property at a location into a new Ghast unit of the dark society. It is valid
 * while its Pr_Death holds at least 15 charge, for units whose death mastery meets
 * mg_deathsShadowDeadReq. On completion up to mg_deathShadowMax charge is taken from the property.
 * The Ghast's lore, might and HP are then set from the amount taken plus the caster's death
 * mastery.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Mg_DeathsShadow : Challenge
    {
        /// <summary>
        /// Death property checked by valid() and drained by complete.
        /// </summary>
        public Pr_Death prDeath;

        public Mg_DeathsShadow(Location loc, Pr_Death death) : base(loc)
        {
            this.prDeath = death;
        }

        override public String getName()
        {
            return "Death: Death's Shadow";
        }

        public override String getDesc()
        {
            return "Channelled Magic: Absorbs <b>death</b> from here (max " + ((int)map.param.mg_deathShadowMax).ToString() + "%) to form a Ghast. This creature will spread shadow automatically to human settlements, until eventually human heroes kill it. Its stats depend on the level of death here and your caster's level.";
        }
        public override String getRestriction()
        {
            return "Requires the modifier <b>death</b> to be at least 15% and Mastery of Death at least " + this.map.param.mg_deathsShadowDeadReq.ToString();
        }
        public override String getCastFlavour()
        {
            return "Shrieking and wailing, the spirits of the dead are returned to this world, bound into a ghostly avatar of corruption, to fade in and out of the material domain, darkening the souls of all they come into contact with.";
        }

        override public double getProfile()
        {
            return 50;
        }
        override public double getMenace()
        {
            // Menace follows the location's DEATH level, so it drops as charge is absorbed.
            return this.location.getStandardPropertyLevel(Property.standardProperties.DEATH);
        }
        override public Sprite getSprite()
        {
            return map.world.textureStore.evil_ghast;
        }
        public override challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }
        override public bool validFor(UA ua)
        {
            return ua.getDeathMastery() >= this.map.param.mg_deathsShadowDeadReq;
        }
        override public bool valid()
        {
            return this.prDeath.charge >= 15;
        }

        public override int isGoodTernary()
        {
            return (-1);
        }
        public override int getCompletionMenace()
        {
            return (7);
        }
        public override int getCompletionProfile()
        {
            return (4);
        }
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            return (Math.Max(1, unit.getStatLore()));
        }
        override public double getComplexity()
        {
            return 30.0;
        }
        public override bool isChannelled()
        {
            return true;
        }

        public override double getChannellingDanger()
        {
            // Uses the level1 danger, lower in name than the level2 used by the snow and enslave
            // spells.
            return map.param.mg_channellingDanger_level1;
        }

        public override void complete(UA u)
        {
            // At most mg_deathShadowMax is taken; a smaller charge is drained completely.
            double lvl = Math.Min(this.prDeath.charge, map.param.mg_deathShadowMax);
            this.prDeath.charge -= lvl;

            Person p = new Person(map.soc_dark, null);
            // The Ghast is placed at the caster's location and added to both the location's and
            // the map's unit lists.
            UAEN_Ghast ghast = new UAEN_Ghast(u.location, map.soc_dark, p);
            ghast.location.units.Add(ghast);
            map.units.Add(ghast);

            // Example: 40 taken and death mastery 2 give (40 + 30) / 10 = 7, so lore 5, might 3
            // and HP 7 after truncation; each stat is at least 1.
            lvl = lvl + u.getDeathMastery() * 15;
            lvl /= 10;

            ghast.person.stat_lore = (int)Math.Max(1, lvl * 0.75);
            ghast.person.stat_might = (int)Math.Max(1, lvl * 0.5);
            ghast.maxHp = (int)Math.Max(1, lvl);
            // The Ghast starts at full health.
            ghast.hp = ghast.maxHp;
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
