/*
 * Pushes an agent's current challenge forward by power_opha_sleeplessLabour progress at a cost of
 * 2 HP. validTarget limits this to commandable agents above 2 HP that are running a
 * Task_PerformChallenge whose challenge is stat-based, not channelled and not indefinite. cast
 * checks the task and HP again before applying the change.
 */
using UnityEngine;

namespace Assets.Code
{
    public class P_Opha_SleeplessLabour : Power
    {

        public P_Opha_SleeplessLabour(Map map) : base(map) { }

        public override string getName() { return "Sleepless Labour"; }

        public override string getDesc()
        {
            return "Increases the task completion progress of one of your agents by " + map.param.power_opha_sleeplessLabour + " at the cost of 2 HP. (Note that agents heal to full on level up)";
        }

        public override string getFlavour() { return "They work without food, without rest, without sleep, working their hands to the bone, till they are just rags of flesh hanging on the ends of the arms, driven by their insane faith."; }

        public override string getRestrictionText() { return "Must target an agent performing a challenge (cannot be used on non-stat based challenges such as resting, challenges of indefinite length or channeled spells such as magic). Agent must have > 2 HP"; }

        public override Sprite getIconFore() { return map.world.iconStore.ophanimSleeplessLabour; }

        public override bool validTarget(Unit unit)
        {
            Task_PerformChallenge task;
            // The strict > 2 means an agent at exactly 2 HP is refused. Example: an agent at 5 HP
            // drops to 3 after a cast.
            if (unit is UA && unit.isCommandable() && ((UA)unit).task is Task_PerformChallenge && ((UA)(unit)).hp > 2)
            {
                 task = ((Task_PerformChallenge)((UA)unit).task);

                // The three early exits reject challenges of type OTHER, channelled challenges and
                // indefinite challenges, for which no extra progress is offered.
                if (task.challenge.getChallengeType() == Challenge.challengeStat.OTHER)
                {
                    return false;
                }

                if (task.challenge.isChannelled())
                {
                    return false;
                }

                if (task.challenge.isIndefinite())
                {
                    return false;
                }

                return true;
            }
            return false;
        }

        public override bool validTarget(Location loc) { return false; }

        public override int getCost() { return map.param.power_opha_sleeplessLabourCost; }

        public override void cast(Unit u)
        {
            base.cast(u);
            Task_PerformChallenge task;
            // cast repeats the unit type, task and HP checks, but not the commandable check or the
            // challenge-kind checks from validTarget.
            if (u is UA && ((UA)(u)).task is Task_PerformChallenge && u.hp > 2)
            {
                 task = ((Task_PerformChallenge)((UA)u).task);
                // Progress is added directly, and this method puts no limit on it.
                task.progress += map.param.power_opha_sleeplessLabour;
                ((UA)u).hp -= 2;
                // The death branch handles any HP at or below zero after the deduction and gives
                // Ophanim as the cause.
                if (((UA)u).hp <= 0)
                {
                    ((UA)u).die(((UA)u).map, "Killed by Ophanim", null);
                }
            }
        }
    }
}
