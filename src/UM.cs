/*
 * Base class for army-type units. It trims HP above the maximum each turn, adds a battle's shared
 * challenges to a location's list, and carries out the player's orders to such a unit: starting a
 * challenge, attacking another army, razing, or driving an agent back. Each order ends by calling
 * checkData on the world UI so the panel shows the new task. Subclasses override the virtual
 * hooks, which here default to not wandering, not disbanding, a damage multiplier of 1 and no
 * enthrallment cost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code {
    public abstract class UM : Unit {
		public int randID;
        public UM(Location loc,SocialGroup sg):base(loc, sg) {
			
			// randID is drawn once, at construction, from the shared Eleven.random generator.
			this.randID = Eleven.random.Next();
        }


        public override void turnTick(Map map) {
            base.turnTick(map);
            

            // HP above the maximum decays by 3% a turn, truncated, and snaps to maxHp once the
            // decay would land at or below maxHp - 1. With maxHp 100, hp 150 becomes 145, while hp
            // 102 (98.94 after decay) becomes 100.
            if (hp > maxHp) {
                if (hp * 0.97 > maxHp - 1) {
                    hp = (int)(hp * 0.97);
                } else {
                    hp = maxHp;
                }
            }
        }


        public override void addChallenges(Location location,List<Challenge> standardChallenges) {
            
            base.addChallenges(location,standardChallenges);
            if (task is Task_InBattle) {
                Task_InBattle ib = (Task_InBattle)task;
                // Every unit in the same battle shares turnLastChallenged. The command, defence
                // and skirmish challenges are therefore added by the first participant asked in a
                // turn and skipped for the rest.
                if (ib.battle.turnLastChallenged != map.turn) {
                    ib.battle.turnLastChallenged = map.turn;
                    standardChallenges.Add(ib.battle.command);
                    standardChallenges.Add(ib.battle.commandDef);
                    standardChallenges.Add(ib.battle.skirmishA);
                }
            }
        }



        public override Sprite getPortraitBackground() {
            return map.world.iconStore.standardBack;
            
        }

        public override Sprite getPortraitForeground() {
            
            return location.map.world.textureStore.unit_humanArmy;
        }

        public override bool checkForDisband(Map map) {
            return false;
        }

        public virtual bool isWanderingArmy() {
            return false;
        }

        /// <summary>
        /// Checks run in order: commandable, challenge globally valid, valid for this unit, and not
        /// already being performed by its claimant at that location. Any failure shows a popup and
        /// leaves the task unchanged.
        /// </summary>
        public void playerTriesToStartChallenge(Challenge c) {
            if (!isCommandable()) return;
            if (!c.valid()) {
                map.world.prefabStore.popMsg("The requirements to enable this challenge have not yet been met", false, false);
                return;
            }
            if (!c.validFor(this)) {
                map.world.prefabStore.popMsg(getName() + " does not meet the requirements to start challenge " + c.getName(), false, false);
                return;
            }
            if (!c.allowMultipleUsers()) { //if only allows one user, check if someone else is already doing it
                if (c.claimedBy != null) {
                    if (c.claimedBy.location == c.location) {
                        if (c.claimedBy.task is Task_PerformChallenge) {
                            map.world.prefabStore.popMsg(getName() + " cannot start challenge `" + c.getName() + "' because it is already being performed by " + c.claimedBy.getName(), false, false);
                            return;
                        }
                    }
                }
            }
            //abandon any other challenge
            foreach (Challenge r in location.GetChallenges()) {
                // A unit holds at most one claim at its location, so its claims on other
                // challenges there are dropped before the new one is taken.
                if (r.claimedBy == this) {
                    r.claimedBy = null;
                }

            }
            task = new Task_PerformChallenge(c);
            c.claimedBy = this;
            
            map.world.ui.checkData();


        }

        /// <summary>
        /// If the target is already fighting, this unit joins that battle on the side opposite the
        /// target (defenders when the target is an attacker). Otherwise a new BattleArmy is created
        /// and both units get a Task_InBattle for it.
        /// </summary>
        public virtual void playerOrdersAttack(UM other) {
            
            Task_InBattle itif = task as Task_InBattle;
            if (itif != null) {
                map.world.prefabStore.popMsg("Already in battle", false, false);
                return;
            }

            Task_InBattle itif2 = other.task as Task_InBattle;
            if (itif2 != null) {
                Task_InBattle itif3 = new Task_InBattle(itif2.battle);
                // Keeps this unit from being added a second time to a battle it already belongs
                // to.
                if (itif2.battle.attackers.Contains(this) || itif2.battle.defenders.Contains(this)) {
                    map.world.prefabStore.popMsg("Already in battle", false, false);
                    return;
                }
                this.task = itif3;

                if (itif2.battle.attackers.Contains(other)) {
                    itif2.battle.defenders.Add(this);
                } else {
                    itif2.battle.attackers.Add(this);
                }
            } else {
                BattleArmy bA = new BattleArmy(this, other);
                other.task = new Task_InBattle(bA);
                this.task = new Task_InBattle(bA);
            }

            
            map.world.ui.checkData();
        }

        public virtual void inBattle(BattleArmy battleArmy) {


        }

        public virtual double getDamageMultiplier(UM enemy,BattleArmy battle) {
            
            return 1;
        }

        public virtual bool costsEnthrallmentPoint() {
            
            return false;
        }

        public void playerCommandsRazeSettlement() {
            Task_RazeLocation rlTask = new Task_RazeLocation();
            rlTask.ignorePeace = true;
            task = rlTask;
            map.world.ui.checkData();
        }

        /// <summary>
        /// Cancels the agent's task and moves it one step. A neighbour owned by the agent's own
        /// society is preferred and any neighbour is used otherwise, each picked uniformly by
        /// reservoir sampling.
        /// </summary>
        public void playerCommandsDriveBack(UA ua) {
            ua.task = null;
            int count = 0;
            int count2 = 0;
            Location loc = null;
            Location loc2 = null;
            foreach (Location l in ua.location.getNeighbours()) {
                if (l.soc == ua.society) {
                    count++;
                    // The nth candidate replaces the pick with chance 1/n, so with three friendly
                    // neighbours each ends up chosen with chance 1/3.
                    if (Eleven.random.Next(count)==0) {
                        loc = l;
                    }
                }
                count2++;
                if (Eleven.random.Next(count2)==0) {
                    loc2 = l;
                }
            }
            if (loc == null) {
                loc = loc2;
            }
            if (loc != null) {
	
				ua.task = null;
				
				ua.map.adjacentMoveTo(ua, loc);
                // Driving back a UAEN or a dark-society agent costs nothing; any other agent adds
                // um_menaceFromDriveBack menace to this army.
                if (ua is UAEN || ua.society == ua.map.soc_dark) {
                    ua.map.addUnifiedMessage(this, ua, "Army Drives Back Target", getName() + " has driven back " + ua.getName() + " forcing them to cancel any task they were involved in, and causing them to retreat to "+loc.getName(true), UnifiedMessage.messageType.ARMY_DRIVES_BACK, false);
                } else {
                    addMenace(map.param.um_menaceFromDriveBack);
                    ua.map.addUnifiedMessage(this, ua, "Army Drives Back Target", getName() + " has driven back " + ua.getName() + " forcing them to cancel any task they were involved in, and causing them to retreat to " + loc.getName(true)+". Human leaders will see this action as a danger to their heroes, and as a result this unit has gained menace", UnifiedMessage.messageType.ARMY_DRIVES_BACK, false);
                }
            } else {
                // With no neighbours at all, the agent stays put, though its task has already been
                // cleared.
                ua.map.world.prefabStore.popMsg(getName() + " cannot drive back " + ua.getName() + " as there are no connected locations", true, false);
            }
            map.world.ui.checkData();
			
			
        }



    }
}
