/*
 * Dissolves an orc raiding army back into the agent it subsumed. The military-unit overload of
 * validFor refuses while any map unit has a Task_AttackArmy aimed at this army, or while the army
 * is itself in battle. complete(UM) acts only on UM_OrcRaiders: it marks the army dead and removes
 * it from the map and its location. It then puts the subsumed agent back on both lists at the same
 * place, with the army's person and menace. Finally it takes the army out of any battle it is in.
 * validFor(UA) simply returns true and complete(UA) is empty.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// Abandons an army if there are no armies attacking it
    /// </summary>
    public class Rt_Orcs_AbandonRaiders : Ritual
    {
        /// <summary>
        /// No caster is stored; the completing army arrives as the argument to complete(UM).
        /// </summary>
        public Rt_Orcs_AbandonRaiders(Location location) : base(location)
        {
        }

        public override string getName()
        {
            return "Abandon Raiders";
        }

        public override string getDesc()
        {
            return "Leaves the raiding orcs behind, and returns this character to their agent state";
        }

        public override string getCastFlavour()
        {
            return "There is a time and a place for all things, and while the rampaging orcish raiding party is a powerful tool, it is not suitable for all tasks.";
        }

        public override string getRestriction()
        {
            return "No army must be moving to attack the raiders";
        }
        public override double getProfile()
        {
            return 30;
        }
        public override double getMenace()
        {
            return 0;
        }
        public override UnityEngine.Sprite getSprite()
        {
            return map.world.textureStore.unit_orc;
        }

        public override Challenge.challengeStat getChallengeType()
        {
            return Challenge.challengeStat.COMMAND;
        }
        public override bool validFor(UA ua)
        {
            return true;
        }
        public override bool validFor(UM ua)
        {
            // Scans every unit on the map; any pending Task_AttackArmy aimed at this army blocks
            // abandoning it.
            foreach (Unit unit in map.units)
            {
                if (unit.task is Task_AttackArmy && (unit.task as Task_AttackArmy).other == ua)
                {
                    return false;
                }
            }

            // An army already fighting cannot be abandoned either.
            if (ua.task is Task_InBattle)
            {
                return false;
            }
            return base.validFor(ua);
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
        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs)
        {
            int change = 0;
            // Unlike a Math.Max floor, only one point is added when Command is below 1. Command 0
            // gives 1, but Command −2 gives −1.
            change += unit.getStatCommand();
            if (msgs != null)
            {
                msgs.Add(new ReasonMsg("Stat: Command", unit.getStatCommand()));
            }

            if (change < 1)
            {
                change++;
                if (msgs != null)
                {
                    msgs.Add(new ReasonMsg("Base", 1));
                }
            }
            
            return change;
        }

        public override double getComplexity()
        {
            return 1;
        }

        public override void complete(UA u)
        {
        }
        public override void complete(UM u)
        {
            // Only orc raiders are dissolved; any other military unit completes with no effect.
            if (u is UM_OrcRaiders)
            {
                u.isDead = true;
                // If the army was the selected unit on the graphical map, selection moves to the
                // restored agent.
                if (GraphicalMap.selectedUnit == u)
                {
                    GraphicalMap.selectedUnit = (u as UM_OrcRaiders).subsumedUnit;
                }
                // The army leaves both the map list and its location's list before the agent is
                // added, so the location never holds both at once.
                map.units.Remove(u);
                u.location.units.Remove(u);

                // The subsumed agent is revived and placed at the army's location, on the map list
                // and the location list.
                map.units.Add((u as UM_OrcRaiders).subsumedUnit);
                (u as UM_OrcRaiders).subsumedUnit.isDead = false;
                (u as UM_OrcRaiders).subsumedUnit.location = u.location;
                // The agent takes over the army's person and is passed the army's menace through
                // addMenace.
                u.location.units.Add((u as UM_OrcRaiders).subsumedUnit);
                (u as UM_OrcRaiders).subsumedUnit.isDead = false;
                (u as UM_OrcRaiders).subsumedUnit.person = u.person;
                (u as UM_OrcRaiders).subsumedUnit.addMenace((u as UM_OrcRaiders).menace);
                // Points the person back at the agent, so the person and the unit refer to each
                // other again.
                u.person.unit = (u as UM_OrcRaiders).subsumedUnit;

                // If the army is in a battle, it is removed from whichever side lists it.
                if ((u as UM_OrcRaiders).task is Task_InBattle)
                {
                    BattleArmy battle = ((u as UM_OrcRaiders).task as Task_InBattle).battle;
                    if (battle.attackers.Contains(u as UM_OrcRaiders))
                    {
                        battle.attackers.Remove(u as UM_OrcRaiders);
                    }
                    if (battle.defenders.Contains(u as UM_OrcRaiders))
                    {
                        battle.defenders.Remove(u as UM_OrcRaiders);
                    }
                    // If either side is now empty, every remaining army and commander on both
                    // sides has its task set to null. For example, raiders as the sole attacker
                    // against two defenders leave attackers empty, and both defenders' tasks are
                    // cleared.
                    if (battle.attackers.Count == 0 || battle.defenders.Count == 0)
                    {
                        foreach (UM defeated in battle.defenders)
                        {
                            defeated.task = null;
                        }
                        foreach (UM defeated in battle.attackers)
                        {
                            defeated.task = null;
                        }
                        foreach (UA defeated in battle.attComs)
                        {
                            defeated.task = null;
                        }
                        foreach (UA defeated in battle.defComs)
                        {
                            defeated.task = null;
                        }
                    }
                }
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
