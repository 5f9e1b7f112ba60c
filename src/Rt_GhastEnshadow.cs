/*
 * An indefinite ritual through which a unit keeps raising the shadow of the human settlement it
 * stands in. Each turnTick adds shadow in proportion to the unit's Lore and to how much of the
 * location is unwarded, and charges menace and profile per turn. The unit's task is cleared when
 * the ward exceeds 0.9, when shadow passes 1 (it is clamped back to 1), or when the settlement is
 * not human. complete is empty, so every effect happens per turn.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Rt_GhastEnshadow : Ritual
    {
        /// <summary>
        /// Set by the constructor but not read in this class; turnTick uses its UA argument.
        /// </summary>
        public UA caster;

        public Rt_GhastEnshadow(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        public override string getName()
        {
            return "Enshadow";
        }

        public override string getCastFlavour()
        {
            return "";
        }

        public override string getDesc()
        {
            return "Enshadows this location";
        }

        public override string getRestriction()
        {
            return "";
        }
        public override double getProfile()
        {
            return 10;
        }
        public override double getMenace()
        {
            return 0;
        }
        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.LORE;
        }
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            }
            return Math.Max(1, unit.getStatLore());
        }
        public override double getComplexity()
        {
            return 32;
        }
        public override int getCompletionMenace()
        {
            return 3;
        }
        public override int getCompletionProfile()
        {
            return 3;
        }
        public override bool validFor(UA ua)
        {
            return ua.location.settlement is SettlementHuman;
        }
        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.enshadow;
        }
        public override int isGoodTernary()
        {
            return -1;
        }
        public override void turnTick(UA ua)
        {
            base.turnTick(ua);
            // Clearing the task does not return, so the rest of this tick still runs. The last
            // turn's shadow, menace and profile are still applied.
            if (ua.location.getStandardPropertyLevel(Property.standardProperties.WARD) > 0.9)
            {
                ua.task = null;
            }
            // Gain per turn is parameter × Lore × max(0, 1 − ward). For example, parameter 0.01,
            // Lore 4 and ward 0.25 give 0.03 per turn, and a ward of 1 or more adds nothing rather
            // than removing shadow.
            if (ua.location.settlement is SettlementHuman)
            {
                (ua.location.settlement as SettlementHuman).shadow += map.param.ch_ghastShadowPerTurnPerLore * ua.getStatLore() * Math.Max(0, 1 - ua.location.getStandardPropertyLevel(Property.standardProperties.WARD));

                ua.addMenace(map.param.ch_ghastMenacePerTurn);
                ua.addProfile(map.param.ch_ghastProfilePerTurn);
                // Once shadow passes 1, it is clamped back to 1 and the task ends, so the
                // settlement stops at full shadow.
                if ((ua.location.settlement as SettlementHuman).shadow > 1)
                {
                    ua.task = null;
                    (ua.location.settlement as SettlementHuman).shadow = 1;
                }
            }
            else
            {
                ua.task = null;
            }
        }
        /// <summary>
        /// Marked indefinite; all effects come from turnTick, and complete does nothing.
        /// </summary>
        public override bool isIndefinite()
        {
            return true;
        }

        public override void complete(UA cast)
        {

        }
        public override bool valid()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.SHADOW };
        }
        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
