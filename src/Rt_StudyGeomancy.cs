/*
 * Defines the Lore ritual that raises an agent's Geomancy mastery by one level in exchange for
 * Arcane Knowledge. Unlike validFor() in the Blood and Death rituals, this one has no commandable
 * check, so any agent with enough knowledge may take it. getUtility() adds weights that apply only
 * to non-commandable agents. complete() spends knowledge from getReq's table, creates or raises
 * the T_MasteryGeomancy trait, and lifts the overmind's magicalArmsRace when a commandable agent
 * sets a new high.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Assets.Code;

namespace Assets.Code
{
    public class Rt_StudyGeomancy : Ritual
    {
        public UA caster;
        public Rt_StudyGeomancy(Location loc, UA parent) : base(loc)
        {
            caster = parent;
        }

        override public string getName()
        {
            return "Study Geomancy";
        }

        override public string getDesc()
        {
            return "Increases the master of this character for the School of Geomancy. This allows more powerful magic to be cast at Geomantic Loci.";
        }

        public override string getCastFlavour()
        {
            return "Geomancy is the art of creation, in the hands of mortals. The ability to reshape a world, to change the weather, to remake it as one desires, to create bountiful lands where crops burst from the earth, or to doom the world to an eternal winter. It allows assaulting hostile mages by firing shards of rock across the skies, or to create arcane fortresses to protect casters against such assaults.";
        }

        override public string getRestriction()
        {
            // At mastery 3 the maximum-level text is returned instead of a cost, so getReq is only
            // displayed here for levels 0 to 2.
            if (caster.getGeomancyMastery() < 3)
            {
                return "Requires " + getReq(caster.getGeomancyMastery()) + " Arcane Knowledge";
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
            return 25;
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
            // The last T_ArcaneKnowledge trait in the list is the one that counts.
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


            // Stays 0 for an agent with no geomancy trait, so the first study costs getReq(0) = 2.
            int tMasteryLevel = 0;
            foreach (Trait t in ua.person.traits)
            {
                T_MasteryGeomancy m = t as T_MasteryGeomancy;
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
            return map.world.iconStore.geomanticLocus;
        }

        public override int isGoodTernary()
        {
            return 0;
        }

        public int getReq(int level)
        {
            // The cost is indexed by current mastery: reaching level 1 costs 2, level 2 costs 3,
            // and level 3 costs 5. Index 3 holds 100.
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
            // Only the trait's presence and a nonzero level are checked again; a level below the
            // cost is clamped to 0 after the subtraction.
            if (arcane == null)
                return;
            if (arcane.level == 0)
                return;


            T_MasteryGeomancy masteryT = null;
            int tMasteryLevel = 0;
            foreach (Trait t in ua.person.traits)
            {
                T_MasteryGeomancy m = t as T_MasteryGeomancy;
                if (m != null)
                {
                    if (m.level >= m.getMaxLevel())
                        return;
                    masteryT = m;
                    tMasteryLevel = m.level;
                }
            }
            // The trait is created at level 0 and attached here, so the increment below makes it
            // level 1.
            if (masteryT == null)
            {
                masteryT = new T_MasteryGeomancy();
                masteryT.level = 0;
                ua.person.receiveTrait(masteryT);
            }

            int alRequired = getReq(tMasteryLevel);

            // Example: knowledge 5 at mastery 1 pays 3, leaving 2 knowledge and mastery 2.
            arcane.level = arcane.level - alRequired;
            masteryT.level++;
            if (arcane.level < 0)
                arcane.level = 0;

            if (ua.isCommandable())
            {
                // This raises magicalArmsRace only when the new mastery is higher. getUtility()
                // reads this value to push non-commandable mages toward study.
                if (map.overmind.magicalArmsRace < masteryT.level)
                    map.overmind.magicalArmsRace = masteryT.level;
            }
            map.addUnifiedMessage(ua, null, "Geomancy Mastery", ua.getName() + " has advanced their mastery of Geomancy to level " + masteryT.level.ToString(), UnifiedMessage.messageType.MAGICAL_MASTERY, true);

        }

        public override double getUtility(UA ua, List<ReasonMsg> msgs)
        {
            double addVal = base.getUtility(ua, msgs);
            {
                // Commandable agents get the base utility unchanged. All the adjustments below
                // apply only to non-commandable agents.
                if (ua.isCommandable())
                    return addVal;
                // A fully mastered non-commandable agent scores 0, which replaces the base utility
                // entirely.
                if (ua.getGeomancyMastery() == 3)
                {
                    return 0;
                }
                // ch_studyMagicAversion is added as-is, and its sign comes from that parameter.
                double tVal = map.param.ch_studyMagicAversion;
                addVal += tVal;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Magic is dangerous", tVal));
                }
                if (ua is UAG_Mage)
                {
                    // Example: arms race 2 and mastery 1 give 2 - 0.75 = 1.25, so the added value
                    // is 1.25 * 2 * ch_studyMagicFromArmsRace = 2.5 times that parameter. At
                    // mastery 3 and arms race 2, 2 - 2.25 is negative and nothing is added.
                    double magicalArmsRaceReq = ((map.overmind.magicalArmsRace - ua.getGeomancyMastery()*0.75));
                    if (magicalArmsRaceReq > 0)
                    {
                        tVal = (magicalArmsRaceReq * map.overmind.magicalArmsRace) * map.param.ch_studyMagicFromArmsRace;
                        addVal += tVal;
                        if (msgs != null)
                        {
                            msgs.Add(new ReasonMsg("Magical Arms Race", tVal));
                        }
                    }
                }
                return addVal;
            }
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
