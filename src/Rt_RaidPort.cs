/*
 * A might ritual that raids a coastal human settlement. validFor requires a human settlement on a
 * coastal location with no Pr_RaidedPort already present, so a port cannot be raided twice while
 * the modifier remains. complete adds a Pr_RaidedPort property and halves the settlement's
 * defences. Progress comes from might, clamped to at least 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class Rt_RaidPort : Ritual
    {
        public UA caster;

        public Rt_RaidPort(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        public override string getName()
        {
            return "Raid Port";
        }

        public override string getCastFlavour()
        {
            return "Orcs typically assault from the land, but an orcish navy, sailing commandeered ships, can be devastating to coastal cities. Appearing at night, often first revealed by the sudden roar of a volley of cannonfire, they attack swiftly, disrupting with land-based raiders and overwhelming the defenders with their reckless and ruthless savagery, before slipping away again into the night.";
        }

        public override string getDesc()
        {
            return "Halves the <b>defence</b> of a coastal human settlement, adds a <b>raided port</b> modifier which reduces <b>security</b>, <b>prosperity</b> and <b>food</b> for 20 turns.";
        }

        public override string getRestriction()
        {
            return "Requires a port which without the <b>port raided</b> modifier";
        }

        public override double getProfile()
        {
            return 10;
        }

        public override double getMenace()
        {
            return 20;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.MIGHT;
        }

        /// <summary>
        /// Progress is might clamped to at least 1. Might 0 still gives 1 per turn.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Might", Math.Max(1, unit.getStatMight())));
            }
            return Math.Max(1, unit.getStatMight());
        }

        public override double getComplexity()
        {
            return 50;
        }

        public override int getCompletionMenace()
        {
            return 14;
        }

        public override int getCompletionProfile()
        {
            return 10;
        }

        public override bool validFor(UA ua)
        {

            // Any Pr_RaidedPort already on the location blocks the ritual, regardless of how many
            // other properties exist.
            foreach (Property p in ua.location.properties)
            {
                if (p is Pr_RaidedPort)
                {
                    return false;
                }
            }
            return ua.location.settlement is SettlementHuman && ua.location.isCoastal;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.raidPort;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override void complete(UA cast)
        {
            // The property is added first, even if the settlement is no longer human at
            // completion. Defences are then halved only for human settlements: 30 becomes 15.
            cast.location.properties.Add(new Pr_RaidedPort(cast.location));
            if (cast.location.settlement is SettlementHuman sh)
            {
                sh.defences /= 2;
            }
        }

        public override bool valid()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.CRUEL, Tags.DANGER, Tags.COMBAT };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
