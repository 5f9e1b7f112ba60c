/*
 * Defines the Lore ritual that raises an agent's Blood Magic mastery by one level in exchange for
 * Arcane Knowledge. validFor() admits a commandable agent whose T_ArcaneKnowledge level is nonzero
 * and at least getReq of its current T_MasteryBlood level, and whose mastery is below the trait's
 * maximum. complete() repeats the trait checks on the performing agent, creates the mastery trait
 * if it is absent, spends the knowledge, raises mastery, and may raise the overmind's
 * magicalArmsRace. getRestriction reads the same cost table for the text it displays.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Assets.Code;

namespace Assets.Code
{
    public class Rt_StudyBlood : Ritual
    {
        public UA caster;
        public Rt_StudyBlood(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        override public string getName()
        {
            return "Study Blood";
        }

        override public string getDesc()
        {
            return "Increases the master of this character for the School of Blood Magic. This allows more powerful magic to be cast, using personal items as magical conduits.";
        }

        public override string getCastFlavour()
        {
            return "Blood Magic is the magic of people and families, linking bodies and souls together as it pumps. It allows you to attack individuals and their families, with curses and direct attacks against them. Has a tendency to create deep personal hatreds, as the victims attempt to kill the caster.";
        }

        override public string getRestriction()
        {
            // At mastery 3 the restriction shows the maximum-level text instead of a cost.
            if (caster.getBloodMastery() < 3)
            {
                return "Requires " + getReq(caster.getBloodMastery()) + " Arcane Knowledge";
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
            // If several T_ArcaneKnowledge traits are present, the last one in the list is the one
            // checked.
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


            // This stays 0 when the agent has no T_MasteryBlood yet, so the first study costs
            // getReq(0) = 1.
            int tMasteryLevel = 0;
            foreach (Trait t in ua.person.traits)
            {
                T_MasteryBlood m = t as T_MasteryBlood;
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
            return map.world.iconStore.agony;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public int getReq(int level)
        {
            // The Arcane Knowledge cost is indexed by current mastery: 0 to 1 costs 1, 1 to 2
            // costs 2, and 2 to 3 costs 3. Index 3 holds 100.
            int[] list = new int[] { 1, 2, 3, 100 };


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
            // A missing trait or zero knowledge on the performing agent ends the ritual with no
            // change. The knowledge-versus-cost test from validFor() isn't repeated.
            if (arcane == null)
                return;
            if (arcane.level == 0)
                return;


            T_MasteryBlood masteryT = null;
            int tMasteryLevel = 0;
            foreach (Trait t in ua.person.traits)
            {
                T_MasteryBlood m = t as T_MasteryBlood;
                if (m != null)
                {
                    // A mastery trait already at its maximum stops the ritual before any knowledge
                    // is spent.
                    if (m.level >= m.getMaxLevel())
                        return;
                    masteryT = m;
                    tMasteryLevel = m.level;
                }
            }
            // First study: the trait is created at level 0 and attached here, so the increment
            // below brings it to 1.
            if (masteryT == null)
            {
                masteryT = new T_MasteryBlood();
                masteryT.level = 0;
                ua.person.receiveTrait(masteryT);
            }

            int alRequired = getReq(tMasteryLevel);

            // Example: knowledge 3 at mastery 1 pays getReq(1) = 2, leaving knowledge 1 and
            // mastery 2. Knowledge lower than the cost is clamped to 0 after the subtraction
            // instead of stopping the level-up.
            arcane.level = arcane.level - alRequired;
            masteryT.level++;
            if (arcane.level < 0)
                arcane.level = 0;

            if (ua.isCommandable())
            {
                // The value is raised only when the new mastery exceeds it, so this step never
                // lowers it. Non-commandable agents don't affect it.
                if (map.overmind.magicalArmsRace < masteryT.level)
                    map.overmind.magicalArmsRace = masteryT.level;
            }
            map.addUnifiedMessage(ua, null, "Blood Mastery", ua.getName() + " has advanced their mastery of Blood Magic to level " + masteryT.level.ToString(), UnifiedMessage.messageType.MAGICAL_MASTERY, true);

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
