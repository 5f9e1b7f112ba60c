/*
 * Defines the challenge in which a unit binds the Laughing Tome and takes it into its inventory.
 * Its profile and menace scale with the location's madness in a human settlement with a society,
 * and use fixed values elsewhere. Starting it posts a message. Completing it first clears any
 * existing tome through I_LaughingTome.purgeExisting, then gives the unit a new tome marked as
 * bound. That bound flag is what Ch_BindIastur.validFor looks for.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Code;
using System.Collections.Generic;

namespace Assets.Code
{
    public class Ch_BindTome : Challenge
    {
        public Ch_BindTome(Location loc) : base(loc)
        {
        }

        #region overrides
        public override string getName()
        {
            return "Bind Tome";
        }

        /// <summary>
        /// Inside a human settlement with a society, profile is the madness level divided by 1.25,
        /// so madness 60 gives 48. Anywhere else it is a flat 50.
        /// </summary>
        public override double getProfile()
        {
            if (location.settlement is SettlementHuman && location.soc is Society)
            {
                return location.getStandardPropertyLevel(Property.standardProperties.MADNESS) / 1.25;
            }
            return 50;
        }

        /// <summary>
        /// Uses the same test as getProfile but divides by 1.5, so madness 60 gives menace 40. The
        /// fallback is 60.
        /// </summary>
        public override double getMenace()
        {
            if (location.settlement is SettlementHuman && location.soc is Society)
            {
                return location.getStandardPropertyLevel(Property.standardProperties.MADNESS) / 1.5;
            }
            return 60;
        }

        /// <summary>
        /// Progress is a flat 1 per turn and ignores the unit's stats.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null) msgs.Add(new ReasonMsg("Base", 1));
            return 1;
        }

        public override double getComplexity()
        {
            return 5;
        }

        public override int getCompletionProfile()
        {
            return 0;
        }

        public override int getCompletionMenace()
        {
            return 0;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.OTHER;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        /// <summary>
        /// The base onBegin runs before the message is posted, so the default start-up work happens
        /// first.
        /// </summary>
        public override void onBegin(Unit unit)
        {
            base.onBegin(unit);
            map.addUnifiedMessage(unit, null, "Tome Binding", unit.getName() + " is binding the Laughing Tome", UnifiedMessage.messageType.BINDING_TOME);
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.i_laughingTomeBound;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        public override string getDesc()
        {
            return "Collect the Laughing King's Tome from this location, adding it to the unit's inventory";
        }

        /// <summary>
        /// The existing tome is purged before the new one is created, which leaves the bound copy
        /// in this unit's inventory as the tome in play.
        /// </summary>
        public override void complete(UA u)
        {
            I_LaughingTome.purgeExisting(map, false);
            I_LaughingTome lt = new I_LaughingTome(map);
            lt.bound = true;
            u.person.gainItem(lt);
            map.addUnifiedMessage(u, null, "Tome Bound", u.getName() + " has bound the Laughing Tome, and now has it in their possession. You must retrieve it to avoid them using it against you. Rob them, kill them, or wait until they use it against you (at which point it will escape and you can retrieve it).", UnifiedMessage.messageType.TOME_BOUND);
        }

        public override bool valid()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { Tags.MADNESS };
        }
        #endregion
    }
}
