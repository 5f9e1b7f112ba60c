/*
 * Defines a matched pair of challenges through which an agent joins an existing BattleArmy as a
 * commander on the attacking or defending side. validFor looks through the armies on the chosen
 * side for one the agent may align with. getUtility adds a flat 75 plus five times the command
 * stat to the base value. complete moves the agent into that side's commander list and gives it a
 * Task_CommandingBattle. Any number of agents may work on either challenge at once, and each takes
 * one turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Code
{
    public class Ch_CommandBattleAttack : Challenge
    {
        /// <summary>
        /// The battle being joined; its attackers list decides eligibility and its attComs list
        /// receives the commander.
        /// </summary>
        public BattleArmy battle;

        public Ch_CommandBattleAttack(Location loc, BattleArmy battle) : base(loc)
        {
            this.battle = battle;
        }

        public override double getMenace()
        {
            return 0;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.COMMAND;
        }

        public override string getName()
        {
            return "Command Battle (Attacking)";
        }

        public override string getDesc()
        {
            return "Joins a battle as a commander, adding +" + (int)(100*map.param.war_commandContributionToBattle) + "% advantage to the joined side (after the challenge completes). This grants additional attack damage to armies, if not countered by opposing commanders. View battles by selecting a participating army";
        }

        public override string getRestriction()
        {
            return "Must be aligned with an army on the attacking side";
        }

        public override string getCastFlavour()
        {
            return "Maps and diagrams cover the tables, in the tents filled with the leaders, messengers and magically-inclined. The commanders surround the tables, eager to participate in this banquet of carnage which has been served on the table before them.\n(View Battle by selecting a participating army and clicking button in the left-hand-side panel)";
        }

        public override double getProfile()
        {
            return 50;
        }

        public override double getUtility(UA ua, List<ReasonMsg> reasons)
        {
            double utility = base.getUtility(ua, reasons);
            double val = 75;

            utility += val;
            if (reasons != null)
                reasons.Add(new ReasonMsg("My nation needs me", val));
            // Worked example: a command stat of 4 adds 20 here, so utility is the base plus 95.
            val = ua.getStatCommand() * 5;
            utility += val;
            if (reasons != null)
                reasons.Add(new ReasonMsg("Command Stat", val));

            return utility;
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if(msgs != null)
            msgs.Add(new ReasonMsg("Base", 1));
            return 1;
        }

        public override double getComplexity()
        {
            return 1;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.wrestleForControl;
        }

        public override int isGoodTernary()
        {
            return 0;
        }

        public override bool validFor(UA ua)
        {
            // Returns true at the first attacking army that shares the agent's society.
            // Commandable agents also qualify through any attacking army of the dark society, of a
            // Dark Empire or Ophanim-controlled society, or of an SG_Orc group. An empty attackers
            // list yields false.
            foreach (UM u in battle.attackers)
            {
                if (u.society == ua.society)
                {
                    return true;
                }
                if (u.society == ua.map.soc_dark && ua.isCommandable())
                    return true;
                Society s = u.society as Society;
                if (s != null && (s.isDarkEmpire || s.isOphanimControlled) && ua.isCommandable())
                    return true;
                if (u.society is SG_Orc && ua.isCommandable())
                    return true;
            }
            return false;
        }

        public override void complete(UA u)
        {
            // The agent is removed from the defending commanders first, so switching sides never
            // leaves it in both lists.
            if (battle.defComs.Contains(u))
                battle.defComs.Remove(u);

            // The task is assigned only when the agent is newly added; an agent already in attComs
            // keeps its current task.
            if (!battle.attComs.Contains(u))
            {
                battle.attComs.Add(u);
                u.task = new Task_CommandingBattle(battle);
            }
        }

        public override bool allowMultipleUsers()
        {
            // Several agents can command the same side together.
            return true;
        }

        public override bool valid()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            int[] tags = { Tags.COMBAT, Tags.AMBITION, Tags.DANGER, Tags.COOPERATION, Tags.CRUEL };
            return tags;
        }

        public override int[] buildNegativeTags()
        {
            int[] tags = { };
            return tags;
        }
    }

    public class Ch_CommandBattleDefend : Challenge
    {
        /// <summary>
        /// The battle being joined; its defenders list decides eligibility and its defComs list
        /// receives the commander.
        /// </summary>
        public BattleArmy battle;

        public Ch_CommandBattleDefend(Location loc, BattleArmy battle) : base(loc)
        {
            this.battle = battle;
        }

        public override double getMenace()
        {
            return 0;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.COMMAND;
        }

        public override string getName()
        {
            return "Command Battle (Defending)";
        }

        public override string getDesc()
        {
            return "Joins a battle as a commander, adding +" + (int)(100 * map.param.war_commandContributionToBattle) + "% advantage to the joined side (after the challenge completes). This grants additional attack damage to armies, if not countered by opposing commanders. View battles by selecting a participating army";
        }

        public override string getRestriction()
        {
            return "Must be aligned with an army on the defending side";
        }

        public override string getCastFlavour()
        {
            return "Maps and diagrams cover the tables, in the tents filled with the leaders, messengers and magically-inclined. The commanders surround the tables, eager to participate in this banquet of carnage which has been served on the table before them.\n(View Battle by selecting a participating army and clicking button in the left-hand-side panel)";
        }

        public override double getProfile()
        {
            return 50;
        }

        public override double getUtility(UA ua, List<ReasonMsg> reasons)
        {
            // Scores the same way as the attacking version: base plus 75 plus command times 5.
            double utility = base.getUtility(ua, reasons);
            double val = 75;

            utility += val;
            if (reasons != null)
                reasons.Add(new ReasonMsg("My nation needs me", val));
            val = ua.getStatCommand() * 5;
            utility += val;
            if (reasons != null)
                reasons.Add(new ReasonMsg("Command Stat", val));

            return utility;
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            if (msgs != null)
                msgs.Add(new ReasonMsg("Base", 1));
            return 1;
        }

        public override double getComplexity()
        {
            return 1;
        }

        public override UnityEngine.Sprite getSprite()
        {
            return map.world.iconStore.wrestleForControl;
        }

        public override int isGoodTernary()
        {
            return 0;
        }

        public override bool validFor(UA ua)
        {
            // Mirrors the attacking check against battle.defenders. A shared society qualifies any
            // agent, while the dark-society, Dark Empire, Ophanim and SG_Orc cases qualify only
            // commandable agents.
            foreach (UM u in battle.defenders)
            {
                if (u.society == ua.society)
                {
                    return true;
                }
                if (u.society == ua.map.soc_dark && ua.isCommandable())
                    return true;
                Society s = u.society as Society;
                if(s != null && (s.isDarkEmpire || s.isOphanimControlled) && ua.isCommandable())
                    return true;
                if (u.society is SG_Orc && ua.isCommandable())
                    return true;
            }
            return false;
        }

        public override void complete(UA u)
        {
            // The agent is taken out of attComs before being added to defComs, so changing sides
            // leaves it only among the defenders.
            if (battle.attComs.Contains(u))
                battle.attComs.Remove(u);

            // Task_CommandingBattle is given only on a new addition, so an agent already defending
            // keeps its current task.
            if (!battle.defComs.Contains(u))
            {
                battle.defComs.Add(u);
                u.task = new Task_CommandingBattle(battle);
            }
        }

        public override bool allowMultipleUsers()
        {
            return true;
        }

        public override bool valid()
        {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            int[] tags = { Tags.COMBAT, Tags.AMBITION, Tags.DANGER, Tags.COOPERATION, Tags.CRUEL };
            return tags;
        }

        public override int[] buildNegativeTags()
        {
            int[] tags = { };
            return tags;
        }
    }
}
