/*
 * Defines a Might-based challenge at The Mountain that drains a shared Pr_MountainsWealth record.
 * Menace and profile are read live from that record, so they shift as the wealth changes. onBegin
 * posts a warning only when the overmind's god is God_Mammon. complete subtracts charge and
 * menace, clamps both at zero, pays the raiding unit gold, and calls defeat on the overmind once
 * charge reaches zero. Utility also gains a bonus scaled by the unit's person's awareness.
 */
using UnityEngine;

namespace Assets.Code
{
    public class Ch_Mammon_RaidMountain : Challenge
    {
        /// <summary>
        /// Shared wealth record. Each raid changes its charge and menace directly, so every holder
        /// of the same object sees the loss.
        /// </summary>
        public Pr_MountainsWealth wealth;

        public Ch_Mammon_RaidMountain(Location loc, Pr_MountainsWealth wealth) : base(loc)
        {
            this.wealth = wealth;

            // Adds 3 to the challenge's danger on top of whatever the base class computes.
            addedDanger = 3;
        }
        override public double getMenace()
        {
            return wealth.menace;
        }

        override public string getName()
        {
            return "Raid Mountain";
        }

        public override string getDesc()
        {
            return "Attempts to enter The Mountain and escape with gold and treasure stolen from it. Each raid will steal " + map.param.ch_mammon_raidMountainChargeLoss.ToString() + " wealth from The Mountain, but reduce <b>menace</b> by " + map.param.ch_mammon_raidMountainMenaceLoss.ToString() + ". Note that Mammon's menace does not reduce with hero enshadowment, as their sins, not their virtues, drive them to seek the gold.";
        }

        override public Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.MIGHT;
        }
        override public double getProfile()
        {
            return wealth.profile;
        }
        public override int getCompletionProfile()
        {
            return 3;
        }

        /// <summary>
        /// Progress per turn is the unit's Might, floored at 1, so a unit with 0 Might still
        /// advances at 1 per turn. The reason message reports the same floored value.
        /// </summary>
        override public double getProgressPerTurnInner(UA unit, System.Collections.Generic.List<ReasonMsg> msgs = null)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Stat: Might", System.Math.Max(1, unit.getStatMight())));
            return (System.Math.Max(1, unit.getStatMight()));
        }
        override public double getComplexity()
        {
            return 15;
        }

        override public Sprite getSprite()
        {
            return map.world.iconStore.mammonsInfluence;
        }

        public override int isGoodTernary()
        {
            return 1;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        override public int getSimplificationLevel()
        {
            return 0;
        }

        override public double getUtility(UA ua, System.Collections.Generic.List<ReasonMsg> msgs = null)
        {
            double utility = base.getUtility(ua, msgs);

            // The awareness bonus is linear: awareness 0.5 with a multiplier of 20 adds 10. Zero
            // awareness adds nothing and posts no reason message.
            double extraValue = ua.person.awareness * map.param.ch_raidMountainAwarenessBonusMotivation;
            if(extraValue != 0)
            {
                utility += extraValue;
                if(msgs != null)
                    msgs.Add(new ReasonMsg("Awareness of Mammon", extraValue));
            }
            return utility;
        }

        override public void onBegin(Unit unit)
        {
            base.onBegin(unit);

            // The warning message uses mammon.wealth.location, so it is only sent when the active
            // god is Mammon. Other gods skip it.
            God_Mammon mammon = map.overmind.god as God_Mammon;
            if(mammon != null)
            {
                map.addUnifiedMessage(unit, mammon.wealth.location, "Raid on Mountain", unit.getName() + " is raiding The Mountain. This will take " + map.param.ch_mammon_raidMountainChargeLoss.ToString() + " wealth away from Mammon, and will lead to defeat if it reaches 0%. Distract them, kill them, or endure the loss.\n\nThe Mountain's menace will decrease over time, and increases as you consume crowds. Slow your growth to keep a lower profile, or devour rapidly and prepare to defend your horde. Note that Mammon's menace does not get reduced by hero enshadowment as normal menace does, because the heroes are seeking gold out of greed and avarice rather than any morally virtuous reason.", UnifiedMessage.messageType.RAID_ON_MOUNTAIN, false);

            }
        }
        override public void complete(UA u)
        {
            // Charge and menace are both lowered by their parameter amounts and then clamped at
            // zero. For example, charge 5 with a loss of 10 ends at 0 rather than -5.
            wealth.charge -= map.param.ch_mammon_raidMountainChargeLoss;
            wealth.menace -= map.param.ch_mammon_raidMountainMenaceLoss;
            if (wealth.menace < 0)
                wealth.menace = 0;
            if (wealth.charge <= 0)
                wealth.charge = 0;

            // The message reports the clamped charge truncated to an int and shown as a
            // percentage.
            map.addUnifiedMessage(u, null, "Mountain Raided", u.getName() + " has raided The Mountain, and escaped with bags brimming with gold. The Mountain's wealth is decreased, and is now at " + ((int)wealth.charge).ToString() + "%", UnifiedMessage.messageType.MOUNTAIN_RAIDED, true);

            u.person.addGold(map.param.ch_mammon_raidMountainGoldGained);

            // Reaching zero charge ends the game through the overmind's defeat. The gold has
            // already been paid to the raider before this check.
            if(wealth.charge <= 0)
            {
                wealth.charge = 0;
                map.overmind.defeat(u.getName() + " has taken the last of The Mountain's wealth, and Mammon, whose power comes from the desire of mortals to possess The Mountain's wealth, is defeated, able to corrupt their souls no more");
            }
        }

        override public bool valid()
        {
            return true;
        }

        override public int[] buildPositiveTags()
        {
            return new int[] { Tags.DANGER, Tags.GOLD };
        }
        override public int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
