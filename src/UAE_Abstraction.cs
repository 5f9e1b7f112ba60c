/*
 * Describes each recruitable dark agent type, or a corruptible hero, by an integer code, and turns
 * that code into the names, text, portraits and starting stats the recruitment screen needs. Every
 * lookup is a chain of code comparisons, and its last line catches any code it did not match.
 * validTarget checks the overmind's recruitment points and agent slots before any location rule.
 * createAgent calls validTarget first, so a refused target changes nothing. A summoned agent joins
 * both the location's and the map's unit lists in the dark society, while a corrupted hero stays
 * the unit it already was.
 */
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// A type of agent the player can recruit, or (code 0) a fully enshadowed hero who can be
    /// corrupted. It is not a unit itself: createAgent makes the agent, spending a recruitment
    /// point.
    /// </summary>
    public class UAE_Abstraction
    {
        /// <summary>
        /// Codes run from 1 to 12, and 0 is kept for a corruptible hero. getName, getFlavour,
        /// getDesc, getStats and createAgent all treat any code they do not match, 12 or any other,
        /// as the Buccaneer.
        /// </summary>
        public static int CODE_HEIROPHANT = 1;
        public static int CODE_WARLORD = 2;
        public static int CODE_WARLOCK = 3;
        public static int CODE_CURSED = 4;
        public static int CODE_TRICKSTER = 5;
        public static int CODE_COURTIER = 6;
        public static int CODE_BARONESS = 7;
        public static int CODE_SURVIVOR = 8;
        public static int CODE_DOCTOR = 9;
        public static int CODE_MONARCH = 10;
        public static int CODE_HARVESTER = 11;
        public static int CODE_BUCCANEER = 12;

        public Map map;
        /// <summary>
        /// 0 for a corruptible hero, otherwise one of the CODE_ values above; the constructors set
        /// it.
        /// </summary>
        public int code;
        // The corruptible hero, for code 0
        public UA ua;

        /// <summary>
        /// n is not checked, so a value outside 1 to 12 behaves as the Buccaneer wherever a lookup
        /// falls back.
        /// </summary>
        public UAE_Abstraction(Map map, int n)
        {
            this.map = map;
            code = n;
        }

        /// <summary>
        /// The hero is stored in a field typed UA, and createAgent casts it back to UAG. The cast
        /// holds because this constructor only accepts a UAG, as long as the field is not
        /// reassigned.
        /// </summary>
        public UAE_Abstraction(Map map, UAG ua)
        {
            this.map = map;
            this.ua = ua;
            code = 0;
        }

        public string getName()
        {
            // For code 0 the hero's own name is shown, not a type title.
            if (code == 0) return ua.getName();
            if (code == CODE_HEIROPHANT) return "Heirophant";
            if (code == CODE_WARLORD) return "Warlord";
            if (code == CODE_WARLOCK) return "Warlock";
            if (code == CODE_CURSED) return "The Cursed";
            if (code == CODE_TRICKSTER) return "The Trickster";
            if (code == CODE_COURTIER) return "The Courtier";
            if (code == CODE_BARONESS) return "The Baroness";
            if (code == CODE_SURVIVOR) return "The Survivor";
            if (code == CODE_DOCTOR) return "The Plague Doctor";
            if (code == CODE_MONARCH) return "The Monarch";
            if (code == CODE_HARVESTER) return "The Harvester";
            // Reached for CODE_BUCCANEER and for any other unmatched code.
            return "The Buccaneer";
        }

        public string getFlavour()
        {
            if (code == 0) return "Their soul is wholly given to the dark. They need only be called.";
            if (code == CODE_HEIROPHANT) return "Every faith has its preachers, and the forbidden ones are no exception. They speak softly, and only of what the listener already half believes.";
            if (code == CODE_WARLORD) return "The orcs follow strength, and nothing else. A warlord who can take land for them will never lack for warriors.";
            if (code == CODE_WARLOCK) return "Knowledge is power, and the forbidden arts hold the most of both. The warlock has long since stopped asking what the price might be.";
            if (code == CODE_CURSED) return "Cursed, and driven out by her friends and family, she is banished but blameless. She may have born the blame, but another was the guilty party.";
            if (code == CODE_TRICKSTER) return "Nothing is quite what it seems around her, and least of all herself.";
            if (code == CODE_COURTIER) return "Every court runs on favours, secrets and whispers, and he knows the price of each.";
            if (code == CODE_BARONESS) return "Her oaths, and the oaths sworn to her, did not end with her death. Those who served her in life serve her still.";
            if (code == CODE_SURVIVOR) return "The last of an expedition which found something it should not have. He survived, and brought something of it back with him.";
            if (code == CODE_DOCTOR) return "Behind the beaked mask, the doctor studies each plague with a terrible, detached curiosity.";
            if (code == CODE_MONARCH) return "She was born to rule, and darkness has only sharpened her ambitions.";
            if (code == CODE_HARVESTER) return "Where the dead fall, the Harvester comes to gather what remains of them.";
            return "The black flag is feared by every merchant captain, and none flies it more boldly than he.";
        }

        public string getDesc()
        {
            // The hero keeps stats, traits, items and minions because createAgent only flips
            // corrupted on the existing unit instead of building a new one.
            if (code == 0) return "Corrupts this hero, who becomes one of your agents, keeping their stats, traits, items and minions.";
            if (code == CODE_HEIROPHANT) return "Generic agent who preaches the gospels of cowardice, cruelty and envy, changing the preferences of rulers in infiltrated settlements.";
            if (code == CODE_WARLORD) return "Generic orc agent, who can claim territory to found orc camps, and raise raiding parties and ships from the hordes.";
            if (code == CODE_WARLOCK) return "Generic agent of magic, who grows in mastery of geomancy, death or blood magic.";
            if (code == CODE_CURSED) return "Unique agent designed to harass enemy heroes. Her petrifying gaze paralyses the hero she fights, reducing their attack and defence. She vows vengeance on the ruler of the nearest human settlement, and grows stronger if she kills them.";
            if (code == CODE_TRICKSTER) return "Unique agent who leaves misleading clues, steals heroes' items and sells snake oil, with a monkey companion whose tricks she chooses as she grows.";
            if (code == CODE_COURTIER) return "Unique agent of intrigue, who steals rulers' personal items and uses them to cause scandals and vendettas between rulers, heroes and houses.";
            if (code == CODE_BARONESS) return "Unique undead agent, who can call skeleton warriors to fill her minion slots, and rest in her grave to heal, at her home location (where she is summoned).";
            if (code == CODE_SURVIVOR) return "Unique agent with five extra HP and a mastery of geomancy at level 2.";
            if (code == CODE_DOCTOR) return "Unique agent who starts new plague outbreaks, cures plague to lower his menace, and performs medical experimentation on plague victims to produce arcane secrets.";
            if (code == CODE_MONARCH) return "Unique agent who can turn an enshadowed nation into a Dark Empire from its capital, and lead its armies.";
            if (code == CODE_HARVESTER) return "Unique agent who harvests the souls of the dead, and spreads sin and madness.";
            return "Unique agent who travels over the ocean as well as land, raiding the trade routes of the sea and the ports of coastal settlements.";
        }

        public string getRestrictions()
        {
            // This base sentence applies to every code, code 0 included, and matches the first
            // check in validTarget. The two extra sentences mirror the courtier and buccaneer
            // checks there.
            string s = "Requires a recruitment point and a free agent slot.";
            if (code == CODE_COURTIER) s += " Must be summoned in a human settlement, which becomes his home.";
            if (code == CODE_BUCCANEER) s += " Must be summoned in a coastal location.";
            return s;
        }

        public Sprite getBoxImg()
        {
            // Always null, so any caller must cope with a missing box image.
            return null;
        }

        public Sprite getForeground()
        {
            // Eight agent types have their own foreground. Cursed, Courtier, Baroness, Doctor and
            // any unmatched code fall through to the clear texture, which is also what those
            // agents' own portraits return.
            if (code == 0) return ua.getPortraitForeground();
            if (code == CODE_HEIROPHANT) return map.world.textureStore.agent_hierophant;
            if (code == CODE_WARLORD) return map.world.textureStore.agent_warlord;
            if (code == CODE_WARLOCK) return map.world.textureStore.agent_warlock;
            if (code == CODE_TRICKSTER) return map.world.textureStore.agent_trickster;
            if (code == CODE_SURVIVOR) return map.world.textureStore.agent_survivor;
            if (code == CODE_MONARCH) return map.world.textureStore.agent_monarch;
            if (code == CODE_HARVESTER) return map.world.textureStore.agent_reaper;
            if (code == CODE_BUCCANEER) return map.world.textureStore.unit_ship;
            return map.world.textureStore.clear;
        }

        public Sprite getBackground()
        {
            // A corruptible hero keeps their own portrait background; every agent type uses the
            // standard one.
            if (code == 0) return ua.getPortraitBackground();
            return map.world.iconStore.standardBack;
        }

        /// <summary>
        /// Might, command, intrigue and lore, as the agent's constructor sets them.
        /// </summary>
        public int[] getStats()
        {
            // Each row is might, command, intrigue and lore, the order the four getters below
            // index. For example, the Baroness row 3, 3, 2, 2 matches what UAE_Baroness sets. A
            // new array is built on every call.
            if (code == CODE_HEIROPHANT) return new int[] { 1, 3, 3, 1 };
            if (code == CODE_WARLORD) return new int[] { 4, 4, 1, 1 };
            if (code == CODE_WARLOCK) return new int[] { 1, 2, 2, 3 };
            if (code == CODE_CURSED) return new int[] { 3, 2, 3, 2 };
            if (code == CODE_TRICKSTER) return new int[] { 3, 2, 4, 1 };
            if (code == CODE_COURTIER) return new int[] { 1, 3, 4, 2 };
            if (code == CODE_BARONESS) return new int[] { 3, 3, 2, 2 };
            if (code == CODE_SURVIVOR) return new int[] { 4, 1, 1, 4 };
            if (code == CODE_DOCTOR) return new int[] { 1, 2, 3, 4 };
            if (code == CODE_MONARCH) return new int[] { 2, 4, 2, 2 };
            if (code == CODE_HARVESTER) return new int[] { 3, 1, 1, 4 };
            return new int[] { 4, 3, 2, 1 };
        }

        public int getStatMight()
        {
            // A corruptible hero reports the unit's current stats rather than a fixed row. For the
            // Doctor, by contrast, this returns getStats()[0], which is 1.
            if (code == 0) return ua.getStatMight();
            return getStats()[0];
        }

        public int getStatCommand()
        {
            if (code == 0) return ua.getStatCommand();
            return getStats()[1];
        }

        public int getStatIntrigue()
        {
            if (code == 0) return ua.getStatIntrigue();
            return getStats()[2];
        }

        public int getStatLore()
        {
            if (code == 0) return ua.getStatLore();
            return getStats()[3];
        }

        /// <summary>
        /// Every recruitment needs a point and a free agent slot. A corruptible hero is taken where
        /// they stand, so the location does not matter for code 0.
        /// </summary>
        public bool validTarget(Location location)
        {
            // Both gates come first and apply even to code 0. With no recruitment point left, or
            // with nEnthralled already at the cap (3 of 3, say), nothing can be summoned.
            if (map.overmind.availableEnthrallments <= 0 || map.overmind.nEnthralled >= map.overmind.getAgentCap())
            {
                return false;
            }
            if (code == 0)
            {
                // Returns before location is read, so the ocean and settlement rules never apply
                // to a corrupted hero.
                return true;
            }
            // Ocean is refused for every new agent, the Buccaneer included, so he must be summoned
            // on coastal land even though he can sail once made.
            if (location.isOcean)
            {
                return false;
            }
            if (code == CODE_COURTIER)
            {
                // Any settlement that is not a SettlementHuman, or no settlement at all, fails
                // this check.
                return location.settlement is SettlementHuman;
            }
            if (code == CODE_BUCCANEER)
            {
                return location.isCoastal;
            }
            return true;
        }

        /// <summary>
        /// Unique agents can be summoned once, so their abstraction leaves agentsUnique; generic
        /// ones stay available.
        /// </summary>
        public void createAgent(Location location)
        {
            // Checks again here, so a caller that skips validTarget still cannot spend points or
            // slots it does not have.
            if (!validTarget(location))
            {
                return;
            }

            if (code == 0)
            {
                // The hero is already in the unit lists, so nothing is added. Setting task to null
                // drops whatever it was doing before the corruption.
                UAG hero = (UAG)ua;
                hero.corrupted = true;
                hero.task = null;
                // The point is spent as for any other summon, but this path returns before
                // agentsUnique is touched, so a hero's abstraction is never removed from it.
                map.overmind.availableEnthrallments--;
                map.overmind.calculateAgentsUsed();
                return;
            }

            UA agent;
            // Every new agent joins the dark society. The final else also catches any unmatched
            // code, so such a code builds a Buccaneer.
            if (code == CODE_HEIROPHANT) agent = new UAE_Hierophant(location, map.soc_dark);
            else if (code == CODE_WARLORD) agent = new UAE_Warlord(location, map.soc_dark);
            else if (code == CODE_WARLOCK) agent = new UAE_Warlock(location, map.soc_dark);
            else if (code == CODE_CURSED) agent = new UAE_Cursed(location, map.soc_dark);
            else if (code == CODE_TRICKSTER) agent = new UAE_Trickster(location, map.soc_dark);
            else if (code == CODE_COURTIER) agent = new UAE_Courtier(location, map.soc_dark);
            else if (code == CODE_BARONESS) agent = new UAE_Baroness(location, map.soc_dark);
            else if (code == CODE_SURVIVOR) agent = new UAE_Survivor(location, map.soc_dark);
            else if (code == CODE_DOCTOR) agent = new UAE_Doctor(location, map.soc_dark);
            else if (code == CODE_MONARCH) agent = new UAE_Monarch(location, map.soc_dark);
            else if (code == CODE_HARVESTER) agent = new UAE_Harvester(location, map.soc_dark);
            else agent = new UAE_Buccaneer(location, map.soc_dark);

            // The agent goes into both lists: the location's units, for where it stands, and
            // map.units.
            location.units.Add(agent);
            map.units.Add(agent);
            map.overmind.availableEnthrallments--;
            // This runs for every summoned code, generic ones included, and only after the unit is
            // placed. calculateAgentsUsed runs last, once both lists and the point count have
            // changed.
            map.overmind.agentsUnique.Remove(this);
            map.overmind.calculateAgentsUsed();
        }
    }
}
