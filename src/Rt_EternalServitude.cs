/*
 * Refills a unit's minion array. On completion, each null slot gets a new M_SkeletonWarrior, each
 * slot already holding a skeleton warrior is healed to its maximum HP, and other minion types are
 * left alone. The ritual can only be taken by a unit whose location index equals its homeLocation.
 * Progress each turn is the Command stat with a floor of 1. The caster given to the constructor is
 * stored, but validFor and complete work on the unit passed to them.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// The Baroness summons all skeletal minions to her
    /// </summary>
    public class Rt_EternalServitude : Ritual
    {
        /// <summary>
        /// Set by the constructor but not read anywhere in this class; validFor and complete use
        /// their UA argument instead.
        /// </summary>
        public UA caster;

        public Rt_EternalServitude(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        public override string getName()
        {
            return "Eternal Servitude";
        }
        public override string getDesc()
        {
            return "Fills every empty minion slot with a Skeleton Warrior. If the slot already contains a Skeleton Warrior, heals it to full.";
        }
        public override string getCastFlavour()
        {
            return "There was no stipulation that the oaths of service to The Baroness ended on death, either hers or theirs. Those sworn to her are eternally sworn, and she can call them back to service as she wills, regardless of how many times they are struck down, and how many centuries they have lain in the cold ground.";
        }
        public override string getRestriction()
        {
            return "Requires The Baroness to be in her home location (where you summoned her)";
        }
        public override double getProfile()
        {
            return 0;
        }
        public override double getMenace()
        {
            return 50;
        }
        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.COMMAND;
        }
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Command", Math.Max(1, unit.getStatCommand())));
            }
            // Command is floored at 1, so a unit with Command 0 or below still gains 1 progress
            // per turn. When a list is supplied, the same figure is added to msgs.
            return Math.Max(1, unit.getStatCommand());
        }
        public override double getComplexity()
        {
            return 15;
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
            // Compares the current location's index with the unit's homeLocation, so the ritual is
            // offered only while the unit stands at home.
            return ua.location.index == ua.homeLocation;
        }
        public override UnityEngine.Sprite getSprite()
        {
            return map.world.textureStore.minion_skeleton;
        }
        public override int isGoodTernary()
        {
            return -1;
        }
        public override void complete(UA u)
        {
            // Walks every slot. For example, with slots [null, skeleton at 3 HP, another minion],
            // the first gets a new skeleton, the second is set to getMaxHP, and the third is
            // untouched.
            for (int u2 = 0; u2 < u.minions.Length; u2++)
            {
                if (u.minions[u2] == null)
                {
                    u.minions[u2] = new M_SkeletonWarrior(map);
                }
                else
                {
                    // Only skeleton warriors are healed, so other minion kinds keep both their
                    // slot and their current HP.
                    if (u.minions[u2] is M_SkeletonWarrior)
                    {
                        u.minions[u2].hp = u.minions[u2].getMaxHP();
                    }
                }
            }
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
            return new int[] { };
        }
    }
}
