/*
 * Drives the scripted tutorial as a linear state machine held in map.tutorialState, using the
 * STATE_ constants below in numeric order. onMove handles the first step, reaching the tutorial
 * city. turnTick checks each later step's condition in turn, pops the next instruction message and
 * advances the state; in two steps it also spawns a hero or adds a unique agent.
 * allowShadowSpread, blockMovement and getObjective read the same state to gate play and show the
 * current goal. city, minorFarm, minorFort and firstAgent are read here as already assigned, while
 * demoHero and secondAgent are set by turnTick itself.
 */
using UnityEngine;
using Assets.Code;
using TMPro;

namespace Assets.Code
{
	public class ManagerTutorial
	{
		public ManagerTutorial(Map m)
		{
			this.map = m;
		}

		/// <summary>
		/// Steps are separate ifs checked in state order. When one step advances the state and the
		/// next step's condition already holds, both messages appear in the same tick. Map
		/// generation and the dark empire scenario skip the script entirely.
		/// </summary>
		public void turnTick()
		{
			if (this.map.overmind.god is God_MapGen)
			{
				return;
			}
			if (this.map.overmind.god is God_ScenarioDarkEmpire)
			{
				return;
			}
			// Requires both minor settlements to be fully infiltrated, exactly 1.0 each. The
			// script then moves from STATE_INFILTRATE_PERIPHERY (1) to STATE_RAID_PERIPHERY (2).
			if (this.map.tutorialState == ManagerTutorial.STATE_INFILTRATE_PERIPHERY && this.minorFarm.infiltration == 1.0 && this.minorFort.infiltration == 1.0)
			{
				this.map.world.prefabStore.popMsgTutorial("Infiltrating the surrounding settlements has reduced the security in the city somewhat (as well as reducing the security for the second infiltrated location). To further decrease security, and learn about interaction between settlements, go raid the farming village in the south. Once you do, you'll be able to see a <b>devastation</b> modifier (select the location and then the modifiers tab on the right-hand side). This reduces the <b>food</b> produced by the village. The city has a population higher than its food produced, so it must import from the village (click the city to view these numbers). If the village cannot feed the city, a <b>hunger</b> modifier will appear in the city (and the food statistic will go red). This <b>hunger</b> will then cause an <b>unrest</b> modifier in time, which will then start to decrease <b>security</b>", false, false);
				this.map.tutorialState = ManagerTutorial.STATE_RAID_PERIPHERY;
			}
			// Advances once the farm's devastation property level exceeds 100.
			if (this.map.tutorialState == ManagerTutorial.STATE_RAID_PERIPHERY && this.minorFarm.location.getStandardPropertyLevel(Property.standardProperties.DEVASTATION) > 100.0)
			{
				this.map.world.prefabStore.popMsgTutorial("Now that we are done setting up, we can move onto infiltrating the city itself. Each point of interest in the city must be infiltrated separately, and the city palace can only be infiltrated when all other points of interest are infiltrated. We can begin already, and take advantage of hunger when it builds up, without needing to wait.", false, false);
				this.map.tutorialState = ManagerTutorial.STATE_INFILTRATE_CITY;
			}
			// notedDrop makes this unrest notice fire only once. It does not change state, so
			// STATE_INFILTRATE_CITY continues until infiltration passes 0.9 below.
			if (this.map.tutorialState == ManagerTutorial.STATE_INFILTRATE_CITY && this.city.location.getStandardPropertyLevel(Property.standardProperties.UNREST) > 100.0 && !this.notedDrop)
			{
				this.map.world.prefabStore.popMsgTutorial("The <b>unrest</b> modifier in " + this.city.getName() + " has now increased to the point where it is affecting security. As the citizens riot over food shortages the guards are stretched thin trying to keep the peace, leaving you free to act.\n\nSee security by selecting the city, security value will be visible in the middle of the location screen, and the details for the causes of security increase/decrease can be viewed by hovering over this value", false, false);
				this.notedDrop = true;
			}
			// The threshold is strictly above 0.9, not full infiltration.
			if (this.map.tutorialState == ManagerTutorial.STATE_INFILTRATE_CITY && this.city.infiltration > 0.9)
			{
				this.map.world.prefabStore.popMsgTutorial("Our cultists are now present in every part of the city, and can begin the great work. To win the game, humanity must be brought to heel. One way of doing this is to spread sufficient <b>shadow</b> across the world that humanity's very essence is destroyed, and they slip into apathy and sin, their souls rotting from within.\n\nShadow spreads across the land slowly, starting at various focal points of dark energy. An infiltrated city can be made into such a focal point, by enshadowing it via a challenge. Perform this challenge with your agent.", false, false);
				this.map.tutorialState = ManagerTutorial.STATE_ENSHADOW_CITY;
			}
			// Any shadow at all in the city triggers the hero demonstration.
			if (this.map.tutorialState == ManagerTutorial.STATE_ENSHADOW_CITY && this.city.shadow > 0.0)
			{
				this.map.world.prefabStore.popMsgTutorial("As your agents perform challenges they will gain <b>menace</b> and <b>profile</b>, which will cause heroes to try to stop you, as they discover that your agents are in league with the dark powers. Each agent's menace and profile are separate values, so one agent may be suspicious while another may appear innocent to heroes.\n\nProfile represents from how far away a hero can detect your agent, while menace indicates how strongly they consider them a threat (although humans exposed to shadow will slowly become enshadowed themselves and become blind to the menace posed by agents, armies or dark nations).\n\nYou can see a hero's motivation and anticipated next moves by selecting them and hovering over the relevant tasks\n\nYour agent will die at this point, but the great design is larger than any one agent, and new agents will rise to take the place of their fallen comrade to continue your tasks", false, false);
				// The demo hero spawns at location 6, belongs to that location's society and has
				// its preferences cleared. It is added to both the location's unit list and the
				// map's.
				this.demoHero = new UAG_Warrior(this.map.locations[6], this.map.locations[6].soc as Society);
				this.demoHero.person.clearAllPreferences();
				this.map.locations[6].units.Add(this.demoHero);
				this.map.units.Add(this.demoHero);
				this.demoHero.minions[0] = new M_Sellsword(this.map);
				// The 100 profile added to the first agent goes with the message that the hero has
				// noticed it.
				this.firstAgent.addProfile(100.0);
				this.map.addUnifiedMessage(this.demoHero, this.firstAgent, "A Hero Arises", this.demoHero.getName() + " has taken note of " + this.firstAgent.getName() + ", and due to their high <b>menace</b> they will try to stop them, before they can doom the world", UnifiedMessage.messageType.TUTORIAL, false);
				this.map.tutorialState = ManagerTutorial.STATE_SEE_HERO;
			}
			// Progress now depends on firstAgent dying; nothing else advances this step.
			if (this.map.tutorialState == ManagerTutorial.STATE_SEE_HERO && this.firstAgent.isDead)
			{
				this.map.world.prefabStore.popMsgTutorial("With your agent dead, it is time to recruit another to take their place.\n\nDown the bottom left, the `Create Agent' button can be used to bring up a list of options. Three types of agent recruitment exist\n\nUnique Agents may only be summoned once, and once gone are lost forever (usually). Each of them has unique abilities and a different strategic role.\n\nGeneric Agents represent classes of agents, and many can exist at any one time, each being a different person in the same role, such as orc warlord.\n\nCorrupted Heroes are heroes who have reached 100% enshadowment and can be taken over. This is powerful as it denies your enemy access to this useful hero, but they start with high profile in most cases, as the hero is already well-known", false, false);
				this.map.tutorialState = ManagerTutorial.STATE_RECRUIT_NEW_HERO;
				// Makes the cursed abstraction available as a unique agent for the recruitment
				// step that follows.
				this.map.overmind.agentsUnique.Add(new UAE_Abstraction(this.map, UAE_Abstraction.CODE_CURSED));
			}
			// The first entry in overmind.agents becomes secondAgent. The as cast gives null if
			// that entry is not a UA.
			if (this.map.tutorialState == ManagerTutorial.STATE_RECRUIT_NEW_HERO && this.map.overmind.agents.Count > 0)
			{
				this.map.world.prefabStore.popMsgTutorial("Your new agent is The Cursed, a starting hero designed to harass enemy heroes. She has a unique trait, paralysing gaze, which reduces enemy attack and defence. This allows you to attack heroes to interrupt their activities while taking reduced damage, or to assassinate key enemy targets by degrading their combat performance.\n\nDespite her trait, she will benefit from support. Now that the city is infiltrated, we can loot the vault, taking gold from the ruler and giving it to our agent. Do this by moving the agent to the city, and performing the challenge `Rob Treasury'", false, false);
				this.secondAgent = (this.map.overmind.agents[0] as UA);
				this.map.tutorialState = ManagerTutorial.STATE_LOOT_VAULT;
			}
			// Any gold at all on the second agent counts as having looted the vault.
			if (this.map.tutorialState == ManagerTutorial.STATE_LOOT_VAULT && this.secondAgent.person.gold > 0)
			{
				this.map.world.prefabStore.popMsgTutorial("With this gold, your agent can now recruit a minion, to assist them in combat. In the same city, perform the `recruit sellsword' challenge at least once", false, false);
				this.map.tutorialState = ManagerTutorial.STATE_RECRUIT_MINIONS;
			}
			// Only the first minion slot is checked.
			if (this.map.tutorialState == ManagerTutorial.STATE_RECRUIT_MINIONS && this.secondAgent.minions[0] != null)
			{
				this.map.world.prefabStore.popMsgTutorial("Minions attack alongside their agent or hero leader (taking their turn after their leader and the opposing leader both have), and can block damage if they are opposing the damage source (that is to say if they are in the same row as the minion or leader who is attacking).\n\nEmpty rows are therefore best avoided, as minions in the opposing team's row could attack your agents without being blocked.\n\nAttack the enemy hero with your agent by moving to their location and pressing the attack button in the right-hand-side\n\nBe aware that direct combat with heroes is often unwise, and your agents may wish to rely on stealth and caution instead of direct combat. Many heroes will populate the world, and their deaths will not go un-noticed.", false, false);
				this.map.tutorialState = ManagerTutorial.STATE_ATTACK_HERO;
			}
			// Killing the demo hero spawned at STATE_ENSHADOW_CITY reaches the final state, which
			// also unlocks shadow spread through allowShadowSpread.
			if (this.map.tutorialState == ManagerTutorial.STATE_ATTACK_HERO && this.demoHero.isDead)
			{
				this.map.world.prefabStore.popMsgTutorial("While in the main game many heroes will oppose you, and new ones rise up to take their place, this tutorial world is now at your mercy. Shadow can be spread from high-shadow areas to low-shadow ones by using Wells of Shadow, which if cast on a high-shadow area will spread it to its adjacent neighbours. Perform this challenge, and spread shadow until you reach the victory condition.\n\nSpreading shadow is one way to win the game, although complete destruction of human settlements also contributes to your victory score, so assets such as orcs allow you to employ entirely different strategies if you so choose.", false, false);
				this.map.tutorialState = ManagerTutorial.STATE_VICTORY;
			}
			// Runs on every tick in every state: the city ruler's gold is reset to 200, so the
			// treasury is full again after any loot.
			if (this.city.ruler != null)
			{
				this.city.ruler.gold = 200;
			}
		}

