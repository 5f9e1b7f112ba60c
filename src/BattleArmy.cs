/*
 * Runs one battle between military units (UM) on two sides, each optionally led by commanding
 * agents (UA) and modified by one BattleEffect per side. Each call to cycle is a round: it moves
 * buffered messages into the visible log, lets every unit act, and drops units that died or left.
 * If both sides still have units, every unit strikes a round-robin target for damage proportional
 * to its health, and all damage lands only after both sides have struck. When a side is empty, the
 * remaining participants' tasks are cleared and done is set; unitMovesFromLocation and endBattle
 * handle departures outside a round.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class BattleArmy
    {
        /// <summary>
        /// Agents commanding each side; their command stat feeds computeAdvantage, and they are
        /// dropped once their task is no longer Task_CommandingBattle.
        /// </summary>
        public List<UA> attComs = new List<UA>();

        public List<UA> defComs = new List<UA>();
        public int dmgAtt;
        public int dmgDef;

        /// <summary>
        /// Set by cycle when a side runs out of units; endBattle does not set it.
        /// </summary>
        public bool done;

        /// <summary>
        /// Per-side effects; when set, their lethality delta multiplies that side's damage by one
        /// plus the delta.
        /// </summary>
        public BattleEffect attEffect;
        public BattleEffect defEffect;

        public List<UM> attackers = new List<UM>();

        /// <summary>
        /// Filled between rounds, for example by BattleEffect.begin and end, and moved into
        /// messages at the start of the next cycle, so messages holds the log of the latest round.
        /// </summary>
        public List<string> bufferedMessages = new List<string>();

        public Ch_CommandBattleAttack command;
        public Ch_CommandBattleDefend commandDef;

        public List<UM> defenders = new List<UM>();

        public List<string> messages = new List<string>();
        public Map map;
        public Ch_SkirmishAttacking skirmishA;
        public int turnLastChallenged;
        public int turnLastCycled;

        /// <summary>
        /// A battle starts with exactly one attacker and one defender; its map and the location of
        /// its three challenges come from the attacker.
        /// </summary>
        public BattleArmy(UM att, UM def)
        {
            map = att.map;
            attackers.Add(att);
            defenders.Add(def);

            command = new Ch_CommandBattleAttack(att.location, this);
            commandDef = new Ch_CommandBattleDefend(att.location, this);
            skirmishA = new Ch_SkirmishAttacking(att.location, this);
        }

        /// <summary>
        /// Swaps each slot with a randomly chosen index so the index-based pairings in cycle change
        /// from round to round.
        /// </summary>
        private void shuffle(List<UM> units)
        {
            for (int slot = 0; slot < units.Count; ++slot)
            {
                int swapWith = Eleven.random.Next(units.Count);
                UM held = units[swapWith];
                units[swapWith] = units[slot];
                units[slot] = held;
            }
        }

        /// <summary>
        /// dmgs must be index-aligned with units. Human and orc armies add half their damage,
        /// rounded down, to the DEATH property of their location, so 7 damage adds 3; any unit at 0
        /// hp or below dies here but stays in the list for cycle to remove.
        /// </summary>
        private void allocateDamage(List<UM> units, int[] dmgs)
        {
            for (int index = 0; index < units.Count; ++index)
            {
                units[index].hp -= dmgs[index];
                if (units[index] is UM_HumanArmy || units[index] is UM_OrcArmy)
                    Property.addToProperty("Battle", Property.standardProperties.DEATH, dmgs[index] / 2,
                        units[index].location);

                if (units[index].hp <= 0)
                    units[index].die(map, "Destroyed in battle", null);
            }
        }

        /// <summary>
        /// Positive values favour attackers and negative values favour defenders. Each attacking
        /// commander and each attacker's leader adds command × war_commandContributionToBattle, and
        /// the defending side subtracts the same; the total is clamped to [-2, 2]. Attacker command
        /// 4 against defender command 1, with a parameter of 0.2, gives 0.6.
        /// </summary>
        public double computeAdvantage()
        {
            double advantage = 0.0;
            foreach (UA attCom in attComs)
                advantage += attCom.getStatCommand() * map.param.war_commandContributionToBattle;
            foreach (UA defCom in defComs)
                advantage -= defCom.getStatCommand() * map.param.war_commandContributionToBattle;
            foreach (UM attacker in attackers)
                if (attacker.person != null)
                    advantage += attacker.person.getStatCommand() * map.param.war_commandContributionToBattle;
            foreach (UM defender in defenders)
                if (defender.person != null)
                    advantage -= defender.person.getStatCommand() * map.param.war_commandContributionToBattle;
            if (advantage > 2.0)
                advantage = 2.0;
            if (advantage < -2.0)
                advantage = -2.0;
            return advantage;
        }

        public void cycle()
        {
            turnLastCycled = map.turn;

            messages.Clear();
            messages.AddRange(bufferedMessages);
            bufferedMessages.Clear();

            // Units act first, so a unit whose task changes or whose hp drops during inBattle is
            // pruned below before any damage is exchanged.
            foreach (UM attacker in attackers)
                attacker.inBattle(this);

            foreach (UM defender in defenders)
                defender.inBattle(this);


            List<UM> toRemove = new List<UM>();
            foreach (UM attacker in attackers)
                if (attacker.hp <= 0 || !(attacker.task is Task_InBattle))
                    toRemove.Add(attacker);
            foreach (UM um in toRemove)
                attackers.Remove(um);
            toRemove = new List<UM>();


            foreach (UM defender in defenders)
                if (defender.hp <= 0 || !(defender.task is Task_InBattle))
                    toRemove.Add(defender);
            foreach (UM um in toRemove)
                defenders.Remove(um);
            var comsToRemove = new List<UA>();
            foreach (UA attCom in attComs)
                if (attCom.hp <= 0 || !(attCom.task is Task_CommandingBattle))
                    comsToRemove.Add(attCom);
            foreach (UA ua in comsToRemove)
                attComs.Remove(ua);
            toRemove = new List<UM>();
            foreach (UA defCom in defComs)
                if (defCom.hp <= 0 || !(defCom.task is Task_CommandingBattle))
                    comsToRemove.Add(defCom);
            foreach (UA ua in comsToRemove)
                defComs.Remove(ua);
            // A side emptied before combat ends the battle without a round of damage; each
            // remaining participant's task is cleared, and a unit found on both sides throws.
            if (attackers.Count == 0 || defenders.Count == 0)
            {
                foreach (UM attacker in attackers)
                {
                    attacker.task = null;
                    if (defenders.Contains(attacker))
                        throw new Exception("Unit was on both sides of a battle: " + attacker.getName());
                }

                foreach (UM defender in defenders)
                {
                    defender.task = null;
                    if (attackers.Contains(defender))
                        throw new Exception("Unit was on both sides of a battle: " + defender.getName());
                }

                foreach (UA attCom in attComs)
                {
                    attCom.task = null;
                    if (defComs.Contains(attCom))
                        throw new Exception("Unit was on both sides of a battle: " + attCom.getName());
                }

                foreach (UA defCom in defComs)
                {
                    defCom.task = null;
                    if (attComs.Contains(defCom))
                        throw new Exception("Unit was on both sides of a battle: " + defCom.getName());
                }

                done = true;
            }
            else
            {
                // Both lists are non-empty here, so attackers[0] exists and its location stands
                // for the battle's.
                map.world.prefabStore.particleCombat(attackers[0].location.hex, attackers[0].location.hex);
                World.log("Battle log: " + attackers[0].location.getName(true) + ", atts " + attackers.Count +
                          " defs " + defenders.Count);
                map.addMessage("Battle Underway at " + attackers[0].location.getName(true), 1.0, true,
                    attackers[0].location.hex);
                // Advantage is computed once per round, after pruning, so only commanders and
                // leaders still present count.
                double advantage = computeAdvantage();
                shuffle(attackers);
                shuffle(defenders);
                var dmgToAttackers = new int[attackers.Count];
                var dmgToDefenders = new int[defenders.Count];
                for (int index = 0; index < attackers.Count; ++index)
                {
                    // Attacker i hits defender i modulo the defender count: three attackers
                    // against two defenders target 0, 1 and 0, so extra attackers double up and
                    // extra defenders may go untargeted.
                    int target = index % defenders.Count;
                    double lethality = map.param.war_battleLethalityBaseline;
                    // Only the favoured side gets the boost: an advantage of 0.6 makes attacker
                    // lethality 1.6 times the baseline, while defenders stay at baseline.
                    if (advantage > 0.0)
                        lethality *= 1.0 + advantage;
                    double damagePerHp = lethality * attackers[index].getDamageMultiplier(defenders[target], this);
                    if (attEffect != null)
                        damagePerHp *= 1.0 + attEffect.getLethalityDelta();
                    // Damage scales with the striker's current hp and is rounded up: 20 hp at 0.12
                    // damage per hp gives 2.4, dealt as 3, so any positive rate deals at least 1.
                    int damage = (int) Math.Ceiling(attackers[index].hp * damagePerHp);
                    messages.Add("<color=#aaaaaaff>" + attackers[index].getName() + " attacks " +
                                 defenders[target].getName() + " for " + damage + "</color>");
                    // Damage is accumulated rather than applied, so defenders strike back this
                    // round at full pre-round health and both sides' losses land together.
                    dmgToDefenders[target] += damage;
                    // A unified message is sent only when one of the two units is commandable.
                    if (attackers[index].isCommandable() || defenders[target].isCommandable())
                        attackers[index].map.addUnifiedMessage(attackers[index], defenders[target], "Battle",
                            attackers[index].getName() + " attacked " + defenders[target].getName() + ", dealing " + damage +
                            " damage", UnifiedMessage.messageType.BATTLE, false);
                }

                for (int index = 0; index < defenders.Count; ++index)
                {
                    int target = index % attackers.Count;
                    double lethality = map.param.war_battleLethalityBaseline;
                    // advantage is negative when defenders are favoured, so 1 - advantage is above 1;
                    // for example advantage = -1 doubles their lethality.
                    if (advantage < 0.0)
                        lethality *= 1.0 - advantage;
                    double damagePerHp = lethality * defenders[index].getDamageMultiplier(attackers[target], this);
                    if (defEffect != null)
                        damagePerHp *= 1.0 + defEffect.getLethalityDelta();
                    int damage = (int) Math.Ceiling(defenders[index].hp * damagePerHp);
                    messages.Add("<color=#aaaaaaff>" + defenders[index].getName() + " attacks " +
                                 attackers[target].getName() + " for " + damage + "</color>");
                    dmgToAttackers[target] += damage;
                    if (attackers[target].isCommandable() || defenders[index].isCommandable())
                        attackers[target].map.addUnifiedMessage(defenders[index], attackers[target], "Battle",
                            defenders[index].getName() + " attacked " + attackers[target].getName() + ", dealing " + damage +
                            " damage", UnifiedMessage.messageType.BATTLE, false);
                }

                allocateDamage(attackers, dmgToAttackers);
                allocateDamage(defenders, dmgToDefenders);
                toRemove = new List<UM>();
                // The hp check comes first, so a unit that both died and lost its task is reported
                // as destroyed, not as leaving.
                foreach (UM attacker in attackers)
                    if (attacker.hp <= 0)
                    {
                        messages.Add("<color=#ff5555ff>" + attacker.getName() + " (attacker) is destroyed</color>");
                        toRemove.Add(attacker);
                    }
                    else if (!(attacker.task is Task_InBattle))
                    {
                        messages.Add("<color=#5555ffff>" + attacker.getName() + " (attacker) leaves battle</color>");
                        toRemove.Add(attacker);
                    }

                foreach (UM um in toRemove)
                    attackers.Remove(um);
                toRemove = new List<UM>();
                foreach (UM defender in defenders)
                    if (defender.hp <= 0)
                    {
                        messages.Add("<color=#ff5555ff>" + defender.getName() + " (defender) is destroyed</color>");
                        toRemove.Add(defender);
                    }
                    else if (!(defender.task is Task_InBattle))
                    {
                        messages.Add("<color=#5555ffff>" + defender.getName() + " (defender) leaves battle</color>");
                        toRemove.Add(defender);
                    }

                foreach (UM um in toRemove)
                    defenders.Remove(um);
                // The same shutdown as before the round, but here it follows a round in which one
                // side was wiped out or withdrew.
                if (attackers.Count == 0 || defenders.Count == 0)
                {
                    World.log("Battle terminated");
                    foreach (UM attacker in attackers)
                    {
                        attacker.task = null;
                        if (defenders.Contains(attacker))
                            throw new Exception("Unit was on both sides of a battle: " + attacker.getName());
                    }

                    foreach (UM defender in defenders)
                    {
                        defender.task = null;
                        if (attackers.Contains(defender))
                            throw new Exception("Unit was on both sides of a battle: " + defender.getName());
                    }

                    foreach (UA attCom in attComs)
                    {
                        attCom.task = null;
                        if (defComs.Contains(attCom))
                            throw new Exception("Unit was on both sides of a battle: " + attCom.getName());
                    }

                    foreach (UA defCom in defComs)
                    {
                        defCom.task = null;
                        if (attComs.Contains(defCom))
                            throw new Exception("Unit was on both sides of a battle: " + defCom.getName());
                    }

                    done = true;
                }
            }
        }

        /// <summary>
        /// Removing the last attacker or the last defender calls endBattle, which clears tasks but
        /// leaves done unset; agents are only removed from the commander lists and never end the
        /// battle.
        /// </summary>
        public void unitMovesFromLocation(Unit u, Location loc)
        {
            if (u is UM army)
            {
                if (attackers.Contains(army))
                {
                    attackers.Remove(army);
                    if (attackers.Count == 0)
                    {
                        endBattle();
                        return;
                    }
                }
                if (!defenders.Contains(army))
                    return;
                defenders.Remove(army);
                if (defenders.Count == 0)
                    endBattle();
            }
            else if (u is UA agent)
            {
                if (attComs.Contains(agent))
                    attComs.Remove(agent);
                if (defComs.Contains(agent))
                    defComs.Remove(agent);
            }
        }

        /// <summary>
        /// Clears the task of every unit still listed on either side, without removing them from
        /// the lists or setting done.
        /// </summary>
        public void endBattle()
        {
            foreach (UM attacker in attackers)
                attacker.task = null;
            foreach (UM defender in defenders)
                defender.task = null;
            foreach (UA defCom in defComs)
                defCom.task = null;
            foreach (UA attCom in attComs)
                attCom.task = null;
        }
    }
}
