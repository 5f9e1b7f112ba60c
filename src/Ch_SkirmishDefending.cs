/*
 * Lets an agent aligned with a battle's defending side raid the attackers. It mirrors the
 * attacking skirmish with the two army lists swapped. validFor scans the defenders for alignment,
 * and complete strikes one random attacker for half the party's combined attack, never below 1 HP.
 * It then hands the rolled response damage to skirmishDanger. That method spreads the damage point
 * by point over the agent and living minions, defence first, and reports through msgString or a
 * unified message.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Assets.Code {
    public class Ch_SkirmishDefending : Challenge {

        /// <summary>
        /// The battle whose defender list decides eligibility and whose attacker list supplies the
        /// target; set only by the constructor.
        /// </summary>
        public BattleArmy battle;

        public Ch_SkirmishDefending(Location loc, BattleArmy battle) :  base(loc) {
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
            return "Skirmish in Battle (support defenders)";
        }





        public override string getDesc() {
            // The range shown comes from the same expression as the roll in complete, so both use
            // the truncated half of the parameter.
            return "Attack the attacking side in the battle by assaulting their flanks with your agent and minions. You will inflict damage equal to half their total attack, but cannot kill an army outright. You will take damage between "+((map.param.ch_smirkmishResponseDamage)/2)+" and "+map.param.ch_smirkmishResponseDamage+", randomly distributed between your agent and minions, blocked by defence if possible.";
        }

        public override string getRestriction()
        {
            return "Must be aligned with an army on the defending side";
        }

        public override string getCastFlavour() {
            return "Under the chaos of battle, a small force can easily raid the flanks, moving faster than an organised regiment can respond to, and attacking the exposed and weaker elements of the opposing military. They must strike fast, and retreat swiftly, before the numerical superiority of their foes can be brought to bare and overwhelm them.";
        }

        public override double getProfile() {
            return 50;
        }

        public override double getUtility(UA ua, List<ReasonMsg> reasons) {
            // Combines the base score with a flat 75, a wound penalty, a survivability term and a
            // might bonus, logging each when reasons is non-null.
            double util = base.getUtility(ua, reasons);

            double val = 75;
            util += val; if (reasons != null) reasons.Add(new ReasonMsg("My nation needs me", val));
            // Fifteen points per missing hit point; a 3 HP wound costs 45.
            val = (ua.maxHp - ua.hp) * -15;
            util += val; if (reasons != null) reasons.Add(new ReasonMsg("I am wounded", val));

            // Three quarters of the top response damage, truncated to int; a parameter of 12 gives
            // 9.
            int expectedDamage = (int)(map.param.ch_smirkmishResponseDamage * 0.75);
            // Counts maximum defence because skirmishDanger refills defence before any damage
            // lands; empty minion slots are ignored.
            int expectedHitPoints = ua.hp + ua.getMaxDefence();

            foreach (Minion m in ua.minions) if(m != null) expectedHitPoints += m.hp + m.getMaxDefence();

            // Each point of surplus pool over the estimated damage raises utility by 5. A deficit
            // lowers it instead.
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

            // True if any defending army shares the agent's society. Commandable agents also
            // qualify through any defending army of the dark society or of an orc society. An
            // empty defender list returns false.
            foreach (UM um in battle.defenders) {
                if (um.society == ua.society) return true;
                if (um.society == ua.map.soc_dark && ua.isCommandable()) return true;
                if (um.society is SG_Orc && ua.isCommandable()) return true;
            }

            return false;
        }

        public override void complete(UA u) {

            // Sums the agent's attack and every present minion's attack, then halves it with
            // integer division: a total of 9 deals 4.
            int attack = 0;


            attack += u.getStatAttack();
            foreach(Minion m in u.minions) if(m != null) attack += m.getAttack();

            attack /= 2;

            // Reset before the target check, so with no attackers the report stays empty and no
            // response damage is taken.
            msgString = "";
            if (battle.attackers.Count > 0) {
                // A single attacking army is chosen uniformly at random.
                int i = Eleven.random.Next(battle.attackers.Count);
                battle.attackers[i].hp -= attack;
                msgString = u.getName() + " enters the battle from the flanks, and assaults the attacking " + battle.attackers[i].getName() + ", dealing " + (attack) + " damage (half the combined attack of them and their minions).";

                // The army is held at 1 HP so a skirmish alone cannot remove it, although the full
                // damage figure is still reported.
                if (battle.attackers[i].hp <= 0) {
                    msgString += " This is reduced as they cannot by themselves destroy a military regiment, so "+battle.attackers[i]+" is left at 1 HP";
                    battle.attackers[i].hp = 1;
                }


                battle.messages.Add("<color=#aaaa00ff>" + getName() + " skirmishes " + battle.attackers[i].getName() + ": " + (attack) + " dmg</color>");
                // Rolls half the parameter plus 0 to half inclusive; a parameter of 8 yields 4 to
                // 8.
                skirmishDanger(u, (map.param.ch_smirkmishResponseDamage/2) + Eleven.random.Next((map.param.ch_smirkmishResponseDamage/2)+1));

            }
        }


        /// <summary>
        /// Restores every defence to maximum, then applies dmgToDeal one point at a time, each
        /// point going to the agent or a random living minion and draining defence before HP.
        /// </summary>
        public void skirmishDanger(UA ua, int dmgToDeal) {

            for (int i = 0; i < ua.minions.Length; i++) if (ua.minions[i] != null) ua.minions[i].defence = ua.minions[i].getMaxDefence();

            int minionHits = 0, agentHits = 0, minionsDied = 0;
            ua.defence = ua.getMaxDefence();

            // One point per pass, so the pass count equals the damage passed in from complete.
            for (int i = 0; i < dmgToDeal; i++) {

                int pickedMinion = 0;//0 - agent, or minionindex+1
                // Reservoir selection keeps the pick uniform: each new living minion takes over
                // with chance 1 in the running count, so the agent and each of three minions all
                // end at 1 in 4.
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
                            // Nulling the slot removes the dead minion from later picks and from
                            // the living count.
                            ua.minions[pickedMinion-1] = null;
                            minionsDied++;
                        }
                    }

                } else {
                    // At 1 HP the chosen one ignores the point altogether, and it is not added to
                    // agentHits.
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

                                // Returning here skips the summary report, so the death line is
                                // the agent's last message.
                                ua.die(map, "Killed by dangers during challenge: " + getName(), null);
                                return;
                            }
                        }
                    }
                }
            }

            // The hit totals include points that only drained defence, so they can exceed the HP
            // actually lost.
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
