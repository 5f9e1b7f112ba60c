using System;
using System.Collections.Generic;

namespace Assets.Code
{
    /// <summary>
    /// One battle between attacking and defending armies at one location; cycle() is run once per
    /// battle turn and sets done once either side is empty.
    /// </summary>
    public class BattleArmy
    {
        /// <summary>
        /// Commanders (agents) backing the attackers; their command stat tilts the advantage but
        /// they deal no damage themselves.
        /// </summary>
        public List<UA> attComs = new List<UA>();

        public List<UA> defComs = new List<UA>();
        public int dmgAtt;
        public int dmgDef;

        public bool done;

        public BattleEffect attEffect;
        public BattleEffect defEffect;

        public List<UM> attackers = new List<UM>();

        /// <summary>
        /// Messages from effects that begin or end are held here and moved into messages at the
        /// start of the next cycle, so they appear in that turn's log.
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

        public BattleArmy(UM att, UM def)
        {
            map = att.map;
            attackers.Add(att);
            defenders.Add(def);

            // All three challenges are placed at the attacker's starting location, which is where
            // the battle is fought.
            command = new Ch_CommandBattleAttack(att.location, this);
            commandDef = new Ch_CommandBattleDefend(att.location, this);
            skirmishA = new Ch_SkirmishAttacking(att.location, this);
        }

        /// <summary>
        /// Swaps each slot with a uniformly random slot, so the pairing of attackers with defenders
        /// changes every turn.
        /// </summary>
        private void shuffle(List<UM> units)
        {
            for (int index1 = 0; index1 < units.Count; ++index1)
            {
                int index2 = Eleven.random.Next(units.Count);
                UM um = units[index2];
                units[index2] = units[index1];
                units[index1] = um;
            }
        }

        /// <summary>
        /// dmgs must be the same length as units and in the same order; cycle() builds them that
        /// way before calling this.
        /// </summary>
        private void allocateDamage(List<UM> units, int[] dmgs)
        {
            for (int index = 0; index < units.Count; ++index)
            {
                units[index].hp -= dmgs[index];
                // Only human and orc armies add death to the location, at half the damage dealt,
                // using integer division (7 damage gives 3).
                if (units[index] is UM_HumanArmy || units[index] is UM_OrcArmy)
                    Property.addToProperty("Battle", Property.standardProperties.DEATH, dmgs[index] / 2,
                        units[index].location);

                if (units[index].hp <= 0)
                    units[index].die(map, "Destroyed in battle", null);
            }
        }

        /// <summary>
        /// Positive favours attackers, negative favours defenders. Both the agent commanders and
        /// each army's own leader count.
        /// </summary>
        public double computeAdvantage()
        {
            double num = 0.0;
            foreach (UA attCom in attComs)
                num += attCom.getStatCommand() * map.param.war_commandContributionToBattle;
            foreach (UA defCom in defComs)
                num -= defCom.getStatCommand() * map.param.war_commandContributionToBattle;
            foreach (UM attacker in attackers)
                if (attacker.person != null)
                    num += attacker.person.getStatCommand() * map.param.war_commandContributionToBattle;
            foreach (UM defender in defenders)
                if (defender.person != null)
                    num -= defender.person.getStatCommand() * map.param.war_commandContributionToBattle;
            // Capped to plus or minus 2, so the favoured side's lethality can at most triple (1 +
            // 2).
            if (num > 2.0)
                num = 2.0;
            if (num < -2.0)
                num = -2.0;
            return num;
        }

