/*
 * Lore-based challenge that halves the shadow on the ruler of an Alliance location. It is valid
 * only where a ruler exists and the society is a Society flagged isAlliance. Units at 0.95 shadow
 * or more cannot take it, and menace scales with the ruler's shadow. Completion also pops the
 * alliance-redeem hint.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// A challenge to reduce the shadow on the Ruler of The Alliance
    /// </summary>
    public class Ch_RedeemRuler : Challenge
    {
        public Ch_RedeemRuler(Location loc) : base(loc)
        {
        }

        override public string getName()
        {
            return "Redeem Ruler";
        }

        override public string getDesc()
        {
            return "Halves the shadow on a ruler within The Alliance";
        }

        override public double getProfile()
        {
            return 40;
        }
        override public double getMenace()
        {
            // Menace is the ruler's shadow times 200, so shadow 0.4 gives 80. With no ruler,
            // menace is 0.
            if (location.person() != null)
                return (location.person()).shadow * 200;
            else
                return 0;
        }
        override public Sprite getSprite()
        {
            return map.world.iconStore.consacrate;
        }

        override public challengeStat getChallengeType()
        {
            return challengeStat.LORE;
        }

        public override bool validFor(UA ua)
        {
            // The comparison is strict, so a unit at exactly 0.95 shadow is excluded.
            return (ua.person.shadow < 0.95);
        }

        override public bool valid()
        {
            return (location.person() != null && location.soc is Society && (location.soc as Society).isAlliance);
        }
        
        override public int isGoodTernary()
        {
            return 1;
        }

        public override int getCompletionProfile()
        {
            return 3;
        }

        override public double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs = null)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Stat: Lore", System.Math.Max(1, unit.getStatLore())));
            return (System.Math.Max(1, unit.getStatLore()));
        }

        override public double getComplexity()
        {
            return 50;
        }
        public override int getSimplificationLevel()
        {
            return 0;
        }

        override public void complete(UA u)
        {
            // The hint is popped before the ruler check, so it fires even when no ruler is
            // present.
            map.hintSystem.popHint(HintSystem.hintType.ALLIANCE_REDEEM);
            if (location.person() != null)
            {
                // Each completion halves the shadow, so 0.8 drops to 0.4, and a second completion
                // takes it to 0.2.
                location.person().shadow /= 2;
            }
        }

        override public int[] buildPositiveTags()
        {
            return new int[] { };
        }
        override public int[] buildNegativeTags()
        {
            return new int[] { Tags.SHADOW };
        }
    }
}
