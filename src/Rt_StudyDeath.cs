/*
 * Defines the Lore ritual that raises an agent's Death Magic mastery by one level in exchange for
 * Arcane Knowledge. validFor() accepts only commandable agents whose nonzero T_ArcaneKnowledge
 * level covers getReq of their current T_MasteryDeath level and whose mastery is below the trait's
 * maximum. On completion the performing agent's traits are looked up again, the mastery trait is
 * created if it is missing, the cost is deducted, mastery goes up by one, and the overmind's
 * magicalArmsRace may rise.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Assets.Code;

namespace Assets.Code
{
    public class Rt_StudyDeath : Ritual
    {
        public UA caster;
        public Rt_StudyDeath(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        override public string getName()
        {
            return "Study Death";
        }

        override public string getDesc()
        {
            return "Increases the mastery of this character for the School of Death Magic. This allows more powerful magic to be cast in locations with high death modifiers.";
        }

        public override string getCastFlavour()
        {
            return "Death magic draws upon the bodies, souls and emotions of the recently deceased to create new unlife, which serves the necromancer. Armies rise up to devour the living, ghostly aparitions appear to spread shadow to nearby villages or bodies float mid-air to block incoming projectiles.";
        }

        override public string getRestriction()
        {
            // Mastery 3 shows the maximum-level text. Below that, the displayed cost comes from
            // the same getReq table that validFor() uses.
            if (caster.getDeathMastery() < 3)
            {
                return "Requires " + getReq(caster.getDeathMastery()) + " Arcane Knowledge";
            }
            else
                return "Maximum level reached";
        }

        override public double getProfile()
        {
            return 0;
        }

        override public double getMenace()
        {
            return 125;
        }

        override public Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.LORE;
        }

        override public double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Lore", Math.Max(1, unit.getStatLore())));
            }
            return Math.Max(1, unit.getStatLore());
        }

        override public double getComplexity()
        {
            return 40;
        }

        public override int getCompletionMenace()
        {
            return 0;
        }

        public override int getCompletionProfile()
        {
            return 0;
        }

        override public bool validFor(UA ua)
        {
            if (!ua.isCommandable())
                return false;
            // When more than one T_ArcaneKnowledge trait exists, the later one in the list
            // overwrites the earlier one and is the one checked.
            T_ArcaneKnowledge arcane = null;
            foreach (Trait t in ua.person.traits)
            {
                T_ArcaneKnowledge a = t as T_ArcaneKnowledge;
                if (a != null)
                {
                    arcane = a;

                }
            }
            if (arcane == null)
                return false;
            if (arcane.level == 0)
                return false;


            // An agent without a T_MasteryDeath trait counts as level 0, so its first study needs
            // 2 knowledge.
            int tMasteryLevel = 0;
            foreach (Trait t in ua.person.traits)
            {
                T_MasteryDeath m = t as T_MasteryDeath;
                if (m != null)
                {
                    if (m.level >= m.getMaxLevel())
                        return false;
                    tMasteryLevel = m.level;
                }
            }

            int alRequired = getReq(tMasteryLevel);

            if (arcane.level < alRequired)
                return false;

            return true;
        }

        override public Sprite getSprite()
        {
            return map.world.iconStore.death;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public int getReq(int level)
        {
            // The cost of the next level is indexed by current mastery: 2 for level 1, 3 for level
            // 2, and 5 for level 3. Index 3 holds 100.
            int[] list = new int[] { 2, 3, 5, 100 };


            return list[level];
        }

        override public void complete(UA ua)
        {
            T_ArcaneKnowledge arcane = null;
            foreach (Trait t in ua.person.traits)
            {
                T_ArcaneKnowledge a = t as T_ArcaneKnowledge;
                if (a != null)
                {
                    arcane = a;

                }
            }
            // Only the presence of the trait and a nonzero knowledge level are checked again here.
            // Whether knowledge covers the cost isn't rechecked, and a shortfall is absorbed by
            // the clamp below.
            if (arcane == null)
                return;
            if (arcane.level == 0)
                return;


            T_MasteryDeath masteryT = null;
            int tMasteryLevel = 0;
            foreach (Trait t in ua.person.traits)
            {
                T_MasteryDeath m = t as T_MasteryDeath;
                if (m != null)
                {
                    if (m.level >= m.getMaxLevel())
                        return;
                    masteryT = m;
                    tMasteryLevel = m.level;
                }
            }
            // The new trait is attached at level 0 before the cost lookup, so tMasteryLevel stays
            // 0 and the first study charges getReq(0).
            if (masteryT == null)
            {
                masteryT = new T_MasteryDeath();
                masteryT.level = 0;
                ua.person.receiveTrait(masteryT);
            }

            int alRequired = getReq(tMasteryLevel);

            // Example: knowledge 4 at mastery 2 pays getReq(2) = 5, which would leave -1, so it is
            // clamped to 0 while mastery still becomes 3.
            arcane.level = arcane.level - alRequired;
            masteryT.level++;
            if (arcane.level < 0)
                arcane.level = 0;

            if (ua.isCommandable())
            {
                // The overmind's magicalArmsRace only moves upward here, and only when the agent
                // is commandable.
                if (map.overmind.magicalArmsRace < masteryT.level)
                    map.overmind.magicalArmsRace = masteryT.level;
            }
            map.addUnifiedMessage(ua, null, "Death Mastery", ua.getName() + " has advanced their mastery of Death Magic to level " + masteryT.level.ToString(), UnifiedMessage.messageType.MAGICAL_MASTERY, true);

        }

        override public bool valid()
        {
            return true;
        }

        override public int[] buildPositiveTags()
        {
            return new int[] { };
        }
        override public int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
