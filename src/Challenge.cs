/*
 * Abstract base for every challenge a unit can take at a location. It stores the location by index
 * and resolves it through map.locations on each access, and builds its positive and negative tag
 * arrays once in the constructor. It also supplies shared logic: progress per turn with
 * trait-booster bonuses, danger damage to an agent and their minions, difficulty-scaled completion
 * menace and XP, and the completion popup. Subclasses provide the abstract identity, validity,
 * menace, profile, complexity and progress members.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public abstract class Challenge
    {
        public int[] internalTagsNeg;
        public int[] internalTagsPos;
        public int locationIndex;
        public Map map;

        private string msgStringInner;
        /// <summary>
        /// Extra danger on top of getInherentDanger; applyDangerDamage can wear it down, and its
        /// presence is what lets danger kill a hero.
        /// </summary>
        public int addedDanger;
        public Unit claimedBy;

        public Challenge(Location loc)
        {
            map = loc.map;
            locationIndex = loc.index;
            // The tag builders are virtual calls made from this constructor, so a subclass's
            // override runs before that subclass's own constructor body and must not rely on
            // fields set there.
            internalTagsPos = buildPositiveTags();
            internalTagsNeg = buildNegativeTags();
        }

        /// <summary>
        /// Resolved on every access, so the challenge follows whatever Location object currently
        /// sits at that index.
        /// </summary>
        public Location location => map.locations[locationIndex];

        public string msgString
        {
            get => msgStringInner;
            set => msgStringInner = value;
        }

        public virtual string getDesc()
        {
            return "";
        }

        public virtual string getRestriction()
        {
            return "";
        }

        public virtual bool hasStandardCompletionMessage()
        {
            return true;
        }

        public virtual bool validFor(UM ua)
        {
            return true;
        }

        public virtual int getCompletionMenace()
        {
            return 0;
        }

        public virtual int getCompletionProfile()
        {
            return 0;
        }

        public virtual int getCompletionMenaceAfterDifficulty()
        {
            // Scales by the map's grow-with-difficulty multiplier and truncates toward zero: a
            // menace of 12 with a multiplier of 1.5 gives 18, and with 1.25 gives 15.
            return (int) (getCompletionMenace() * map.difficultyMult_growWithDifficulty);
        }

        public virtual bool isIndefinite()
        {
            return false;
        }

        public virtual int getDanger()
        {
            return getInherentDanger() + addedDanger;
        }

        public virtual int getInherentDanger()
        {
            return 0;
        }

        public virtual double getComplexityAfterDifficulty()
        {
            return isGoodTernary() == -1
                ? getComplexity()
                : isGoodTernary() == 1
                    ? getComplexity()
                    : getComplexity();
        }

        /// <summary>
        /// Boosters apply only to non-OTHER challenges. Each T_ChallengeBooster trait adds level ×
        /// trait_challengeBooster once for every positive or negative tag equal to its target, so a
        /// level-2 booster with a parameter of 0.5 matching one tag adds 1.0. The subclass's own
        /// inner progress is then added.
        /// </summary>
        public double getProgressPerTurn(UA unit, List<ReasonMsg> msgs = null)
        {
            double bonus = 0.0;
            if (getChallengeType() != challengeStat.OTHER)
            {
                foreach (var trait in unit.person.traits)
                {
                    if (!(trait is T_ChallengeBooster))
                        continue;
                    var booster = (T_ChallengeBooster) trait;
                    foreach (int positiveTag in getPositiveTags())
                    {
                        if (positiveTag != booster.target)
                            continue;
                        bonus += booster.level * map.param.trait_challengeBooster;
                        if (msgs != null)
                            msgs.Add(new ReasonMsg("Trait: " + trait.getName(),
                                booster.level * map.param.trait_challengeBooster));
                    }

                    foreach (int negativeTag in getNegativeTags())
                    {
                        if (negativeTag != booster.target)
                            continue;
                        bonus += booster.level * map.param.trait_challengeBooster;
                        if (msgs != null)
                            msgs.Add(new ReasonMsg("Trait: " + trait.getName(),
                                booster.level * map.param.trait_challengeBooster));
                    }
                }
            }

            return bonus + getProgressPerTurnInner(unit, msgs);
        }

        public virtual double getChannellingDanger()
        {
            return 0.0;
        }

        /// <summary>
        /// The army overload skips trait boosters entirely and returns the inner progress, which
        /// defaults to 1.
        /// </summary>
        public virtual double getProgressPerTurn(UM unit, List<ReasonMsg> msgs = null)
        {
            return 0.0 + getProgressPerTurnInner(unit, msgs);
        }

        public virtual double getProgressPerTurnInner(UM unit, List<ReasonMsg> msgs)
        {
            return 1.0;
        }

        /// <summary>
        /// Returns true only when the agent is killed. The defence of the agent and of each minion
        /// is reset to its maximum first.
        /// </summary>
        public virtual bool applyDangerDamage(UA ua)
        {
            foreach (Minion minion in ua.minions)
                if (minion != null)
                    minion.defence = minion.getMaxDefence();

            int minionDamage = 0;
            int agentDamage = 0;
            int minionsKilled = 0;
            // Captured before the loop, so the 1-health protection below depends on whether any
            // added danger existed at the start, even after it has been worn down.
            bool dangerAdded = addedDanger > 0;

            ua.defence = ua.getMaxDefence();

            // getDanger() is re-read on each pass, so when addedDanger is decremented the loop
            // bound shrinks too. Each point of danger has a one-in-two chance to land a hit, and
            // each hit has a further one-in-two chance to consume one added danger.
            for (int index = 0; index < getDanger(); ++index)
            {
                if (Eleven.random.Next(2) == 0)
                {
                    if (addedDanger > 0 && Eleven.random.Next(2) == 0)
                        --addedDanger;
                    int hitSlot = 0;
                    // Reservoir choice: each living minion replaces the pick with chance 1/candidates,
                    // which makes the agent and every living minion equally likely; hitSlot of 0
                    // means the agent is hit.
                    int candidates = 1;
                    for (int minionNo = 0; minionNo < ua.minions.Length; ++minionNo)
                        if (ua.minions[minionNo] != null)
                        {
                            ++candidates;
                            if (Eleven.random.Next(candidates) == 0)
                                hitSlot = minionNo + 1;
                        }

                    // A minion loses one health per hit, and its slot is cleared when it reaches
                    // zero, so later hits in this call choose only among survivors.
                    if (hitSlot != 0)
                    {
                        ++minionDamage;
                        --ua.minions[hitSlot - 1].hp;
                        if (ua.minions[hitSlot - 1].hp <= 0)
                        {
                            ua.minions[hitSlot - 1].die("Killed by the danger of challenge: " + getName());
                            ua.minions[hitSlot - 1] = null;
                            ++minionsKilled;
                        }
                    }
                    else
                    {
                        // The Chosen One is protected at 1 health, as are normal heroes if the danger isn't tweaked

                        if (ua == map.awarenessManager.getChosenOne() && ua.hp == 1)
                            continue;

                        // A skipped hit deals no damage and is not counted in agentDamage.
                        if (!dangerAdded && ua.hp == 1)
                            continue;

                        ++agentDamage;
                        --ua.hp;
                        if (ua.hp <= 0)
                        {
                            map.addUnifiedMessage(ua, null, "Hero killed by danger",
                                ua.getName() + " been killed by the dangers encountered while performing quest " +
                                getName() + ".", UnifiedMessage.messageType.KILLED_BY_DANGER, false);
                            ua.die(map, "Killed by dangers during challenge: " + getName(), null);
                            // Returning here skips the summary messages below.
                            return true;
                        }
                    }
                }
            }

            if (agentDamage > 0)
                map.addMessage(
                    ua.getName() + " encounters Danger (-" + agentDamage + "HP)", 0.5, true, ua.location.hex);

            // The detailed report is sent only when added danger existed at the start and
            // something was hurt.
            if (dangerAdded && agentDamage + minionDamage > 0)
                map.addUnifiedMessage(ua, null, "Hero encounters added danger",
                    ua.getName() + " has encountered additional dangers while performing quest " + getName() +
                    " caused by your actions, and has taken " + (agentDamage + minionDamage) + " damage." +
                    " (" + minionDamage +
                    " damage was dealt to minions, " + agentDamage + " damage was dealt to " + ua.getName() + ". " + minionsKilled +
                    " minion(s) were killed.)" + "\n\nHeroes can only be killed by danger if you have added to it, as they will have prepared for ordinary anticipated dangers.",
                    UnifiedMessage.messageType.HARMED_BY_DANGER, false);

            return false;
        }

        public abstract int[] buildPositiveTags();

        public abstract int[] buildNegativeTags();

        public abstract challengeStat getChallengeType();

        public abstract bool validFor(UA ua);

        public abstract bool valid();

        public abstract Sprite getSprite();

        public abstract string getName();

        public abstract int isGoodTernary();

        public abstract double getMenace();

        public abstract double getProfile();

        public abstract double getComplexity();

        public virtual int getSimplificationLevel()
        {
            return 1;
        }

        public abstract double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs);

        public abstract void complete(UA u);

        public virtual void complete(UM u)
        {
        }

        public virtual double getUtility(UA ua, List<ReasonMsg> msgs = null)
        {
            return 0.0;
        }

        public virtual int getCastImg()
        {
            return 0;
        }

        public virtual string getCastFlavour()
        {
            return "";
        }

        /// <summary>
        /// Passes the current msgString, so any text a subclass stores there before completion is
        /// shown in the popup.
        /// </summary>
        public virtual void popCompletionMessage(Unit u)
        {
            map.world.prefabStore.popChallengeCompletion(u, this, getCastImg(), msgString, getCastFlavour());
        }

        public virtual int[] getPositiveTags()
        {
            return internalTagsPos;
        }

        public virtual int[] getNegativeTags()
        {
            return internalTagsNeg;
        }

        public virtual bool isChannelled()
        {
            return false;
        }

        public virtual void onBegin(Unit unit)
        {
        }

        public virtual void turnTick(UA ua)
        {
        }

        public virtual bool allowMultipleUsers()
        {
            return false;
        }

        /// <summary>
        /// XP grows with complexity to the power 0.75, with complexity scaled by 6 and floored at
        /// 1: complexity 1 gives 6^0.75 ≈ 3.83, which a multiplier of 1 truncates to 3. Commandable
        /// agents, or a null agent, use the shrink-with-difficulty multiplier; other agents use the
        /// grow multiplier.
        /// </summary>
        public virtual int getXPGain(UA ua)
        {
            double scaledComplexity = Math.Max(1.0, getComplexity() * 6.0);
            double xp = Math.Pow(scaledComplexity, 0.75);
            if (ua == null || ua.isCommandable())
                xp *= map.difficultyMult_shrinkWithDifficulty;
            else
                xp *= map.difficultyMult_growWithDifficulty;
            return (int) xp;
        }

        public enum challengeStat
        {
            INTRIGUE,
            MIGHT,
            LORE,
            COMMAND,
            OTHER
        }
    }
}