		/// <summary>
		/// True only from STATE_VICTORY (10) onward.
		/// </summary>
		public bool allowShadowSpread()
		{
			return this.map.tutorialState >= ManagerTutorial.STATE_VICTORY;
		}

		/// <summary>
		/// Under God_SimpleKing, a hex holding a location with index 5 or higher is blocked until
		/// the script reaches STATE_SEE_HERO. For example, at state 3 a hex with locationIndex 6 is
		/// blocked, and at state 5 it is not. Hexes with no location are never blocked.
		/// </summary>
		public bool blockMovement(Hex h)
		{
			return this.map.overmind.god is God_SimpleKing && (h.location != null && (h.locationIndex >= 5 && this.map.tutorialState < ManagerTutorial.STATE_SEE_HERO));
		}

		/// <summary>
		/// The only transition out of STATE_GOTO_CITY. It fires when any moved unit stands on a
		/// Set_TutorialCity location, and shows the instructions plus a second message with a
		/// security hint.
		/// </summary>
		public void onMove(Unit u)
		{
			if (this.map.tutorialState == ManagerTutorial.STATE_GOTO_CITY && u.location.settlement is Set_TutorialCity)
			{
				this.map.tutorialState = ManagerTutorial.STATE_INFILTRATE_PERIPHERY;
				this.map.world.prefabStore.popMsgTutorial("Security too high\n\nA good medium-term objective for your agents is to infiltrate a city. If you have your agent selected while on a location you can view the challenges available on the right-hand-side of the screen. Note the presence of the infiltration tasks, one for each point of interest here.\n\nUnfortunately, the <b>security</b> modifier in " + this.city.getName() + " is too high to quickly infiltrate. Infiltration takes longer the higher the security is, and a city will have much higher security than a minor settlement. To bring it down, we must begin to undermine the city via its neighbours. Go infiltrate the adjacent settlements to reduce security in " + this.city.getName() + ".\n\nAs this is a tutorial, infiltrating will take a few turns without much happening. Just press end-turn until completion, but be aware that in the real game taking too long on challenges can be very dangerous to your agents, as random events occur every 10 turns taken", false, false);
				this.map.world.prefabStore.popMsg("See security by selecting the city, security value will be visible in the middle of the location screen, and the details for the causes of security increase/decrease can be viewed by hovering over this value", false, false);
			}
		}

