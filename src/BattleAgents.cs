/*
 * Resolves a fight between two agents, each with a slot array of minions. The constructor clears
 * engagement links and challenge tasks, finds escorts, restores defence and totals starting HP.
 * step advances one phase per call: the attacker's leader strikes, then the defender's leader
 * strikes, then minion rows 0 to 2 trade blows, with empty rows skipped and the round counter
 * raised when the cycle wraps. Combat stops on a death, an AI retreat at the start of a round, or
 * round 2 of a skirmish. victory and retreatOrFlee then clear dead minions, run minion trait
 * hooks, raise events or messages and hand over loot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Assets.Code {

	public class BattleAgents {

		/// <summary>
		/// Result codes written into outcome by step and checkAIRetreat; outcome keeps its default
		/// 0 unless one of those sets it.
		/// </summary>
		public static int OUTCOME_UNRESOLVED = 0;
		public static int OUTCOME_RETREAT_ATT = 1;
		public static int OUTCOME_RETREAT_DEF = 2;
		public static int OUTCOME_DEATH_ATT = 3;
		public static int OUTCOME_DEATH_DEF = 4;

		public UA att;
		public UA def;
		/// <summary>
		/// Starts at 1 and rises by one each time state wraps from past 4 back to 0.
		/// </summary>
		public int round = 1;
		public int dmgAtt;
		public int dmgDef;
		public int startingSumHPAtt;
		public int startingSumHPDef;
		/// <summary>
		/// Phase within a round: 0 is the attacker's leader strike, 1 is the defender's leader
		/// strike, and 2 to 4 fight minion row state-2.
		/// </summary>
		public int state;
		/// <summary>
		/// When true, step reports the end once round reaches 2, and automatic then calls
		/// skirmishEnd if both agents live.
		/// </summary>
		public bool skirmish = false;

		public int outcome;
		/// <summary>
		/// Set by victory and retreatOrFlee.
		/// </summary>
		public UA victor;
		public UA defeat;

		/// <summary>
		/// Accumulated with += in setupBattle from hp plus freshly maxed defence of the agent and
		/// its non-null minions, so it holds the correct total only if setup runs once.
		/// </summary>
		public int attStartingHP;
		public int defStartingHP;

		public string attackReason="";

		/// <summary>
		/// Parallel to bufferedColours: entry i of each list forms one message kept while no popup
		/// is open.
		/// </summary>
		public List<string> bufferedMessages = new List<string> ();
		public List<float[]> bufferedColours = new List<float[]> ();

		/// <summary>
		/// Rejects an agent fighting itself before any state is touched, then prepares both sides.
		/// </summary>
		public BattleAgents (UA att, UA def){
			if (att == def) {
				throw new Exception ("UA attacking itself " + att.getName ());
			}
			this.att = att;
			this.def = def;
			setupBattle ();
		}

		/// <summary>
		/// A unit at the agent's location whose Task_EscortUA targets that agent; when several
		/// match, the last one in the unit list is kept. Either being set makes that side refill
		/// empty minion slots.
		/// </summary>
		public Unit escortL, escortR;


		public void setupBattle(){
			// Engagement links are two-sided (engaging on one agent, engagedBy on the other), so
			// each side's partner is cleared too, leaving no third party still paired with a
			// combatant.
			if (att.engaging != null) {
				att.engaging.engagedBy = null;
				att.engaging = null;
			}
			if (def.engaging != null) {
				def.engaging.engagedBy = null;
				def.engaging = null;
			}
			if (att.engagedBy != null) {
				att.engagedBy.engaging = null;
				att.engagedBy = null;
			}
			if (def.engagedBy != null) {
				def.engagedBy.engaging = null;
				def.engagedBy = null;
			}

			if (att.task is Task_PerformChallenge) {
				att.task = null;
			}
			if (def.task is Task_PerformChallenge) {
				def.task = null;
			}

			// In the editor only, a dead minion still sitting in a slot at combat start throws;
			// null slots are allowed.
			foreach(Minion m in att.minions){
				if (m == null) {
					continue;
				}
				if (m.isDead && Application.isEditor) {
					throw new Exception ("HERE");
				}
			}

			foreach(Minion m in def.minions){
				if (m == null) {
					continue;
				}
				if (m.isDead && Application.isEditor) {
					throw new Exception ("HERE");
				}
			}

			foreach(Unit u in att.location.units){
				World.log ("See unit " + u.getName () + " task "+(u.task==null ? "null" : u.task.getShort()));
				if (u.task is Task_EscortUA) {
					if (((Task_EscortUA) u.task).target == att) {
						escortL = u;
					}
				}
			}

			foreach(Unit u in def.location.units){
				World.log ("See unit " + u.getName () + " task "+(u.task==null ? "null" : u.task.getShort()));
				if (u.task is Task_EscortUA) {
					if (((Task_EscortUA) u.task).target == def) {
						escortR = u;
					}
				}
			}




			// Defence is reset to maximum before counting, so with hp 10 and max defence 4 the
			// agent adds 14 to its starting total.
			att.defence = att.getMaxDefence ();
			attStartingHP += att.hp;
			attStartingHP += att.defence;

			foreach (Minion minion in att.minions) {
				if (minion != null) {
					minion.defence = minion.getMaxDefence ();
					attStartingHP += minion.hp;
					attStartingHP += minion.defence;
				}
			}

			def.defence = def.getMaxDefence ();
			defStartingHP += def.hp;
			defStartingHP += def.defence;

			foreach (Minion minion in def.minions) {
				if (minion != null) {
					minion.defence = minion.getMaxDefence ();
					defStartingHP += minion.hp;
					defStartingHP += minion.defence;
				}
			}

			if (att.person != null) {
				foreach(Trait t in att.person.traits){
					t.combatStart (att, this);
				}
			}
			if (def.person != null) {
				foreach(Trait t in def.person.traits){
					t.combatStart (def, this);
				}
			}

			// Both persons gain 1 weighting; a commandable attacker adds 4 more to the defender (5
			// total), and a commandable defender adds 9 more to the attacker (10 total).
			att.person.narrative_combatWeighting++;
			def.person.narrative_combatWeighting++;


			if (att.isCommandable ()) {
				def.person.narrative_combatWeighting += 4;
			}
			if (def.isCommandable ()) {
				att.person.narrative_combatWeighting += 9;
			}

			//Escort provides reinforcements
			if (escortL != null) {
				// Each null or dead slot gets a new M_Knight, with one message per filled slot;
				// step repeats this before every leader strike, so losses are replaced again each
				// round.
				for (int i = 0; i < att.minions.Length; i++) {
					if (att.minions [i] == null || att.minions [i].isDead) {
						att.minions [i] = new M_Knight (att.map);
						if (getGraphical () != null) {
							getGraphical ().addMsg (att.getName () + " is reinforced!", Color.red);
						}

					}
				}
			}
			if (escortR != null) {
				for (int i = 0; i < def.minions.Length; i++) {
					if (def.minions [i] == null || def.minions [i].isDead) {
						def.minions [i] = new M_Knight (def.map);
						if (getGraphical () != null) {
							getGraphical ().addMsg (def.getName () + " is reinforced!", Color.red);
						}
					}
				}
			}



		}

		/// <summary>
		/// colour is read as red, green, blue at indices 0 to 2 and needs at least three entries;
		/// without a popup the message is stored for later instead of shown.
		/// </summary>
		public void addMessage (string msg, float[] colour){
			if (getGraphical () != null) {
				getGraphical ().addMsg (msg, new Color (colour [0], colour [1], colour [2]));
			} else {
				bufferedMessages.Add (msg);
				bufferedColours.Add (colour);
			}
		}


		/// <summary>
		/// Runs one phase and returns true when combat should stop; popup may be null for headless
		/// runs, and messages are then skipped.
		/// </summary>
		public bool step(PopupBattleAgent popup){
			if (att.isDead) {
				World.log ("Agent Combat " + att.getName () + " is dead. Combat ends");
				outcome = OUTCOME_DEATH_ATT;
				return true;
			}
			if (def.isDead) {
				World.log ("Agent Combat " + def.getName () + " is dead. Combat ends");
				outcome = OUTCOME_DEATH_DEF;
				return true;
			}
			if (state == 0) {
				//attacker front row
				foreach(Item i in att.person.items){
					if (i == null) {
						continue;
					}
					i.onCombatRound (this, att, def);
				}
				if (escortL != null) {
					for (int i = 0; i < att.minions.Length; i++) {
						if (att.minions [i] == null || att.minions [i].isDead) {
							att.minions [i] = new M_Knight (att.map);
							if (getGraphical () != null) {
								getGraphical ().addMsg (att.getName () + " is reinforced!", Color.red);
							}
						}
					}
				}
				// The leader strikes with its attack stat at the defender's row-0 minion if that
				// minion lives, otherwise at the defender itself.
				attackDownRow (0, att.getStatAttack(), att, att, def, popup);

			} else if (state == 1) {
				//victim front row
				foreach(Item i in def.person.items){
					if (i == null) {
						continue;
					}
					i.onCombatRound (this, def, att);
				}
				if (escortR != null) {
					for (int i = 0; i < def.minions.Length; i++) {
						if (def.minions [i] == null || def.minions [i].isDead) {
							def.minions [i] = new M_Knight (def.map);
							if (getGraphical () != null) {
								getGraphical ().addMsg (def.getName () + " is reinforced!", Color.red);
							}
						}
					}
				}
				attackDownRow (0, def.getStatAttack(), def, def, att, popup);

			} else if (state < 5) {
				// States 2, 3 and 4 map to minion rows 0, 1 and 2.
				int row = state - 2;
				attackDownRow (row, att, def, popup);
			}



			state++;
			if (state >= 5) {
				state = 0;
				round++;
				if (popup != null) {
					popup.addMsg ("Round " + round, new Color (0f, 0.7f, 1f));
				}
			} else {
				// Skips rows where neither side has a living minion. Example: state becomes 2, row
				// 0 is empty on both sides and row 1 has a minion, so state ends at 3. If rows 0
				// to 2 are all empty, state reaches 5, wraps to 0 and round rises. The state<5
				// test comes first so the minion arrays are not indexed at 5.
				if (state > 1) {
					while (true) {
						if (state < 5 && ((att.minions [state - 2] != null && !att.minions [state - 2].isDead) || (def.minions [state - 2] != null && !def.minions [state - 2].isDead))) {
							break;
						}

						if (state >= 5) {
							state = 0;
							round++;
							if (popup != null) {
								popup.addMsg ("Round " + round, new Color (0f, 0.7f, 1f));
							}
							break;
						}
						state++;
					}
				}

			}

			// Rechecked after the phase because the strike just made may have killed an agent.
			if (att.isDead) {
				World.log ("Agent Combat " + att.getName () + " is dead. Combat ends");
				outcome = OUTCOME_DEATH_ATT;
				return true;
			}
			if (def.isDead) {
				World.log ("Agent Combat " + def.getName () + " is dead. Combat ends");
				outcome = OUTCOME_DEATH_DEF;
				return true;
			}

			// Retreat is considered only at the start of a round, after the wrap to state 0.
			if (state == 0 && round > 0) {
				if (checkAIRetreat (popup)) {
					return true;
				}
			}


			if (skirmish) {
				if (round == 2) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Only AI agents that are still alive are tested, the attacker first, so if both would
		/// flee, the attacker is recorded as retreating.
		/// </summary>
		public bool checkAIRetreat(PopupBattleAgent graphical){
			if (!att.isCommandable () && !att.isDead && att.hp > 0) {
				if (AIretreat (att, def, true)) {
					if (graphical != null) {
						graphical.addMsg (att.getName () + " RETREATS", Color.red);
					}
					outcome = OUTCOME_RETREAT_ATT;
					return true;
				}
			}
			if (!def.isCommandable () && !def.isDead && def.hp > 0) {
				if (AIretreat (def, att, true)) {
					if (graphical != null) {
						graphical.addMsg (def.getName () + " RETREATS", Color.red);
					}
					outcome = OUTCOME_RETREAT_DEF;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Retreats when danger falls to 0 or below. Example: own estimate 20 times 1.5 gives 30,
		/// minus an enemy estimate of 40 gives -10, plus 5 for a DANGER rank of 1 and 0 for COMBAT
		/// gives -5, so the agent retreats.
		/// </summary>
		public bool AIretreat(UA us, UA them, bool amFirst){
			if (us.isDead || us.hp<=0) {
				return false;
			}
			double danger = getDangerEstimate (us);

			//try to avoid being first to flee
			if (amFirst) {
				danger *= 1.5;
			}

			danger -= getDangerEstimate (them);

			danger += 5*us.person.getTagRanking (Tags.DANGER);

			danger += 5*us.person.getTagRanking (Tags.COMBAT);
			return danger <= 0;
		}

		/// <summary>
		/// Sums hp, defence and attack of the agent and every non-null minion; dead minions still
		/// in slots are counted.
		/// </summary>
		public int getDangerEstimate(UA ua){
			int I = 0;
			I += ua.hp;
			I += ua.defence;
			I += ua.getStatAttack ();
			foreach (Minion m in ua.minions) {
				if (m == null) {
					continue;
				}
				I += m.hp;
				I += m.defence;
				I += m.getAttack ();
			}
			return I;
		}

		/// <summary>
		/// Finds the battle popup as a component on the UI blocker; returns null when there is no
		/// blocker or Unity finds no such component.
		/// </summary>
		public PopupBattleAgent getGraphical(){
			if (att.map.world.ui.blocker != null) {
				return att.map.world.ui.blocker.gameObject.GetComponent<PopupBattleAgent> ();
			}
			return null;
		}

		/**
		 * Only the target survives to counter attack, if they survive
		 */
		public void attackDownRow(int row, UA a, UA b, PopupBattleAgent popup){
			// Row minion of a strikes b's same-row minion if it lives, else b itself. Defence
			// falls by the full attack and can go negative, while hp falls only by the excess:
			// attack 5 against defence 3 leaves defence -2 and costs 2 hp. b's row minion then
			// strikes back, and deaths are settled last.
			if (a == b) {
				throw new Exception ("In combat with self");
			}

			if (a.minions [row] != null && (!a.minions [row].isDead)) {
				UA ax = a;
				UA bx = b;
				int A = ax.minions [row].getAttack ();
				AgentCombatInterface attacker = ax.minions [row];

				if ((bx.minions [row] != null && !bx.minions[row].isDead)) {
					int dmgHP = Math.Max (0, A - bx.minions[row].defence);
					bx.minions [row].defence -= A;
					bx.minions [row].hp -= (dmgHP);
					if (popup != null) {
						popup.addMsg (attacker.getName () + " deals " + A + " (" + (dmgHP) + ") to " + bx.minions [row].getName (), Color.white);
					}
					World.log ("AgentCombat: " + attacker.getName () + " deals " + A + " (" + (dmgHP) + ") to " + bx.minions [row].getName ());
				} else {
					int dmgHP = Math.Max (0, A - bx.defence);
					int delta = bx.defence;
					bx.defence -= A;
					bx.hp -= (dmgHP);
					// launchAttack receives the hp damage and the target's defence as it was
					// before the hit.
					attacker.launchAttack (this, ax, bx, dmgHP, delta);
					if (popup != null) {
						popup.addMsg (attacker.getName () + " deals " + A + " (" + (dmgHP) + ") to " + bx.getName (), Color.white);
					}
					World.log ("AgentCombat: " + attacker.getName () + " deals " + A + " (" + (dmgHP) + ") to " + bx.getName ());
					if (bx.hp <= 0) {
						bx.isDead = true;

						if (popup != null) {
							popup.addMsg (bx.getName () + " is killed by " + ax.minions [row].getName (), Color.red);
						}

						// If the agent dies here, the counterattack and kill checks are skipped.
						return;
					}
				}
			}

			// The hp>0 test matters because a minion cut to 0 hp above is not marked dead until
			// the kill checks, so it must not strike back.
			if (b.minions [row] != null && (!b.minions [row].isDead) && b.minions [row].hp > 0) {
				UA bx = b;
				UA ax = a;
				int B = bx.minions [row].getAttack ();
				AgentCombatInterface attacker = bx.minions [row];

				if ((ax.minions [row] != null && !ax.minions[row].isDead)) {
					int dmgHP = Math.Max (0, B - ax.minions[row].defence);
					ax.minions [row].defence -= B;
					ax.minions [row].hp -= (dmgHP);
					if (popup != null) {
						popup.addMsg (attacker.getName () + " deals " + B + " (" + (dmgHP) + ") to " + ax.minions [row].getName (), Color.white);
					}
					World.log ("AgentCombat: " + attacker.getName () + " deals " + B + " (" + (dmgHP) + ") to " + ax.minions [row].getName ());
				} else {
					int dmgHP = Math.Max (0, B - ax.defence);
					int delta = ax.defence;
					ax.defence -= B;
					ax.hp -= (dmgHP);
					attacker.launchAttack (this, bx, ax, dmgHP, delta);
					if (popup != null) {
						popup.addMsg (attacker.getName () + " deals " + B + " (" + (dmgHP) + ") to " + ax.getName (), Color.white);
					}
					World.log ("AgentCombat: " + attacker.getName () + " deals " + B + " (" + (dmgHP) + ") to " + ax.getName ());
					if (ax.hp <= 0) {
						ax.isDead = true;

						if (popup != null) {
							popup.addMsg (ax.getName () + " is killed by " + bx.minions [row].getName (), Color.red);
						}
					}
				}
			}





			//Kill checks
			if (a.minions [row] != null) {
				// Minions at 0 hp or below now die through die(). An agent is checked only when
				// its row slot is null; it is marked dead and the striking side's person gains a
				// kill.
				UA ax = a;
				UA bx = b;
				AgentCombatInterface attacker = ax.minions [row];

				if ((bx.minions [row] != null)) {
					if (!bx.minions [row].isDead) {
						if (bx.minions [row].hp <= 0) {
							if (popup != null) {
								popup.addMsg (bx.minions [row].getName () + " is killed by " + attacker.getName (), Color.red);
							}
							bx.minions [row].die ("Killed in battle by " + ax.getName ());
						}
					}
				} else {

					if (bx.hp <= 0) {

						if (popup != null) {
							popup.addMsg (bx.getName () + " is killed by " + attacker.getName (), Color.red);
						}
						bx.isDead = true;
						ax.person.statistic_kills++;
					}
				}
			}
		
			if (b.minions [row] != null) {
				UA bx = b;
				UA ax = a;
				AgentCombatInterface attacker = bx.minions [row];

				if ((ax.minions [row] != null)) {
					if (!ax.minions [row].isDead) {
						if (ax.minions [row].hp <= 0) {
							if (popup != null) {
								popup.addMsg (ax.minions [row].getName () + " is killed by " + attacker.getName (), Color.red);
							}
							ax.minions [row].die ("Killed in battle by " + bx.getName ());
						}
					}
				} else {
				
					if (ax.hp <= 0) {
						if (popup != null) {
							popup.addMsg (ax.getName () + " is killed by " + attacker.getName (), Color.red);
						}
						ax.isDead = true;
						bx.person.statistic_kills++;
					}
				}
			}
		
		}

		/// <summary>
		/// A single strike by the given attacker with fixed damage and no counterattack, used for
		/// leader strikes. Deaths are settled at once, and a killed agent credits me with the kill.
		/// </summary>
		public void attackDownRow(int row, int dmg, AgentCombatInterface attacker, UA me, UA them, PopupBattleAgent popup){

			if ((them.minions [row] != null)&&!them.minions[row].isDead) {
				int dmgHP = Math.Max (0, dmg - them.minions [row].defence);
				them.minions [row].defence -= dmg;
				them.minions [row].hp -= (dmgHP);
				if (popup != null) {
					popup.addMsg (attacker.getName () + " deals " + dmg + " (" + (dmgHP) + ") to " + them.minions [row].getName (), Color.white);
				}
				World.log ("AgentCombat: " + attacker.getName () + " deals " + dmg + " (" + (dmgHP) + ") to " + them.getName ());

				if (them.minions [row].hp <= 0) {
					if (popup != null) {
						popup.addMsg (them.minions [row].getName () + " is killed by " + attacker.getName (), Color.red);
					}
					them.minions [row].die ("Killed in battle by " + me.getName ());
				}
			} else {
				int dmgHP = Math.Max (0, dmg - them.defence);
				int delta = them.defence;
				them.defence -= dmg;
				them.hp -= (dmgHP);
				// As in the other overload, launchAttack gets the hp damage and the pre-hit
				// defence.
				attacker.launchAttack (this, me, them, dmgHP, delta);
				if (popup != null) {
					popup.addMsg (attacker.getName () + " deals " + dmg + " (" + (dmgHP) + ") to " + them.getName (), Color.white);
				}
				World.log ("AgentCombat: " + attacker.getName () + " deals " + dmg + " (" + (dmgHP) + ") to " + them.getName ());
				if (them.hp <= 0) {

					if (popup != null) {
						popup.addMsg (them.getName () + " is killed by " + attacker.getName (), Color.red);
					}

					them.isDead = true;
					me.person.statistic_kills++;
				}
			}



		}

		/// <summary>
		/// Runs the battle without a popup, capped at 128 steps. If neither agent is dead
		/// afterwards, whether through retreat or the cap, only terminate runs and no victory or
		/// retreat handling follows.
		/// </summary>
		public void automatic(){
			for (int i = 0; i < 128; i++) {
				if (step (null)) {
					break;
				}
			}
			if (skirmish && round == 2 && !att.isDead && !def.isDead){
				skirmishEnd ();
			}
			else if (att.isDead) {
				victory (def, att);
			} else if (def.isDead) {
				victory (att, def);
			} else {
				terminate ();
			}
		}

		/// <summary>
		/// Empties every minion slot whose minion has hp at or below 0 or is dead, calling die
		/// first on those not yet flagged dead.
		/// </summary>
		public void terminate(){
			World.log ("Terminate agent battle");
			for (int i = 0; i < att.minions.Length; i++) {
				if (att.minions [i] == null) {
					continue;
				}
				if (att.minions [i].hp <= 0) {
					if (!att.minions [i].isDead) {
						att.minions [i].die ("Killed by " + def.getName ());
					}
					att.minions [i] = null;
					continue;
				}
				if (att.minions [i].isDead) {
					if (!att.minions [i].isDead) {
						att.minions [i].die ("Killed by " + def.getName ());
					}
					att.minions [i] = null;
					continue;
				}
			}
			for (int i = 0; i < def.minions.Length; i++) {
				if (def.minions [i] == null) {
					continue;
				}
				if (def.minions [i].hp <= 0) {
					if (!def.minions [i].isDead) {
						def.minions [i].die ("Killed by " + att.getName ());
					}
					def.minions [i] = null;
					continue;
				}
				if (def.minions [i].isDead) {
					if (!def.minions [i].isDead) {
						def.minions [i].die ("Killed by " + att.getName ());
					}
					def.minions [i] = null;
					continue;
				}
			}
		}

		/// <summary>
		/// Only shows a notice.
		/// </summary>
		public void skirmishEnd(){
			att.map.world.prefabStore.popMsg("Skirmish ending detected", false, false);
		}

		/*
		 * A retreated from B
		 */
		internal void retreatOrFlee(UA defeated, UA victor){
			// Slots are tidied first; if either side is in fact dead, the fight resolves as a
			// victory instead of a retreat.
			terminate ();
			if (defeated.isDead || defeated.hp <= 0) {
				victory (victor, defeated);
				return;
			}
			if (victor.isDead || victor.hp <= 0) {
				victory (defeated, victor);
				return;
			}
			this.victor = victor;
			this.defeat = defeated;




			// Fleeing before round 3 kills each living minion of the defeated side unless at least
			// one of its traits' survivesRetreat returns true. Only slots 0 to 2 are examined.
			if (round < 3) {
				for (int i = 0; i < 3; i++) {
					if (defeated.minions [i] != null && !defeated.minions [i].isDead) {
						//Roll each for survivability
						bool survive = false;
						foreach (MinionTrait t in defeated.minions[i].traits) {
							if (t.survivesRetreat (this, defeated, victor)) {
								survive = true;
							}
						}
						if (!survive) {
							defeated.minions [i].die ("Killed while fleeing from "+victor.getName());
							defeated.minions [i] = null;
						}
					}
				}
			}



			// Trait hooks receive 1 or -1 for a retreat, against 2 or -2 in victory.
			for (int i = 0; i < 3; i++) {
				if (defeated.minions [i] != null && defeated.minions [i].isDead) {
					defeated.minions [i] = null;
				}
				if (victor.minions [i] != null && victor.minions [i].isDead) {
					victor.minions [i] = null;
				}
				//combat ended trait consequences
				if (victor.minions[i]!=null){
					foreach(MinionTrait t in victor.minions[i].traits){
						t.combatEnded (this, victor, defeated, 1);
					}
				}
				if (defeated.minions[i]!=null){
					foreach(MinionTrait t in defeated.minions[i].traits){
						t.combatEnded (this, victor, defeated, -1);
					}
				}
			}



			//retreat to random location
			int NN = 0;
			// Reservoir choice: the k-th neighbour replaces L when Next(k) returns 0. If Next is
			// uniform, each of three neighbours ends up chosen with chance 1/3. A location with no
			// neighbours leaves L null and the agent stays put.
			Location L = null;
			foreach (Location l in defeated.location.getNeighbours()) {
				NN++;
				if(Eleven.random.Next(NN)==0){
					L = l;
				}
			}
			if (L != null) {
				defeated.map.adjacentMoveTo (defeated, L);
				World.log (defeated.getName () + " retreating to " + L.getName (true));
			} else {
				World.log ("Unable to find destination for " + defeated.getName () + " to retreat to");
			}

			// The event id depends on which side is commandable and whether the winner was the
			// attacker; when neither is commandable, a unified message is posted instead. happened
			// is never set here.
			string attackEvent = null;
			bool happened = false;
			if (victor.isCommandable ()) {
				if (victor == att) {
					attackEvent = defeat.getEventID_combatVAR ();
				} else {
					attackEvent = defeat.getEventID_combatVDR ();
				}
			} else if (defeat.isCommandable ()) {
				if (defeat == att) {
					attackEvent = victor.getEventID_combatDAR ();
				} else {
					attackEvent = victor.getEventID_combatDDR ();
				}
			} else {
				//UAvUA
				victor.map.addUnifiedMessage (att, def,
					"Human vs Human",
					att.getName () + " attacked " + att.person.getRelationClause (def.person) + " viciously, as humanity turns on itself, and hero battles hero. " + defeat.getName () + " fled from the battle with their life\n\n"+attackReason,
					UnifiedMessage.messageType.HUMAN_VS_HUMAN, true);
			}
		
			if (!happened && attackEvent != null) {
				{
					if (EventManager.events.ContainsKey (attackEvent)) {
						EventContext context = EventContext.withCombat (victor.map, this);
						context.map.world.prefabStore.popEvent (EventManager.events [attackEvent].data, context);
					}
				}
			}
		}

		/*
		 * A wins over B, only B is killed
		 */
		public void victory(UA victor, UA defeated){
			// Runs terminate, records the result, clears dead minions and runs trait hooks. It
			// then chooses an event or message, kills the defeated agent and transfers its loot.
			terminate ();


			this.victor = victor;
			this.defeat = defeated;

			for (int i = 0; i < 3; i++) {
				if (defeated.minions [i] != null && defeated.minions [i].isDead) {
					defeated.minions [i] = null;
				}
				if (victor.minions [i] != null && victor.minions [i].isDead) {
					victor.minions [i] = null;
				}
				//combat ended trait consequences
				if (victor.minions[i]!=null){
					foreach(MinionTrait t in victor.minions[i].traits){
						t.combatEnded (this, victor, defeated, 2);
					}
				}
				if (defeated.minions[i]!=null){
					foreach(MinionTrait t in defeated.minions[i].traits){
						t.combatEnded (this, victor, defeated, -2);
					}
				}
			}


			string attackEvent = null;
			bool happened = false;
			if (victor.isCommandable ()) {
				if (victor == att) {
					attackEvent = defeat.getEventID_combatVAL ();
				} else {
					attackEvent = defeat.getEventID_combatVDL ();
				}
			} else if (defeat.isCommandable ()) {
				if (defeat == att) {
					attackEvent = victor.getEventID_combatDAL ();
				} else {
					attackEvent = victor.getEventID_combatDDL ();
				}

				// A trait of the defeated person can replace the event and show it at once.
				// happened then stops a second popup, and when several traits match, the last id
				// is kept.
				foreach (Trait t in defeat.person.traits) {
					if (t.definesCombatDeathEvent (defeat == att)) {
						attackEvent = t.combatDeathEvent (defeat == att);
						if (EventManager.events.ContainsKey (attackEvent)) {
							EventContext context = EventContext.withCombat (victor.map, this);
							context.map.world.prefabStore.popEvent (EventManager.events [attackEvent].data, context);
							happened = true;
						}
					}
				}
			}else{
				//UAvUA
				if (att is UAG && def is UAG) {
					victor.map.addUnifiedMessage (att, def,
						"Human vs Human",
						att.getName () + " viciously attacked " + att.person.getRelationClause (def.person) + ", as humanity turns on itself, and hero battles hero. " + defeat.getName () + " was killed in the conflict\n\n"+attackReason,
						UnifiedMessage.messageType.HUMAN_VS_HUMAN, true);
				}

			}


			// The defeated agent dies after the event id is chosen but before the event pops.
			defeat.die (victor.map, "Killed in battle with " + victor.getName (), victor.person);

			World.log ("Attempting to find combat resolution " + attackEvent);
			if (!happened && attackEvent != null) {
				{
					if (EventManager.events.ContainsKey (attackEvent)) {
						EventContext context = EventContext.withCombat (victor.map, this);
						context.map.world.prefabStore.popEvent (EventManager.events [attackEvent].data, context);
					}
				}
			}


			// A commandable winner on a non-automatic map gets a trade dialog. Otherwise all gold
			// and every non-null item pass straight to the winner.
			if (victor.isCommandable ()) {
				if (!victor.map.automatic) {
					victor.map.world.prefabStore.popItemTrade (victor.person, defeat.person, "Loot the Fallen Foe");
				} else {
					victor.person.gold += defeat.person.gold;
					defeat.person.gold = 0;
					foreach (Item i in defeat.person.items) {
						if (i == null) {
							continue;
						}
						victor.person.gainItem (i);
					}
				}
			} else {
				victor.person.gold += defeat.person.gold;
				defeat.person.gold = 0;
				foreach (Item i in defeat.person.items) {
					if (i == null) {
						continue;
					}
					victor.person.gainItem (i);
				}
			}
		}

	}

}
