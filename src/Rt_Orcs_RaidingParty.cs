/*
 * Turns an orc agent standing in a fully infiltrated orc camp into a UM_OrcRaiders military unit.
 * validFor blocks the ritual while any unit on the map has an attack task aimed at the agent.
 * complete builds the raiders with the agent's society and person, keeps the agent as the subsumed
 * unit, and marks the agent dead. It then swaps the agent for the raiders in the map and location
 * unit lists, starts the raiders at a fifth of their maximum HP, and refreshes the UI. Progress
 * comes from command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    public class Rt_Orcs_RaidingParty : Ritual
    {

        public Rt_Orcs_RaidingParty(Location location) : base(location)
        {

        }

        public override string getName()
        {
            return "Raiding Party";
        }

        public override string getCastFlavour()
        {
            return "Smaller, but better organised, than a normal horde, this orcish raiding party can be relied on to act under your direct command without collapsing into simple aggression.";
        }

        public override string getDesc()
        {
            return "Musters a group of orcs into a military raiding party. Under your command they will be a small but flexible fighting force, able to devastate undefended human settlements. They still occupy an agent slot, and their gained menace will add to your agent's menace if they disband their raiding force.\n\nMaximum raider HP depends on <b>command</b> stat";
        }

        public override string getRestriction()
        {
            return "Requires infiltrated orcish camp. No other unit must be moving to attack this unit.";
        }

        public override double getProfile()
        {
            return 30;
        }

        public override double getMenace()
        {
            return 0;
        }


        public override Sprite getSprite()
        {
            return map.world.textureStore.unit_orc;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.COMMAND;
        }

        public override bool validFor(UA ua)
        {
            // Both attack task types are checked. A single pending attack on this agent, with or
            // without escort, makes the ritual unavailable.
            foreach (Unit u in map.units)
            {
                if ((u.task is Task_AttackUnit tt && tt.target == ua) || (u.task is Task_AttackUnitWithEscort te && te.target == ua))
                {
                    return false;
                }
            }
            // Infiltration must be exactly 1, meaning full infiltration, and the location must be
            // held by an orc society.
            return ua.location.settlement is Set_OrcCamp so && so.infiltration == 1 && ua.location.soc is SG_Orc;
        }

        public override bool valid()
        {
            return true;
        }

        public override int isGoodTernary()
        {
            return -1;
        }

        public override int getCompletionMenace()
        {
            return 5;
        }

        public override int getCompletionProfile()
        {
            return 10;
        }

        /// <summary>
        /// Progress per turn is the command stat. A total below 1 is raised by one, so command 0
        /// gives 1.
        /// </summary>
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {


            int contribution = 0;
            contribution += unit.getStatCommand();

            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Command", unit.getStatCommand()));
            }

            if (contribution < 1)
            {
                contribution++;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Base", 1));
                }

            }

            return contribution;


        }

        public override double getComplexity()
        {
            return 16;
        }

        public override void complete(UA u)
        {
            if (u.location.soc is SG_Orc soc)
            {

            
                // The raiders keep the agent in subsumedUnit and take its society. The person's
                // unit link is repointed to them, the agent is flagged dead, and the map selection
                // moves to the raiders.
                UM_OrcRaiders raider = new UM_OrcRaiders(u.location, u.society);
                raider.subsumedUnit = u;
                u.person.unit = raider;
                u.isDead = true;
                GraphicalMap.selectedUnit = raider;

                // The agent is removed from both the map-wide and the location unit lists, and the
                // raiders are added to both, so only the new unit remains registered.
                map.units.Remove(u);
                u.location.units.Remove(u);
                map.units.Add(raider);
                raider.location.units.Add(raider);
                raider.person = u.person;

                // assignMaxHP runs after person is copied and before hp is set, because hp is
                // derived from maxHp. For example, a maxHp of 30 starts the raiders at 6, with a
                // floor of 1.
                raider.assignMaxHP();
                raider.hp = Math.Max(1, raider.maxHp / 5);

                // The UI data is rechecked so it reflects the replaced and selected unit.
                raider.map.world.ui.checkData();
            }
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.ORC };
        }

        public override int[] buildNegativeTags()
        {
            return new int[] { };
        }
    }
}