		/// <summary>
		/// Map generation returns its mode text, and the dark empire scenario returns an empty
		/// string. Otherwise the text is looked up by tutorialState in a 100-slot table where only
		/// indices 0 to 10 are filled. An unfilled slot is null, and concatenating null gives just
		/// "Objective: ".
		/// </summary>
		public string getObjective()
		{
			God_MapGen godGen = this.map.overmind.god as God_MapGen;
			if (godGen != null)
			{
				return godGen.getModeText();
			}
			if (this.map.overmind.god is God_ScenarioDarkEmpire)
			{
				return "";
			}
			string[] objectives = new string[100];
			objectives[ManagerTutorial.STATE_GOTO_CITY] = "Move to " + this.city.getName();
			objectives[ManagerTutorial.STATE_RAID_PERIPHERY] = "Raid Farming Village twice";
			objectives[ManagerTutorial.STATE_INFILTRATE_PERIPHERY] = "Infiltrate Surrounding Settlements";
			objectives[ManagerTutorial.STATE_INFILTRATE_CITY] = "Infiltrate " + this.city.getName();
			objectives[ManagerTutorial.STATE_ENSHADOW_CITY] = "Enshadow " + this.city.getName();
			objectives[ManagerTutorial.STATE_SEE_HERO] = "Observe and combat hero";
			objectives[ManagerTutorial.STATE_RECRUIT_NEW_HERO] = "Recruit new Agent";
			objectives[ManagerTutorial.STATE_LOOT_VAULT] = "Loot Vault in " + this.city.getName();
			objectives[ManagerTutorial.STATE_RECRUIT_MINIONS] = "Recruit Minions from " + this.city.getName();
			objectives[ManagerTutorial.STATE_ATTACK_HERO] = "Attack Hero";
			objectives[ManagerTutorial.STATE_VICTORY] = "Spread Shadow via Well of Shadow until victory";
			return "Objective: " + objectives[this.map.tutorialState];
		}

