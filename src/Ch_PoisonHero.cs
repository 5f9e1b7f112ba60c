/*
 * Five challenges for infiltrated locations, each built on Challenge: poisoning a chosen hero,
 * forcing a gridlock action on a settlement, raiding a human outpost and stealing from a hero.
 * They share the pattern of valid() checking infiltration or cooldown state, progress taken from a
 * single stat with a floor of 1, and complete() changing a target object passed in at
 * construction. Ch_RansackPossessions keeps its own state between runs through lastAccessed, which
 * drives both its validity and its displayed name.
 */
namespace Assets.Code
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>Public class Ch_PoisonHero.</summary>
    public class Ch_PoisonHero : Challenge
    {
        /// <summary>
        /// Target whose traits are checked and changed; its name and portrait also label the
        /// challenge.
        /// </summary>
        public UA target;

        public Ch_PoisonHero(Location loc, UA ua) : base(loc)
        {
            this.target = ua;
        }

        public override string getName()
        {
            return "Poison " + this.target.getName();
        }

        public override string getDesc()
        {
            return "Next time the targeted Hero rests they will be poisoned, which will disrupt them for " + map.param.ch_poisonHeroDisruptDur.ToString() + " turns, then leave them weakened for " + map.param.ch_poisonHeroPoisonDur.ToString() + " turns";
        }

        public override string getRestriction()
        {
            return "Requires > 0% Infiltration. Hero must not be currently poisoned";
        }

        public override string getCastFlavour()
        {
            return "Once you have access to where a person eats, where they sleep, you can strike at them in ways their armour and shield can never protect them against";
        }

        public override double getProfile()
        {
            return 50d;
        }

        public override double getMenace()
        {
            return 40d;
        }

        public override Sprite getSprite()
        {
            return this.target.getPortraitForeground();
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.INTRIGUE;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        /// <summary>
        /// Blocked while the target already carries a T_Poisoned trait, so poison cannot stack.
        /// Otherwise it needs a settlement here with any infiltration above 0.
        /// </summary>
        public override bool valid()
        {
            foreach (Trait t in this.target.person.traits)
            {
                if (t is T_Poisoned)
                {
                    return false;
                }
            }
            return this.location.settlement != null && this.location.settlement.infiltration > 0d;
        }

        public override int isGoodTernary()
        {
            return (-1);
        }

        public override int getCompletionMenace()
        {
            return 8;
        }

        public override int getCompletionProfile()
        {
            return 2;
        }

        /// <summary>
        /// Progress is Intrigue with a floor of 1: Intrigue 0 or below gives 1, and Intrigue 4
        /// gives 4.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Intrigue", System.Math.Max(1, unit.getStatIntrigue())));
            }
            return System.Math.Max(1, unit.getStatIntrigue());
        }

        public override double getComplexity()
        {
            return 25d;
        }

        public override void complete(UA u)
        {
            // Adds a new T_Poisoned built with ch_poisonHeroPoisonDur to the target's traits.
            this.target.person.traits.Add(new T_Poisoned(map.param.ch_poisonHeroPoisonDur));
        }

        public override int[] buildPositiveTags()
        {
            return new int[1] { Tags.CRUEL };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }

    /// <summary>Public class Ch_PoliticalGridlock.</summary>
    public class Ch_PoliticalGridlock : Challenge
    {
        public Ch_PoliticalGridlock(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
            return "Political Gridlock";
        }

        public override string getCastFlavour()
        {
            return "The machinations of human politics are ever prone to descent into chaos, as a hundred bureaucrats defend their petty fiefdoms of paper and regulation against their rivals, driven by ambition which is as pathetic as it is unyielding.";
        }

        public override string getDesc()
        {
            return "Cancels the current action underway at this location and starts a \"Political Gridlock\" action which wastes 10 turns. If this is the nation's capital the national action is also affected.";
        }

        public override string getRestriction()
        {
            return "Requires infiltration to be 100%";
        }

        public override double getProfile()
        {
            return 50d;
        }

        public override double getMenace()
        {
            return 30d;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.gridlock;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.INTRIGUE;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override bool valid()
        {
            // Requires full infiltration, exactly 1. This also guarantees a non-null settlement,
            // which complete() relies on.
            return this.location.settlement != null && this.location.settlement.infiltration == 1d;
        }

        public override int isGoodTernary()
        {
            return (-1);
        }

        public override int getCompletionMenace()
        {
            return 10;
        }

        public override int getCompletionProfile()
        {
            return 0;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Intrigue", System.Math.Max(1, unit.getStatIntrigue())));
            }
            return System.Math.Max(1, unit.getStatIntrigue());
        }

        public override double getComplexity()
        {
            return 20d;
        }

        public override void complete(UA u)
        {
            // The settlement's current action is replaced outright and its progress reset to 0, so
            // any progress already made on it is lost.
            this.location.settlement.actionProgress = 0;
            this.location.settlement.actionUnderway = new Act_Gridlock(this.location);
            // The national action changes only when this location's index matches the capital of a
            // Society owner; other owners leave national state alone.
            Society s = this.location.soc as Society;
            if (s != null)
            {
                if (this.location.index == s.capital)
                {
                    s.actionProgress = 0;
                    s.actionUnderway = new AN_Gridlock(map);
                }
            }
        }

        public override int[] buildPositiveTags()
        {
            return new int[1] { Tags.DISCORD };
        }

        public override int[] buildNegativeTags()
        {
            return new int[1] { Tags.COOPERATION };
        }
    }

    /// <summary>Public class Ch_RaidOutpost.</summary>
    public class Ch_RaidOutpost : Challenge
    {
        public Pr_HumanOutpost outpost;

        public Ch_RaidOutpost(Location loc, Pr_HumanOutpost outpost) : base(loc)
        {
            this.outpost = outpost;
        }

        public override double getMenace()
        {
            return 0d;
        }

        public override string getName()
        {
            return "Raid Outpost";
        }

        public override string getDesc()
        {
            return "Reduces the development level of a human outpost by " + map.param.ch_raidOutpostDmg.ToString() + ", removing it entirely if it drops to 0";
        }

        public override string getCastFlavour()
        {
            return "Life in the fringes of civilisation is dangerous, and often brief. Without the established fortifications and defensive patrols of the military, the colonists must rely on hope and prayer to keep themselves safe.";
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.MIGHT;
        }

        /// <summary>
        /// Profile follows local unrest: unrest 40 gives a profile of 20.
        /// </summary>
        public override double getProfile()
        {
            return this.location.getStandardPropertyLevel(Property.standardProperties.UNREST) / 2d;
        }

        public override int getCompletionProfile()
        {
            return map.param.ch_raidOutposeProfile;
        }

        public override int getCompletionMenace()
        {
            return map.param.ch_raidOutposeMenace;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Might", System.Math.Max(1, unit.getStatMight())));
            }
            return System.Math.Max(1, unit.getStatMight());
        }

        public override double getComplexity()
        {
            return 40d;
        }

        public override Sprite getSprite()
        {
            return map.world.iconStore.raid;
        }

        public override int isGoodTernary()
        {
            return (-1);
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }

        public override void complete(UA u)
        {
            // Removal happens only when the charge goes below zero. A charge that lands exactly on
            // 0 leaves the outpost in its location's property list.
            this.outpost.charge -= map.param.ch_raidOutpostDmg;
            if (this.outpost.charge < 0d)
            {
                this.outpost.location.properties.Remove(this.outpost);
                // After removal the detached outpost's charge is set to 0 rather than left
                // negative.
                this.outpost.charge = 0d;
            }
        }

        /// <summary>
        /// Always offered; the outpost given to the constructor is assumed to still exist.
        /// </summary>
        public override bool valid()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[3] { Tags.COMBAT, Tags.DANGER, Tags.DISCORD };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }

    /// <summary>Public class Ch_RansackPossessions.</summary>
    public class Ch_RansackPossessions : Challenge
    {
        /// <summary>
        /// Hero whose items and gold are opened up, and who gains the preference penalty.
        /// </summary>
        public UA target;
        /// <summary>
        /// Turn of the last completed theft. The large negative start keeps the cooldown clear from
        /// the first turn: at turn 0 the gap is 1024.
        /// </summary>
        public int lastAccessed = -1024;

        public Ch_RansackPossessions(Location loc, UA ua) : base(loc)
        {
            this.target = ua;
        }

        public override string getName()
        {
            // While cooling down the name shows the turns left. With a cooldown of 10, last access
            // on turn 50 and the current turn 53, it shows 10 - 3 = 7.
            if (map.turn - lastAccessed < map.param.ch_ransackCooldown)
            {
                return "Steal (Secure for " + (map.param.ch_ransackCooldown - (map.turn - lastAccessed)).ToString() + " turns)";
            }
            return "Steal From " + this.target.getName();
        }

        public override string getDesc()
        {
            return "Gives you access to the items and gold carried by " + this.target.getName() + ", allowing you to take items and gold from them, or to cause them to carry cursed items (such as the Laughing King's Tome). They will gain a personal grudge against your agent for this action. Cannot be used more than once per " + map.param.ch_ransackCooldown.ToString() + " turns due to elevated security.";
        }

        public override string getRestriction()
        {
            return "Requires at least 50% Infiltration";
        }

        public override string getCastFlavour()
        {
            return "Even the most stalwart hero must sleep, and even the most vigilant must leave their possessions unattended, especially while in a home they believed to be safe";
        }

        public override double getProfile()
        {
            return 50d;
        }

        public override double getMenace()
        {
            return 40d;
        }

        public override Sprite getSprite()
        {
            return this.target.getPortraitForeground();
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.INTRIGUE;
        }

        public override bool validFor(UA ua)
        {
            return true;
        }

        /// <summary>
        /// The cooldown is checked first, then infiltration of at least 0.5 at a settlement here.
        /// The cooldown belongs to this challenge instance, not to the target.
        /// </summary>
        public override bool valid()
        {
            if (map.turn - lastAccessed < map.param.ch_ransackCooldown)
            {
                return false;
            }
            return this.location.settlement != null && this.location.settlement.infiltration >= 0.5;
        }

        public override int isGoodTernary()
        {
            return (-1);
        }

        public override int getCompletionMenace()
        {
            return 20;
        }

        public override int getCompletionProfile()
        {
            return 5;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Intrigue", System.Math.Max(1, unit.getStatIntrigue())));
            }
            return System.Math.Max(1, unit.getStatIntrigue());
        }

        public override double getComplexity()
        {
            return 25d;
        }

        public override void complete(UA u)
        {
            // Opens an item trade between the UA's person and the target's person. The target's
            // preference value keyed by the UA person's index plus 10000 is then decreased.
            map.world.prefabStore.popItemTrade(u.person, this.target.person, "Swap Items");
            this.target.person.decreasePreference(u.person.index + 10000);
            // Recording the turn starts the cooldown that valid() and getName() check.
            lastAccessed = map.turn;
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
