/*
 * Lets an agent aligned with a battle's attacking side raid the defenders. validFor checks
 * alignment, getUtility scores the raid for AI agents, and complete applies it. complete halves
 * the party's combined attack, hits one random defending army without dropping it below 1 HP, and
 * logs the hit to the battle. It then calls skirmishDanger with a random response damage, which is
 * spread one point at a time over the agent and living minions, defence first. The result is
 * reported through msgString for commandable agents or a unified message for others.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Assets.Code {
    public class Ch_SkirmishAttacking : Challenge {

        /// <summary>
        /// The battle whose attacker list decides eligibility and whose defender list supplies the
        /// raid target; set once by the constructor.
        /// </summary>
        public BattleArmy battle;

        public Ch_SkirmishAttacking(Location loc, BattleArmy battle) :  base(loc) {
            this.battle = battle;
        }

        public override double getMenace() {
            return 0;
        }

        public override challengeStat getChallengeType()
        {
            return challengeStat.MIGHT;
        }

        public override string getName() {
            return "Skirmish in Battle (support attackers)";
        }





        public override string getDesc() {
            // The quoted range matches the roll in complete: half the response parameter up to the
            // full parameter, with the half truncated by integer division.
            return "Attack the defending side in the battle by assaulting their flanks with your agent and minions. You will inflict damage equal to half their total attack, but cannot kill an army outright. You will take damage between "+((map.param.ch_smirkmishResponseDamage)/2)+" and "+map.param.ch_smirkmishResponseDamage+", randomly distributed between your agent and minions, blocked by defence if possible.";
        }

        public override string getRestriction()
        {
            return "Must be aligned with an army on the attacking side";
        }

        public override string getCastFlavour() {
            return "Under the chaos of battle, a small force can easily raid the flanks, moving faster than an organised regiment can respond to, and attacking the exposed and weaker elements of the opposing military. They must strike fast, and retreat swiftly, before the numerical superiority of their foes can be brought to bare and overwhelm them.";
        }

        public override double getProfile() {
            return 50;
        }

        public override double getUtility(UA ua, List<ReasonMsg> reasons) {
            // The score is the base, a flat 75, a wound penalty, a survivability term and a might
            // bonus; each part is also logged when a reasons list is given.
            double util = base.getUtility(ua, reasons);

            double val = 75;
            util += val; if (reasons != null) reasons.Add(new ReasonMsg("My nation needs me", val));
            // Each missing hit point costs 15, so an agent at 7 of 10 HP loses 45.
            val = (ua.maxHp - ua.hp) * -15;
            util += val; if (reasons != null) reasons.Add(new ReasonMsg("I am wounded", val));

            // Estimates damage as three quarters of the maximum response, truncated; a parameter
            // of 10 gives 7.
            int expectedDamage = (int)(map.param.ch_smirkmishResponseDamage * 0.75);
            // The pool uses full defence rather than current defence, because skirmishDanger
            // refills defence before dealing damage; null minion slots are skipped.
            int expectedHitPoints = ua.hp + ua.getMaxDefence();

            foreach (Minion m in ua.minions) if(m != null) expectedHitPoints += m.hp + m.getMaxDefence();

            // Each point of expected surplus pool raises the score by 5. For example, a pool of 25
            // against 15 damage adds 50, while a pool below the damage adds a negative amount.
            val = (expectedHitPoints - expectedDamage) * 5;
            util += val; if (reasons != null) reasons.Add(new ReasonMsg("From estimated damage", val));


            val = ua.getStatMight() * 5;
            util += val; if (reasons != null) reasons.Add(new ReasonMsg("Might Stat", val));

            return util;
        }

        public override int getSimplificationLevel()
        {
            return 0;
        }

        public override double getProgressPerTurnInner(UA unit, List<ReasonMsg> msgs) {
            if (msgs != null) msgs.Add(new ReasonMsg("Base", 1));

            return 1;
        }

        public override double getComplexity() {
            return 1;
        }

        public override Sprite getSprite() {
            return map.world.iconStore.raid;
        }

        public override int isGoodTernary()
        {
            return 0;
        }

        public override bool validFor(UA ua) {

            // Passes if any attacking army shares the agent's society. For a commandable agent it
            // also passes if any attacking army belongs to the dark society or an orc society. An
            // empty attacker list gives false.
            foreach (UM um in battle.attackers) {
                if (um.society == ua.society) return true;
                if (um.society == ua.map.soc_dark && ua.isCommandable()) return true;
                if (um.society is SG_Orc && ua.isCommandable()) return true;
            }

            return false;
        }

        public override void complete(UA u) {

            // Damage is the agent's attack plus each present minion's attack, halved with integer
            // division: 5 + 3 + 4 = 12 deals 6, and 13 would also deal 6.
            int attack = 0;


            attack += u.getStatAttack();
            foreach(Minion m in u.minions) if(m != null) attack += m.getAttack();

            attack /= 2;

            // Cleared first so the report holds only this completion; with no defenders nothing is
            // hit and the agent takes no response damage.
            msgString = "";
            if (battle.defenders.Count > 0) {
                // One defender is picked uniformly at random, so a skirmish always hits a single
                // army.
                int i = Eleven.random.Next(battle.defenders.Count);
                battle.defenders[i].hp -= attack;
                msgString = u.getName() + " enters the battle from the flanks, and assaults the defending " + battle.defenders[i].getName() + ", dealing " + (attack) + " damage (half the combined attack of them and their minions).";

                // Clamps the target to 1 HP so a skirmish alone never destroys an army; the
                // messages still report the full damage figure.
                if (battle.defenders[i].hp <= 0) {
                    msgString += " This is reduced as they cannot by themselves destroy a military regiment, so "+battle.defenders[i]+" is left at 1 HP";
                    battle.defenders[i].hp = 1;
                }


                battle.messages.Add("<color=#aaaa00ff>" + getName() + " skirmishes " + battle.defenders[i].getName() + ": " + (attack) + " dmg</color>");
                // Response damage is half the parameter plus a roll from 0 to half inclusive; a
                // parameter of 10 gives 5 to 10, and 11 also gives 5 to 10 because both halves
                // truncate.
                skirmishDanger(u, (map.param.ch_smirkmishResponseDamage/2) + Eleven.random.Next((map.param.ch_smirkmishResponseDamage/2)+1));

            }
        }


        /// <summary>
        /// Refills defence on the agent and every minion to maximum, then deals dmgToDeal one point
        /// at a time to the agent or a random living minion. Each point is absorbed by defence
        /// before it reaches HP.
        /// </summary>
        public void skirmishDanger(UA ua, int dmgToDeal) {

            for (int i = 0; i < ua.minions.Length; i++) if (ua.minions[i] != null) ua.minions[i].defence = ua.minions[i].getMaxDefence();

            int minionHits = 0, agentHits = 0, minionsDied = 0;
            ua.defence = ua.getMaxDefence();

            // Each pass handles one point, so the pass count equals the damage rolled in complete.
            for (int i = 0; i < dmgToDeal; i++) {

                int pickedMinion = 0;//0 - agent, or minionindex+1
                // Reservoir selection: the n-th candidate replaces the current pick with chance 1
                // in n, so the agent and each living minion are equally likely. With two minions,
                // each of the three has a 1 in 3 chance.
                int minionsAlive = 1; //1 representing the agent
                for (int j = 0; j < ua.minions.Length; j++) if (ua.minions[j] != null) {
                    minionsAlive++;
                        if (Eleven.random.Next(minionsAlive) == 0) pickedMinion = j + 1;
                }

                if(pickedMinion != 0) {
                    minionHits++;

                    if (ua.minions[pickedMinion-1].defence > 0)
                        ua.minions[pickedMinion-1].defence -= 1;
                    else {
                        ua.minions[pickedMinion-1].hp -= 1;
                        if (ua.minions[pickedMinion-1].hp <= 0) {
                            ua.minions[pickedMinion-1].die("Killed in battle by: " + getName());
                            // Clearing the slot drops the dead minion from later picks and from
                            // the living count.
                            ua.minions[pickedMinion-1] = null;
                            minionsDied++;
                        }
                    }

                } else {
                    // A point aimed at the chosen one at 1 HP is dropped entirely and not counted
                    // in agentHits, so a skirmish never brings that agent to 0.
                    if (ua == map.awarenessManager.getChosenOne() && ua.hp == 1)//chosenone cannot die
                    {
                    } else {
                        agentHits++;
                        if (ua.defence > 0)
                            ua.defence -= 1;
                        else {
                            ua.hp--;
                            if (ua.hp <= 0) {

                                if (ua.isCommandable())
                                    msgString += "\n\n" + ua.getName() + " was killed while participating in a battle";
                                else {
                                    map.addUnifiedMessage(ua, null, ua.getName() + " killed during smirmish", ua.getName() + " been killed while skirmishing in battle", UnifiedMessage.messageType.KILLED_BY_DANGER, false);
                                }

                                // The early return skips the summary report, so a killed agent's
                                // message holds only the death line.
                                ua.die(map, "Killed by dangers during challenge: " + getName(), null);
                                return;
                            }
                        }
                    }
                }
            }

            // These totals include points absorbed by defence, so the reported damage can exceed
            // the HP actually lost.
            if (ua.isCommandable())
                msgString += "\n\n" + ua.getName() + " has skirmished in battle, and been attacked by military forces, taking " + (agentHits + minionHits) + " damage (potentially blocked by defence). (" + minionHits + " damage was dealt to minions, " + agentHits + " damage was dealt to " + ua.getName() + ". " + minionsDied + " minion(s) were killed.)";
            else {
                map.addUnifiedMessage(ua, null, "Hero encounters danger", ua.getName() + " has skirmished in battle, and been attacked by military forces, taking " + (agentHits + minionHits) + " damage (potentially blocked by defence). (" + minionHits + " damage was dealt to minions, " + agentHits + " damage was dealt to " + ua.getName() + ". " + minionsDied + " minion(s) were killed.)", UnifiedMessage.messageType.HARMED_BY_DANGER, false);
            }
        }

        public override bool allowMultipleUsers() {
            return true;
        }

        public override bool valid() {
            return true;
        }

        public override int[] buildPositiveTags()
        {
            return new int[] { Tags.COMBAT, Tags.AMBITION, Tags.DANGER, Tags.CRUEL };
        }

        public override int[] buildNegativeTags()
        {
            return new int[0];
        }
    }
}