		public Map map;

		/// <summary>
		/// Tutorial city whose infiltration, shadow and unrest drive several steps, and whose name
		/// fills the messages and objectives.
		/// </summary>
		public Set_TutorialCity city;

		/// <summary>
		/// Its infiltration is checked together with the farm's in the first turnTick step.
		/// </summary>
		public Set_TutorialMinorHuman minorFort;

		/// <summary>
		/// Farming village whose infiltration and devastation drive the two periphery steps.
		/// </summary>
		public Set_TutorialMinorHuman minorFarm;

		/// <summary>
		/// Spawned by turnTick at STATE_ENSHADOW_CITY; its death ends STATE_ATTACK_HERO.
		/// </summary>
		public UAG_Warrior demoHero;

		/// <summary>
		/// Agent whose death moves the script past STATE_SEE_HERO; it also receives 100 profile
		/// when the demo hero appears.
		/// </summary>
		public UAE firstAgent;

		/// <summary>
		/// Taken from overmind.agents[0] at STATE_RECRUIT_NEW_HERO. Its gold and first minion slot
		/// drive the next two steps.
		/// </summary>
		public UA secondAgent;

		/// <summary>
		/// Set once the unrest message has been shown, so the message is not repeated on later
		/// ticks.
		/// </summary>
		public bool notedDrop = false;

		/// <summary>
		/// State values are compared with &lt; and &gt;= elsewhere, so their numeric order is the
		/// tutorial's step order, from 0 (go to the city) to 10 (victory).
		/// </summary>
		public static int STATE_GOTO_CITY = 0;

		public static int STATE_INFILTRATE_PERIPHERY = 1;

		public static int STATE_RAID_PERIPHERY = 2;

		public static int STATE_INFILTRATE_CITY = 3;

		public static int STATE_ENSHADOW_CITY = 4;

		public static int STATE_SEE_HERO = 5;

		public static int STATE_RECRUIT_NEW_HERO = 6;

		public static int STATE_LOOT_VAULT = 7;

		public static int STATE_RECRUIT_MINIONS = 8;

		public static int STATE_ATTACK_HERO = 9;

		public static int STATE_VICTORY = 10;
	}
}
