/*
 * AI for a society's standing army, tied to a home location. Each turn, turnTickInner decays
 * equipment, rebuilds maxHp from the home settlement and, while the army is idle, harms
 * high-menace agents performing challenges at its location. turnTickAI then picks one task in a
 * fixed order: retreat below 30% HP, attack the nearest eligible hostile army, pursue the current
 * war's objective, and finally recruit at home or return there. The army disbands once its home is
 * lost or stops being a human settlement, and hostileTo repeats the patrol's menace and profile
 * rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code {
    public class UM_HumanArmy : UM {

        /// <summary>
        /// Reduced by 2% each turn in turnTickInner, so 100 becomes 98 and then 96.04.
        /// </summary>
        public double equipment;
        public double manpower;
        public UM_HumanArmy(Location loc,Society sg):base(loc,sg) {

        }
        /// <summary>
        /// Without a human settlement at home, maxHp is returned unchanged. Otherwise it is
        /// prosperity times population, boosted by society_allianceHPBoost scaled with difficulty
        /// for alliances, or else by society_OphanimHPBoost for Ophanim-controlled societies. It is
        /// then multiplied by 1 + charge/100 for each Pr_MilitaryFervor at home: prosperity 0.5 and
        /// population 40 give 20, and a fervor charge of 50 lifts that to 30.
        /// </summary>
        public int recomputeMaxHP() {
            SettlementHuman sh = map.locations[homeLocation].settlement as SettlementHuman;
            if (sh != null) {
                maxHp = (int)(sh.prosperity * sh.population);
                Society so = society as Society;
                if (so != null) {
                    if (so.isAlliance) {
                        maxHp = (int)(maxHp * (1 + map.param.society_allianceHPBoost * map.difficultyMult_growWithDifficulty));
                    } else if (so.isOphanimControlled) {
                        maxHp = (int)(maxHp * (1 + map.param.society_OphanimHPBoost));
                    }
                }
                foreach (Property p in map.locations[homeLocation].properties) {
                    if (p is Pr_MilitaryFervor) {
                        maxHp = (int)(maxHp * (1 + p.charge / 100.0));

                    }
                }
            }
            return maxHp;
        }

        public override void turnTickInner(Map map) {
            base.turnTickInner(map);
			equipment*=0.98;
            recomputeMaxHP();
            if (task == null) {
                Society s = society as Society;
                // The patrol runs only for an idle army of an ordinary society standing where
                // infiltration is below 1 (or there is no settlement), at a human settlement not
                // taken over by the Ophanim.
                if (s != null && !s.isOphanimControlled && !s.isDarkEmpire && (location.settlement==null || location.settlement.infiltration<1)) {
                    SettlementHuman h = location.settlement as SettlementHuman;
                    if (h != null && !h.ophanimTakeOver && !society.isDark()) {
                        List<UA> uas = new List<UA>();
                        foreach (Unit u in location.units) {
                            UA ua = u as UA;
                            if (ua != null) {
                                // This test depends only on the army's home, not on the agent:
                                // while home is still owned and below 0.5 shadow, every agent
                                // present is collected, otherwise none is. Gathering them into a
                                // separate list means the damage loop does not enumerate
                                // location.units itself.
                                if (society is Society && homeLocation!=-1 && map.locations[homeLocation].soc == society && this.map.locations[homeLocation].settlement!=null && this.map.locations[homeLocation].settlement.shadow < 0.5f) {
                                    uas.Add(ua);
                                }
                            }
                        }
                        foreach (UA u in uas) {
                            // Only agents at or above both the menace and profile thresholds that
                            // are performing a challenge lose 1 HP per turn; one that reaches 0 is
                            // killed.
                            if (u.menace >= map.param.ua_armyBlockMenace && u.profile >= map.param.ua_armyBlockProfile && u.task is Task_PerformChallenge) {
                                u.hp--;
                                if (u.hp <= 0) {
                                    this.map.addUnifiedMessage(this, u, "Army Kills Agent", getName() + " has inflicted 1 HP damage and thus killed " + u.getName() + ", as they were too high menace and high profile to avoid the patrolling guards as they attempt to perform this challenge.\n\nWhile an army is at rest, they patrol constantly, and if an agent's menace is at least "+ map.param.ua_armyBlockMenace.ToString()+" and their profile "+ map.param.ua_armyBlockProfile.ToString()+ " they will be recognised and attacked, unless the army's home city is >50% shadow. (You can see this on the map by the red spikes on the army icon when the agent is selected). Note: 100% infiltration will allow your agents to continue to operate normally", UnifiedMessage.messageType.ARMY_BLOCKS, false);
                                    u.die(map, "Killed by " + getName(), null);
                                } else {
                                    map.addUnifiedMessage(this, u, "Army Intercepts", getName() + " has blocked " + u.getName() + ", as they are too high menace and high profile to avoid the patrolling guards as they attempt to perform this challenge. They have taken 1HP while escaping, and will continue to do so until they leave the location.\n\nWhile an army is at rest, they patrol constantly, and if an agent's menace is at least "+ map.param.ua_armyBlockMenace.ToString() + " and their profile "+ map.param.ua_armyBlockProfile.ToString() + " they will be recognised and attacked, unless the army's home city is >50% shadow. (You can see this on the map by the red spikes on the army icon when the agent is selected) Note: 100% infiltration will allow your agents to continue to operate normally", UnifiedMessage.messageType.ARMY_BLOCKS, false);
                                }
                            }
                        }
                    }
                }
            }
        }


        public override void turnTickAI() {
            base.turnTickAI();
            // Below 30% HP the army drops everything to recruit at home or march back there.
            if (hp < maxHp * 0.3) {
                
                if (locIndex == homeLocation) {
                    task = new Task_Recruit();
                } else {
                    task = new Task_GoToLocation(map.locations[homeLocation]);
                }
                return;
            }



            //Otherwise, look for the nearest hostile army to attack
            UM otherUM = null;
            // minD and otherUM track the nearest candidate so far; -1 stands for no candidate yet.
            double minD = -1;

            foreach(Unit u in this.map.units) {
                // Refugee units are never targets.
                if (u is UM_Refugees)
                {
                    continue;
                }
            
                UM um = u as UM;
                if (um != null) {
                    Society s = society as Society;
                    if (s != null && (s.isDarkEmpire || s.isOphanimControlled) && um.society == map.soc_dark)
                    {
                        continue;
                    }

                    DipRel dr = society.getRel(u.society);
                    // Units standing in their own society's territory with under a third of their
                    // HP are left alone; integer division makes maxHp 10 give a cut-off of 3.
                    if (u.location.soc == u.society && u.hp < (u.maxHp / 3)) {
                        continue;
                    }
                    // Targets are war enemies anywhere, or hostile units inside this army's own
                    // territory.
                    if (dr.state == DipRel.dipState.war || (dr.state==DipRel.dipState.hostile && u.location.soc==society)) {
						// threateningness sums the HP of this society's human armies already
						// attacking or fighting the target within one step more than this army's
						// distance. Once it reaches twice the target's HP, the target counts as
						// handled: allies with 60 and 45 HP cover a 50 HP target.
						int threateningness = 0;
						int dist = this.map.getStepDist(location, u.location);
						foreach (Unit u2 in this.map.units) {
							bool allies = false;
							if (u2.society == society && u2 is UM_HumanArmy) {
								Task_AttackArmy taa = u2.task as Task_AttackArmy;
								if (taa != null && taa.other == u) {
									allies = true;
								} else {
									Task_InBattle tib = u2.task as Task_InBattle;
									if (tib != null && (tib.battle.attackers.Contains(u) || tib.battle.defenders.Contains(u))) {
										allies = true;
									}
								}
							}
							if (allies) {
								if (this.map.getStepDist(u2.location, u.location) <= dist + 1) {
									threateningness += u2.hp;
								}
							}
						}
						if (threateningness >= u.hp*2) {
							continue;
						}
						// The && binds before the ||s, so a strictly closer unit always wins, and
						// an equally close one replaces the pick on a coin flip.
						if (otherUM == null || (otherUM != null && minD > this.map.getStepDist(location,u.location)) || (minD== this.map.getStepDist(location, u.location)) && Eleven.random.Next(2)==0) {
							minD = this.map.getStepDist(location, u.location);
							otherUM = um;
						}

                    }
                }
            }
            if (otherUM != null) {
                task = new Task_AttackArmy(otherUM,this);
                return;
            }

            War listmaster = null;

			// When several war relations exist, the last one listed decides the objective.
			foreach (DipRel r in society.getAllRelations()) {
				if (r.state == DipRel.dipState.war) {
                    listmaster = r.war;
				}
			}
            //Otherwise, check for enemy settlements to attack

            if (listmaster != null && listmaster.attackerObjective == War.warType.INVASION) {
                
                // In enemy territory during an invasion, a non-human settlement that isn't ruins
                // is razed; any other spot, even one without a settlement, is captured.
                if (location.soc!=null && society.getRel(location.soc).state == DipRel.dipState.war) {
                    if (location.settlement != null && !location.settlement.isHuman && !(location.settlement is Set_CityRuins)) {
                        task = new Task_RazeLocation();
                        return;
                    }	else {
                        task = new Task_CaptureLocation();
                        return;
                    }
                    
                } else {
                    
                    //count manpower in area, don't move there if already mobile near target location
                    //find nearest enemy settlement
                    int manpowerInArea = 0;
                    foreach (Unit u in map.units) {

						if (u is UM_HumanArmy && u.society==society && 
							(u.task is Task_GoToLocation || u.task is Task_RaidLocation || u.task is Task_RazeLocation || u.task is Task_CaptureLocation)) {
							manpowerInArea += u.hp;
						}
                    }
                    minD = -1;
                    Location minDL = null;
					double limit = society.currentMilitary * 0.35;
					foreach (Location l in map.locations) {

                        if (l.soc != null && society.getRel(l.soc).state == DipRel.dipState.war) {

							// Once that total exceeds 35% of this society's military, enemy
							// locations whose owner has at most half of it are skipped as already
							// covered. With military 200 the limit is 70, so 90 mobile HP skips an
							// enemy with military 40.
							if ((manpowerInArea > limit) && manpowerInArea >= l.soc.currentMilitary * 2) {
								continue;
							}
							if ((minDL == null || map.getStepDist(l, location) < minD)) {
                                
                                minD = map.getStepDist(l, location);
                                minDL = l;
                            }
                        }
                    }
                    if (minDL != null) {
                        task = new Task_GoToLocation(minDL);
                        return;
                    }
                }

                

            } else if (listmaster != null && listmaster.attackerObjective == War.warType.RAID) {
                if (location.settlement!=null && !location.settlement.isHuman && !(location.settlement is Set_CityRuins)) {
                    task = new Task_RazeLocation();
                    return;
                }

                Society sg = society as Society;
                bool raidGoodTarget = sg != null && !sg.isDarkEmpire && !sg.isOphanimControlled;
                
                // Raids target subsettlements with menace only for an ordinary society, one that
                // is neither dark empire nor Ophanim-controlled.
                if (location.settlement!=null && raidGoodTarget) {
                    foreach (Subsettlement sub in location.settlement.subs) {
                        if (sub.menace > 0) {
                            task = new Task_RazeLocation();
                            return;
                        }
                    }
                }

                // The army raids enemy ground it stands on, unless that is a Society location
                // whose devastation has reached 100.
                if (location.soc!=null && society.getRel(location.soc).state == DipRel.dipState.war && !(location.soc is Society && location.getStandardPropertyLevel(Property.standardProperties.DEVASTATION) >= 100)) {
                    task = new Task_RaidLocation();
                    return;
                } else {
                    //Find a subsettlement with menace to seige
                    //Failing that, find a nearby settlement
                    minD = -1;
                    Location minDL = null;
                    foreach (Location l in map.locations) {
                        if (l.soc != null && society.getRel(l.soc).state == DipRel.dipState.war) {
                            if (raidGoodTarget) {
                                if (l.settlement != null) {
                                    foreach (Subsettlement sub in l.settlement.subs) {
                                        if (sub.menace > 0) {

                                            // Distances to locations with menace are scaled by
                                            // 0.01 so they beat almost any ordinary target: one 50
                                            // steps away scores 0.5, and only a distance of 0 can
                                            // beat it. The plain check that follows for the same
                                            // location then cannot replace it, since its full
                                            // distance is larger.
                                            if (minDL == null
                                                || map.getStepDist(l, location) * 0.01 < minD) {
                                                minD = map.getStepDist(l, location) * 0.01;
                                                minDL = l;
                                            }
                                        }
                                    }
                                }
                            }
                            if (!(l.soc is Society) || l.getStandardPropertyLevel(Property.standardProperties.DEVASTATION) < 100) {
                                if (minDL == null || map.getStepDist(l, location) < minD) {
                                    minD = map.getStepDist(l, location);
                                    minDL = l;
                                }
                            }
                        }
                    }
                    if (minDL != null) {
                        task = new Task_GoToLocation(minDL);
                        return;
                    }
                }

            }
            // With no war task, the army tops up at home while below 95% HP, or else heads home.
            if (locIndex == homeLocation) {
                if (hp < maxHp*0.95) {
                    task = new Task_Recruit();
                }
            } else {
                task = new Task_GoToLocation(map.locations[homeLocation]);
            }
        }


        public override bool checkForDisband(Map map) {
            // When home is lost or no longer holds a human settlement, the army removes itself
            // from its location and the map directly and is marked dead.
            if (map.locations[homeLocation].soc != society || !(map.locations[homeLocation].settlement is SettlementHuman)) {
                task = null;
                location.units.Remove(this);
                map.units.Remove(this);
                isDead = true;
                return true;
            }
            return false;
        }


		public override bool hostileTo(Unit other, bool allowRecursion=true) {
			// Mirrors the patrol rule: while home is still owned by the society and below 0.5
			// shadow, agents at or above both thresholds are hostile. Everything else is decided
			// by the base class.
			if (other is UA && society is Society && homeLocation != -1 && map.locations[homeLocation].soc==society && map.locations[homeLocation].settlement!=null && map.locations[homeLocation].settlement.shadow < 0.5f) {

				if (other.menace >= map.param.ua_armyBlockMenace && other.profile>= map.param.ua_armyBlockProfile) {
					return true;
				}
			}
			
			return base.hostileTo(other, allowRecursion);
		}


		public override string getName() {
            return "Army of " + map.locations[homeLocation].shortName;
        }

        public override Sprite getPortraitForeground() {
            SettlementHuman s = map.locations[homeLocation].settlement as SettlementHuman;
            // The Ophanim army sprite is used only when the home settlement is under Ophanim
            // takeover and the society counts as dark.
            if (s!=null && s.ophanimTakeOver && society.isDark()) {
                return location.map.world.textureStore.unit_humanArmy_ophanim;
            } else
                return location.map.world.textureStore.unit_humanArmy;
        }
    }
}