        /// <summary>
        /// Runs one battle turn: drops units that died or left, ends the battle if a side is empty,
        /// otherwise both sides strike at once and losses are removed.
        /// </summary>
        public void cycle()
        {
            turnLastCycled = map.turn;

            messages.Clear();
            messages.AddRange(bufferedMessages);
            bufferedMessages.Clear();

            foreach (UM attacker in attackers)
                attacker.inBattle(this);

            foreach (UM defender in defenders)
                defender.inBattle(this);


            // Units with no hp left or no longer on Task_InBattle are dropped before any damage is
            // computed, so they neither strike nor take hits.
            List<UM> list1 = new List<UM>();
            foreach (UM attacker in attackers)
                if (attacker.hp <= 0 || !(attacker.task is Task_InBattle))
                    list1.Add(attacker);
            foreach (UM um in list1)
                attackers.Remove(um);
            list1 = new List<UM>();


            foreach (UM defender in defenders)
                if (defender.hp <= 0 || !(defender.task is Task_InBattle))
                    list1.Add(defender);
            foreach (UM um in list1)
                defenders.Remove(um);
            var list2 = new List<UA>();
            foreach (UA attCom in attComs)
                if (attCom.hp <= 0 || !(attCom.task is Task_CommandingBattle))
                    list2.Add(attCom);
            foreach (UA ua in list2)
                attComs.Remove(ua);
            list1 = new List<UM>();
            foreach (UA defCom in defComs)
                if (defCom.hp <= 0 || !(defCom.task is Task_CommandingBattle))
                    list2.Add(defCom);
            foreach (UA ua in list2)
                defComs.Remove(ua);
            // A side became empty without any fighting this turn, so every remaining participant
            // is released and no damage is dealt.
            if (attackers.Count == 0 || defenders.Count == 0)
            {
                foreach (UM attacker in attackers)
                {
                    attacker.task = null;
                    // A unit listed on both sides breaks the rules the battle depends on, so it
                    // throws at once rather than going on.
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
                map.world.prefabStore.particleCombat(attackers[0].location.hex, attackers[0].location.hex);
                World.log("Battle log: " + attackers[0].location.getName(true) + ", atts " + attackers.Count +
                          " defs " + defenders.Count);
                map.addMessage("Battle Underway at " + attackers[0].location.getName(true), 1.0, true,
                    attackers[0].location.hex);
                // Shuffled before pairing, so which defender each attacker targets is random from
                // turn to turn.
                double i = computeAdvantage();
                shuffle(attackers);
                shuffle(defenders);
                var numArray1 = new int[attackers.Count];
                var numArray2 = new int[defenders.Count];
                for (int index = 0; index < attackers.Count; ++index)
                {
                    // Round robin: with 5 attackers and 2 defenders, attackers 0, 2 and 4 hit
                    // defender 0 and attackers 1 and 3 hit defender 1.
                    int u2 = index % defenders.Count;
                    double num1 = map.param.war_battleLethalityBaseline;
                    // Only the favoured side gains from advantage; the other side keeps the
                    // baseline rather than being reduced.
                    if (i > 0.0)
                        num1 *= 1.0 + i;
                    double num2 = num1 * attackers[index].getDamageMultiplier(defenders[u2], this);
                    if (attEffect != null)
                        num2 *= 1.0 + attEffect.getLethalityDelta();
                    // Damage scales with the striker's current hp and rounds up, so any unit with
                    // hp above zero deals at least 1 when lethality is positive.
                    int num3 = (int) Math.Ceiling(attackers[index].hp * num2);
                    messages.Add("<color=#aaaaaaff>" + attackers[index].getName() + " attacks " +
                                 defenders[u2].getName() + " for " + num3 + "</color>");
                    // Damage is summed into the arrays and applied only after both sides have
                    // struck, so a unit destroyed this turn still strikes back.
                    numArray2[u2] += num3;
                    if (attackers[index].isCommandable() || defenders[u2].isCommandable())
                        attackers[index].map.addUnifiedMessage(attackers[index], defenders[u2], "Battle",
                            attackers[index].getName() + " attacked " + defenders[u2].getName() + ", dealing " + num3 +
                            " damage", UnifiedMessage.messageType.BATTLE, false);
                }

                for (int index = 0; index < defenders.Count; ++index)
                {
                    int u1 = index % attackers.Count;
                    double num4 = map.param.war_battleLethalityBaseline;
                    // i is negative when defenders are favoured, so 1 - i is above 1; for example
                    // i = -1 doubles their lethality.
                    if (i < 0.0)
                        num4 *= 1.0 - i;
                    double num5 = num4 * defenders[index].getDamageMultiplier(attackers[u1], this);
                    if (defEffect != null)
                        num5 *= 1.0 + defEffect.getLethalityDelta();
                    int num3 = (int) Math.Ceiling(defenders[index].hp * num5);
                    messages.Add("<color=#aaaaaaff>" + defenders[index].getName() + " attacks " +
                                 attackers[u1].getName() + " for " + num3 + "</color>");
                    numArray1[u1] += num3;
                    if (attackers[u1].isCommandable() || defenders[index].isCommandable())
                        attackers[u1].map.addUnifiedMessage(defenders[index], attackers[u1], "Battle",
                            defenders[index].getName() + " attacked " + attackers[u1].getName() + ", dealing " + num3 +
                            " damage", UnifiedMessage.messageType.BATTLE, false);
                }

                // Applied only after both loops finish, because both read hp to size their
                // strikes.
                allocateDamage(attackers, numArray1);
                allocateDamage(defenders, numArray2);
                list1 = new List<UM>();
                foreach (UM attacker in attackers)
                    if (attacker.hp <= 0)
                    {
                        messages.Add("<color=#ff5555ff>" + attacker.getName() + " (attacker) is destroyed</color>");
                        list1.Add(attacker);
                    }
                    else if (!(attacker.task is Task_InBattle))
                    {
                        messages.Add("<color=#5555ffff>" + attacker.getName() + " (attacker) leaves battle</color>");
                        list1.Add(attacker);
                    }

                foreach (UM um in list1)
                    attackers.Remove(um);
                list1 = new List<UM>();
                foreach (UM defender in defenders)
                    if (defender.hp <= 0)
                    {
                        messages.Add("<color=#ff5555ff>" + defender.getName() + " (defender) is destroyed</color>");
                        list1.Add(defender);
                    }
                    else if (!(defender.task is Task_InBattle))
                    {
                        messages.Add("<color=#5555ffff>" + defender.getName() + " (defender) leaves battle</color>");
                        list1.Add(defender);
                    }

                foreach (UM um in list1)
                    defenders.Remove(um);
                // Same release as before the fight, now run when this turn's losses or departures
                // leave a side empty.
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
        /// Called when a unit moves away. An army leaving may end the battle; a commander leaving
        /// only withdraws its support.
        /// </summary>
        public void unitMovesFromLocation(Unit u, Location loc)
        {
            if (u is UM other1)
            {
                if (attackers.Contains(other1))
                {
                    attackers.Remove(other1);
                    // If the attackers run out, it returns after endBattle so the defenders check
                    // is skipped.
                    if (attackers.Count == 0)
                    {
                        endBattle();
                        return;
                    }
                }
                if (!defenders.Contains(other1))
                    return;
                defenders.Remove(other1);
                if (defenders.Count == 0)
                    endBattle();
            }
            else if (u is UA other)
            {
                if (attComs.Contains(other))
                    attComs.Remove(other);
                if (defComs.Contains(other))
                    defComs.Remove(other);
            }
        }

        /// <summary>
        /// Only clears the tasks. done is not set here; the next cycle finds the unit lists empty
        /// and finishes the battle then.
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
