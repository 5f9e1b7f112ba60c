/*
 * Models one character of the world: family ties, preference tags, items, stats, sanity,
 * experience, shadow and awareness, and what follows their death. A new instance registers itself
 * in the global person list and rolls random attributes; embedIntoSociety then links it to
 * housemates and fellow citizens as parent, spouse, sibling or other relative. Each turn, turnTick
 * runs traits, items and house curses, ages the person, may kill them of old age, raises one-time
 * shadow and awareness messages, decays narrative weights and finishes in processSanity, which can
 * lead to goInsane. Preferences are integer tags held in four lists, and entity tags use fixed
 * offsets (person index + 10000, society + 20000, house + 30000) that getTagUtility,
 * describeRelation and the vengeance code all read. die notifies killers, picks an avenger,
 * spreads mourning and death events, and ends with removeFromGame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Code;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Instances are addressed by index almost everywhere: other persons key their relations
    /// dictionaries by it, and preference lists hold it offset by 10000.
    /// </summary>
    public class Person : ItemTradeInterface
    {
        /// <summary>
        /// Keyed by the other person's index. Each RelObj records only this person's view of that
        /// person, so a two-way tie needs an entry on both sides, which is how embedIntoSociety
        /// writes them.
        /// </summary>
        public Dictionary<int, RelObj> relations = new Dictionary<int, RelObj>();
        /// <summary>
        /// Filled by processThreats on demand and emptied at the end of every turnTick.
        /// </summary>
        public List<ThreatItem> threatEvaluations = new List<ThreatItem>();
        public Society society;
        public House house;

        /// <summary>
        /// Traits are ticked each turn, summed into stats and scanned for name titles; a T_Insane
        /// entry marks the person as mad.
        /// </summary>
        public List<Trait> traits = new List<Trait>();

        /// <summary>
        /// The four preference lists hold tags. setPreference and addATag keep a tag in at most one
        /// of them, and getPreferenceLevel maps membership to -2, -1, 1 or 2, with 0 meaning none.
        /// </summary>
        public List<int> likes = new List<int>();
        public List<int> hates = new List<int>();
        public List<int> extremeLikes = new List<int>();
        public List<int> extremeHates = new List<int>();

        /// <summary>
        /// Three item slots. gainItem fills the first empty slot or replaces a lower-level item,
        /// and the rotate methods cycle the slots.
        /// </summary>
        public Item[] items = new Item[3];
        /// <summary>
        /// Null when the person has no unit on the map. Many methods branch on this and use the
        /// unit's location, name, title and commandability when it is set.
        /// </summary>
        public Unit unit;

        public string firstName;
        /// <summary>
        /// Assigned from the world's running person counter in the constructor, not from the
        /// position passed in by any caller.
        /// </summary>
        public int index = 0;

        /// <summary>
        /// Field initializers run before the constructor body, so gender is already set when the
        /// name and the portrait counter are chosen.
        /// </summary>
        public bool isMale = Eleven.random.Next(2) == 0;

        /// <summary>
        /// Both are compared in turnTick against 0.5, 0.75 and exactly 1, and shadow also scales
        /// vengeance weights by (1 - shadow).
        /// </summary>
        public double awareness;
        public double shadow;

        public int gold;

        public int age;

        /// <summary>
        /// Set to map.turn in die.
        /// </summary>
        public int turnOfDeath;
        /// <summary>
        /// A week number from 0 to 51; the age rises when map.turn % 52 equals it.
        /// </summary>
        public int birthday;

        public double prestige = 1;
        public double targetPrestige = 1;

        /// <summary>
        /// The constructor overwrites this default with a random value and starts sanity at that
        /// maximum.
        /// </summary>
        public int maxSanity = 10;
        public double sanity = 0;

        public bool watched = false;

        /// <summary>
        /// Both weights decay by 2% per turnTick and each counts 15 times its value in
        /// getNarrativeRelevance.
        /// </summary>
        public double narrative_messageWeighting;
        public double narrative_combatWeighting;
        public bool narrative_castMember = false;
        public bool narrative_castMember_forced = false;

        public int level;
        public int XP;
        public int skillPoints;
        public int portraitIndex;

        public bool isDead;

        /// <summary>
        /// Index into map.locations of the settlement this person rules, or -1 when they rule
        /// nothing.
        /// </summary>
        public int rulerOf = -1;

        public int disruptionTurnLast = -1024;

        /// <summary>
        /// When true, death leaves a Pr_FallenHuman property at the death location.
        /// </summary>
        public bool hasSoul = true;

        /// <summary>
        /// XP needed for the next level. receiveXP multiplies it by 1.5 for each level gained and
        /// loseXP divides it by 1.5 for each level lost, truncating to int both ways.
        /// </summary>
        public int XPForNextLevel = 128;

        /// <summary>
        /// Base stats start at 1 and the constructor adds 0 to 2 to each. The getStat methods add
        /// modifiers and clamp at 0, while loseXP never drops a base stat below 1.
        /// </summary>
        public int stat_might = 1;
        public int stat_lore = 1;
        public int stat_intrigue = 1;
        public int stat_command = 1;

        public int statistic_kills = 0;

        /// <summary>
        /// When non-empty, getFullName shows it in place of firstName; it keeps any title prefix
        /// but skips the house suffix and the Mad prefix.
        /// </summary>
        public string overrideName;

        /// <summary>
        /// Key into EventManager.loadedModImages; getPortrait uses it only when that key is loaded.
        /// </summary>
        public string customGraphics;

        public bool cachedOutOfTraits;

        /// <summary>
        /// Each flag makes its turnTick message fire only once. Reaching full shadow sets the half
        /// flag as well, so the 50% message never follows the 100% one.
        /// </summary>
        public bool alert_maxShadow = false;
        public bool alert_halfShadow = false;
        public bool alert_aware = false;

        /// <summary>
        /// An enthralled person accepts evil items in gainItem.
        /// </summary>
        public personState state = personState.normal;
        public enum personState
        {
            normal,
            enthralled
        }

        public EventContext.State eventState = new EventContext.State();

        /// <summary>
        /// Reached through the society, so it works only once society is set; the constructor
        /// assigns society before it touches map.
        /// </summary>
        public Map map
        {
            get { return society.map; }
        }
        
        /// <summary>
        /// Registers the person globally, then rolls name, age, sanity, birthday, house, portrait,
        /// stats and a few preference tags. Family ties are not made here; embedIntoSociety does
        /// that afterwards.
        /// </summary>
        public Person(Society soc, House assignedHouse = null)
        {
            society = soc;
            // The counter and the list grow together here, which is what lets map.persons[index]
            // find this person again.
            index = World.staticMap.personIndexCount;
            World.staticMap.personIndexCount++;
            World.staticMap.persons.Add(this);

            // A society with no capital hex falls back to coordinates (0, 0) for the landmass
            // lookup that feeds the name choice.
            int sX = 0;
            int sY = 0;
            if (soc.getCapitalHex() != null)
            {
                sX = soc.getCapitalHex().x;
                sY = soc.getCapitalHex().y;
            }
            firstName = TextStore.getName(isMale, soc.map, map.landmassID[sX][sY]);
            // Example: with person_maxAge 60, Next(42) gives 0..41, so age lands in 18..59.
            age = 18 + Eleven.random.Next(map.param.person_maxAge - 18);

            // Example: with person_maxSanity 10 this is Next(10) + 5, so maxSanity lands in 5..14,
            // and the person starts fully sane.
            maxSanity = Eleven.random.Next(map.param.person_maxSanity) + map.param.person_maxSanity / 2;
            sanity = maxSanity;

            birthday = Eleven.random.Next(52);

            // With no house given, a random house of the society is used. The society must then
            // hold at least one house, or the indexer throws.
            if (assignedHouse == null)
            {
                assignedHouse = society.houses[Eleven.random.Next(society.houses.Count)];
            }
            house = assignedHouse;

            // The per-gender counter is pre-incremented and reset to 0 once it reaches Length - 1,
            // so assigned indexes cycle through 1..Length-1. With 10 portraits the sequence runs
            // 1, 2, ... 9, then 1 again.
            if (isMale)
            {
                portraitIndex = ++map.personPortraitIndexM;
                if (map.personPortraitIndexM >= map.world.textureStore.portraits_m.Length - 1) { map.personPortraitIndexM = 0; }
                
            }
            else
            {
                portraitIndex = ++map.personPortraitIndexF;
                if (map.personPortraitIndexF >= map.world.textureStore.portraits_f.Length - 1) { map.personPortraitIndexF = 0; }
                
            }

            // Each base stat gains 0, 1 or 2, giving a starting range of 1..3.
            stat_might += Eleven.random.Next(3);
            stat_lore += Eleven.random.Next(3);
            stat_intrigue += Eleven.random.Next(3);
            stat_command += Eleven.random.Next(3);

            // The bound is drawn again on every pass, so the number of calls is itself random. A
            // call may also add nothing when it draws a tag the person already holds.
            for (int n = 0; n < Eleven.random.Next(5); n++)
            {
                addATag();
            }
        }

        /// <summary>
        /// True for the holder of a commandable unit, for the person behind the chosen one's unit,
        /// or when either narrative flag is set.
        /// </summary>
        public bool isCastMember()
        {
            if (unit != null)
            {
                if (unit.isCommandable())
                {
                    return true;
                }
            }
            if (map.awarenessManager.getChosenOne() != null)
            {
                if (map.awarenessManager.getChosenOne().person == this)
                {
                    return true;
                }
            }

            if (narrative_castMember || narrative_castMember_forced) { return true; }
            return false;
        }

        /// <summary>
        /// Sums weights for rulership, units, recent narrative events, proximity to overmind agents
        /// and being watched. Example: a capital-city ruler whose society lists 4 locations in
        /// lastTurnLocs gets 0.5 + 1 + 0.4 + 2 = 3.9 from the ruler block alone.
        /// </summary>
        public double getNarrativeRelevance()
        {
            double result = 0;

            if (rulerOf != -1)
            {
                result += 0.5;
                var l = map.locations[rulerOf].settlement as SettlementHuman;

                if (l != null)
                {
                    if (l is Set_City)
                    {
                        result += 1;
                        // Only the count of lastTurnLocs matters; each entry adds 0.1.
                        foreach (Location vv in society.lastTurnLocs)
                        {
                            result += 0.1;
                        }
                    }
                }
                if (society.getCapital() == map.locations[rulerOf])
                {
                    result += 2;
                }
            }
            if (unit != null) { result += 3; }
            result += narrative_messageWeighting * 15;
            result += narrative_combatWeighting * 15;
            // 100000 remains when the overmind has no agents.
            int closestAgentStep = 100000;
            foreach (Unit vv in map.overmind.agents)
            {
                closestAgentStep = Math.Min(map.getStepDist(getLocation(), vv.location), closestAgentStep);
            }
            // The nearest agent's step distance feeds this term.
            result += Math.Max(6, 6 - closestAgentStep);

            // Being watched, directly or through the ruled location, outweighs most other terms.
            if (isWatched()) { result += 10; }

            return result;
        }
         
        /// <summary>
        /// Family relations take priority and are gendered by the other person. Without one, the
        /// word comes from this person's preference for the other's person tag, then from shared
        /// society; anyone else gives an empty string.
        /// </summary>
        public string describeRelation(Person other)
        {
            RelObj relObj = getRelation(other);
            if (relObj != null)
            {
                if (relObj.relation == RelObj.relType.PARENT)
                {
                    if (other.isMale)
                    {
                        return "father";
                    }
                    else
                    {
                        return "mother";
                    }
                }
                if (relObj.relation == RelObj.relType.CHILD)
                {
                    return "child";
                }
                if (relObj.relation == RelObj.relType.SIBLING)
                {
                    if (other.isMale)
                    {
                        return "brother";
                    }
                    else
                    {
                        return "sister";
                    }
                }
                if (relObj.relation == RelObj.relType.SPOUSE)
                {
                    if (other.isMale)
                    {
                        return "husband";
                    }
                    else
                    {
                        return "wife";
                    }
                }
            }
            // These checks run only when no family relation matched, so a hated sibling is still
            // described as "brother" or "sister".
            if (extremeLikes.Contains(other.index + 10000))
            {
                return "friend";
            }
            if (likes.Contains(other.index + 10000))
            {
                return "friend";
            }
            if (hates.Contains(other.index + 10000))
            {
                return "rival";
            }
            if (extremeHates.Contains(other.index + 10000))
            {
                return "rival";
            }
            if (other.society == society)
            {
                return "compatriot";
            }
            return "";
        }
         

        /// <summary>
        /// Builds a phrase for messages: the bare name when no relation word applies, otherwise a
        /// possessive chosen by this person's gender, as in "his brother" followed by the name.
        /// </summary>
        public string getRelationClause(Person other)
        {
            string v = describeRelation(other);
            if (v == "")
            {
                return other.getName();
            }
            else
            {
                if (isMale)
                {
                    return  "his " + v + " " + other.getName();
                }
                else
                {
                    return " her " + v + " " + other.getName();
                }
            }
        }

        /// <summary>
        /// Gives a newly created person a family from existing persons: possibly a parent (plus the
        /// parent's spouse), siblings, a spouse, and OTHER_RELATIVE ties to remaining housemates.
        /// Every tie is written on both sides.
        /// </summary>
        public void embedIntoSociety()
        {
            // Gathers other persons of the same house from every society on the map, not just this
            // person's own.
            List<Person> peopleInHouse = new List<Person>();
            foreach (SocialGroup socialGroup in map.socialGroups)
            {
                Society societyTest = socialGroup as Society;
                if (societyTest != null)
                {
                    foreach (int pIndex in societyTest.people)
                    {
                        if (pIndex == index) { continue; }
                        Person p = map.persons[pIndex];
                        if (p.house == house)
                        {
                            peopleInHouse.Add(p);
                        }
                    }
                }
            }

            int childPCount = 0;
            Person childP = null;
            // Reservoir pick among housemates at least 18 years older: the k-th candidate replaces
            // the current pick with chance 1/k, so each of three candidates ends up chosen with
            // chance 1/3.
            for (int n = 0; n < peopleInHouse.Count; n++)
            {
                Person p = peopleInHouse[n];
                if (p.age < age + 18) { continue; }
                childPCount++;
                if (Eleven.random.Next(childPCount) == 0)
                {
                    childP = p;
                }
            }

            if (childP != null)
            {
                // childP stores this person as CHILD and this person stores childP as PARENT. Both
                // sides are needed because each person reads only its own dictionary.
                childP.getRelationOrCreate(index).relation = RelObj.relType.CHILD;
                rollFamilialLiking(childP);
                childP.rollFamilialLiking(this);
                getRelationOrCreate(childP.index).relation = RelObj.relType.PARENT;

                // The parent's spouse becomes a second parent the same way.
                if (childP.getSpouse() != null)
                {
                    rollFamilialLiking(childP.getSpouse());
                    childP.getSpouse().getRelationOrCreate(index).relation = RelObj.relType.CHILD;
                    childP.getSpouse().rollFamilialLiking(this);
                    getRelationOrCreate(childP.getSpouse().index).relation = RelObj.relType.PARENT;
                }

                // Housemates whose getParent is childP become siblings. getParent returns only the
                // first PARENT entry, so a child linked through the other parent is caught by the
                // map-wide pass below.
                foreach (Person siblingP in peopleInHouse)
                {
                    if (siblingP.getParent() == childP)
                    {
                        rollFamilialLiking(siblingP);
                        siblingP.rollFamilialLiking(this);
                        siblingP.getRelationOrCreate(index).relation = RelObj.relType.SIBLING;
                        getRelationOrCreate(siblingP.index).relation = RelObj.relType.SIBLING;
                    }
                }
            }

            // Marriage is rolled once with person_pSpawnMarried, using the same reservoir pick
            // over candidates in this person's own society.
            if (Eleven.random.NextDouble() < map.param.person_pSpawnMarried)
            {
                childPCount = 0;
                Person spousePerson = null;

                foreach (int pIndex in society.people)
                {
                    Person p = map.persons[pIndex];
                    if (getRelation(p) != null)
                    {
                        // Close family is skipped first, so a parent or sibling can never be
                        // picked as spouse.
                        if (getRelation(p).isCloseFamily()) { continue; }
                    }

                    // Candidates must differ in age by under 10 years and have no spouse. A
                    // same-sex candidate passes only when a fresh roll falls below
                    // person_pHomosexuality.
                    if (p != this && Math.Abs(p.age - age) < 10 && p.getSpouse() == null)
                    {
                        if (p.isMale != isMale || Eleven.random.NextDouble() < map.param.person_pHomosexuality)
                        {
                            childPCount++;
                            if (Eleven.random.Next(childPCount) == 0)
                            {
                                spousePerson = p;
                            }
                        }
                    }
                }

                // The spouse tie is written on both sides, so later getSpouse calls on either
                // person find it.
                if (spousePerson != null)
                {
                    getRelationOrCreate(spousePerson.index).relation = RelObj.relType.SPOUSE;
                    spousePerson.getRelationOrCreate(index).relation = RelObj.relType.SPOUSE;
                    rollFamilialLiking(spousePerson);
                    spousePerson.rollFamilialLiking(this);
                }
            }

            // Any housemate whose relation entry still reads NONE after the steps above becomes
            // OTHER_RELATIVE on both sides. getRelationOrCreate adds the entry first, so
            // getRelation on the next line finds it.
            foreach (Person p in peopleInHouse)
            {
                if (getRelationOrCreate(p.index).relation == RelObj.relType.NONE)
                {
                    getRelation(p.index).relation = RelObj.relType.OTHER_RELATIVE;
                    p.getRelationOrCreate(index).relation = RelObj.relType.OTHER_RELATIVE;
                }
            }
             
            // The parent's spouse is fetched once here for the map-wide pass.
            Person childPSpouse = null;
            if (childP != null)
            {
                if (childP.getSpouse() != null)
                {
                    childPSpouse = childP.getSpouse();
                }
            }
            // Anyone on the map, in any house, who records childP or childP's spouse as their
            // PARENT is a child of this person's parent. That person becomes a sibling on both
            // sides, overwriting any tie set earlier, such as OTHER_RELATIVE.
            foreach (Person p in map.persons)
            {
                if (p == this) { continue; }

                if (childP != null)
                {
                    RelObj relObjTest = p.getRelation(childP.index);
                    if (relObjTest != null)
                    {
                        if (relObjTest.relation == RelObj.relType.PARENT)
                        {
                            p.getRelationOrCreate(index).relation = RelObj.relType.SIBLING;
                            getRelationOrCreate(p.index).relation = RelObj.relType.SIBLING;
                            continue;
                        }
                    }
                    if (childPSpouse != null)
                    {
                        relObjTest = p.getRelation(childPSpouse.index);
                        if (relObjTest != null)
                        {
                            if (relObjTest.relation == RelObj.relType.PARENT)
                            {
                                p.getRelationOrCreate(index).relation = RelObj.relType.SIBLING;
                                getRelationOrCreate(p.index).relation = RelObj.relType.SIBLING;
                                continue;
                            }
                        }
                    }
                }
            }
        }

        public void rollFamilialLiking(Person other, bool noRecur = false)
        {
        }

        /// <summary>
        /// Madness is represented only by holding a T_Insane trait.
        /// </summary>
        public bool isInsane()
        {
            foreach (Trait k in traits)
            {
                if (k is T_Insane)
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Returns the first PARENT entry in dictionary order, or null. With two parents recorded,
        /// either one may come back.
        /// </summary>
        public Person getParent()
        {
            foreach (RelObj k in relations.Values)
            {
                if (k.relation == RelObj.relType.PARENT)
                {
                    return map.persons[k.them];
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the first SPOUSE entry, or null. embedIntoSociety relies on null here to mean
        /// unmarried.
        /// </summary>
        public Person getSpouse()
        {
            foreach (RelObj k in relations.Values)
            {
                if (k.relation == RelObj.relType.SPOUSE)
                {
                    return map.persons[k.them];
                }
            }
            return null;
        }
         
        /// <summary>
        /// Half the time draws an abstract tag, otherwise an enemy tag. A tag already in any of the
        /// four lists ends the call unchanged, so one call adds at most one tag.
        /// </summary>
        void addATag()
        {
            if (Eleven.random.Next(2) == 0)
            {
                //Abstract Tags
                int tag = Tags.getRandomAbstract();
                if (likes.Contains(tag)) { return; }
                if (hates.Contains(tag)) { return; }
                if (extremeHates.Contains(tag)) { return; }
                if (extremeLikes.Contains(tag)) { return; }
                // An abstract tag becomes a like or a hate on a coin flip.
                if (Eleven.random.Next(2) == 0)
                {
                    if (Eleven.random.NextDouble() < 0)
                    {
                        extremeLikes.Add(tag);
                    }
                    else
                    {
                        likes.Add(tag);
                    }
                }
                else
                {
                    if (Eleven.random.NextDouble() < 0)
                    {
                        extremeHates.Add(tag);
                    }
                    else
                    {
                        hates.Add(tag);
                    }
                }
            }
            else
            {
                int tag = Tags.getRandomEnemy();
                if (likes.Contains(tag)) { return; }
                if (hates.Contains(tag)) { return; }
                if (extremeHates.Contains(tag)) { return; }
                if (extremeLikes.Contains(tag)) { return; }
                // An enemy tag becomes an extreme hate 5% of the time and an ordinary hate
                // otherwise.
                if (Eleven.random.NextDouble() < 0.05)
                {
                    extremeHates.Add(tag);
                }
                else
                {
                    hates.Add(tag);
                }
            }
        }
         
        /// <summary>
        /// Returns this person's own entity tags, using the same offsets as the preference lists.
        /// Index 7 in society 2 and house 4 gives 10007, 20002 and 30004; the house tag is left out
        /// when house is null.
        /// </summary>
        public int[] getTags()
        {
            if (house != null) { return new int[] { index + 10000, society.index + 20000, house.index + 30000 }; }
            return new int[] { index + 10000, society.index + 20000 }; ;
        }
         
        /// <summary>
        /// Per-turn update. Once it returns the person may be dead, and in that case the threat
        /// reset and sanity steps are skipped.
        /// </summary>
        public void turnTick()
        {
            // Ticks a copy of the list so a trait can add or remove traits during its own tick
            // without breaking the enumeration.
            List<Trait> traitsCopy = new List<Trait>();
            traitsCopy.AddRange(traits);

            foreach (Trait k in traitsCopy)
            {
                k.turnTick(this);
            }

            foreach (Item item in items)
            {
                if (item != null)
                {
                    item.turnTick(this);
                }
            }

            // house must be non-null here, since its curses are read directly.
            foreach (Curse c in house.curses)
            {
                c.turnTick(this);
            }

            // map.turn % 52 runs through 0..51, so age rises once every 52 turns, on the person's
            // birthday.
            if (map.turn % 52 == birthday)
            {
                age++;
            }
            // Old-age death is rolled only above age 70 and outside turns -1 through 10. A
            // commandable unit, a UAEN unit, a trait that prevents it, or a
            // Pr_Conclave_Opportunity property at the ruled location each cancel the roll.
            if (age > 70 & (map.turn > 10 || map.turn < -1))
            {
                bool cancelOut = false;
                if (unit != null)
                {
                    if (unit.isCommandable())
                    {
                        cancelOut = true;
                    }
                }
                if (unit != null)
                {
                    if (unit is UAEN)
                    {
                        cancelOut = true;
                    }
                }
                if (!cancelOut)
                {
                    foreach (Trait k in traits)
                    {
                        if (k.preventDeathFromAge())
                        {
                            cancelOut = true;
                            break;
                        }
                    }
                    if (rulerOf != -1)
                    {
                        foreach (Property prop in map.locations[rulerOf].properties)
                        {
                            if (prop is Pr_Conclave_Opportunity)
                            {
                                cancelOut = true;
                            }
                        }
                    }
                }
                if (!cancelOut &
                        Eleven.random.NextDouble() < map.param.person_pDieOfOldAgePerTurn)
                {
                    // A person with a unit dies through unit.die, and otherwise die runs directly.
                    // Returning skips the rest of the tick for the dead person.
                    if (unit != null)
                    {
                        unit.die(map, "Old Age", null);
                    }
                    else
                    {
                        die("Old Age", true, null);
                    }
                    return;
                }
            }

            // Shadow messages are skipped when the god is God_ScenarioDarkEmpire, and never raised
            // for a commandable unit.
            if (!(map.overmind.god is God_ScenarioDarkEmpire))
            {
                // Full shadow is tested with exact equality to 1, so a value just below it only
                // qualifies for the half-shadow message.
                if (shadow == 1 && !alert_maxShadow && (unit == null || !unit.isCommandable()))
                {
                    alert_maxShadow = true;
                    alert_halfShadow = true;
                    map.addUnifiedMessage(this, null, getName() + " enshadowed", getName() + " has completely fallen to the shadow, as their enshadowment reaches 100%. They will now no longer respond to threats based on their menace, and will reject calls to join The Alliance. If they are a hero, you may now corrupt them to turn them into an agent under your control, if you have recruitment points and a space in the roster", UnifiedMessage.messageType.CHARACTER_ENSHADOWED, false);
                }
                else if (shadow > 0.5 && !alert_halfShadow && (unit == null || !unit.isCommandable()))
                {
                    alert_halfShadow = true;
                    map.addUnifiedMessage(this, null, getName() + " enshadowing", getName() + " is falling to the shadow, and how now passed the halfway point, reaching 50% enshadowment. This will reduce their motivation to perform various actions which harm your interests, such as attacking your heroes, warding against shadow, driving back shadow or ordering the destruction of high menace locations", UnifiedMessage.messageType.CHARACTER_HALF_ENSHADOWED, false);
                }
            }


            // Fires once, when awareness equals exactly 1.
            if (awareness == 1 && !alert_aware && (unit == null || !unit.isCommandable()))
            {
                alert_aware = true;
                map.addUnifiedMessage(this, null, getName() + " aware", getName() + " is now 100% <b>aware</b>. This represents them being aware of your presence, nature and true threat. If they are not highly enshadowed they will try to act against you to defend their world. The Chosen One is the first to gain awareness, and will spread it to rulers, who will spread it to heroes who rest in their cities and villages, who will then spread it still further, with their motivation growing with <b>world panic</b>. A map view can be used to track the geographic spread of awareness. Awareness is required for the formation of The Alliance, a collective of nations which will oppose you directly in the final conflict for this world. Aware rulers will also ward more often and fund the Chosen One", UnifiedMessage.messageType.CHARACTER_AWARE, false);
            }
            // Above 0.75 shadow the person stops disliking the SHADOW tag. Any like of it is left
            // untouched.
            if (shadow > 0.75)
            {
                if (hates.Contains(Tags.SHADOW))
                {
                    hates.Remove(Tags.SHADOW);
                }
                if (extremeHates.Contains(Tags.SHADOW))
                {
                    extremeHates.Remove(Tags.SHADOW);
                }
            }
            // A weighting of 1 becomes 0.98, then 0.9604, roughly halving in 34 turns.
            narrative_messageWeighting *= 0.98;
            narrative_combatWeighting *= 0.98;

            // Emptied every tick, so the next getGreatestThreat builds a fresh item for each other
            // social group.
            threatEvaluations.Clear();

            processSanity();
        }

        /// <summary>
        /// Their maximum military over ours, capped at 1, times a diplomatic factor for societies.
        /// Example: 50 against 100 gives 0.5; a relation status of -0.4 gives a factor of 0.4, so
        /// the result is 0.2; any non-negative status makes the result 0.
        /// </summary>
        public double getThreatIgnoringDistance(SocialGroup target)
        {
            double threatContext = target.maxMilitary / society.maxMilitary;
            if (threatContext > 1) { threatContext = 1; }

            double internationalContext = 1;
            if (target is Society)
            {
                internationalContext = -Math.Min(0, society.getRel(target).status);
            }
            return threatContext * internationalContext;
        }

        /// <summary>
        /// Only the default parameter contributes, floored at 0. When a reasons list is given, a
        /// line with that value truncated to int is appended.
        /// </summary>
        public double getTargetPrestige(List<string> reasons)
        {
            double r = map.param.person_defaultPrestige;
            if (reasons != null)
            {
                reasons.Add("Basic default: " + ((int)map.param.person_defaultPrestige).ToString());
            }
            if (r < 0) { r = 0; }
            return r;
        }

        /// <summary>
        /// Clamps sanity to the maximum, triggers madness below 1, and otherwise regenerates
        /// slowly.
        /// </summary>
        public void processSanity()
        {
            if (sanity > maxSanity)
            {
                sanity = maxSanity;
            }

            if (sanity < 1)
            {
                goInsane();
            }
            else
            {
                // With person_sanityRegenPeriod 5, one point returns on turns 0, 5, 10 and so on,
                // and only while sanity is below its maximum.
                if (sanity < maxSanity && map.turn % map.param.person_sanityRegenPeriod == 0)
                {
                    sanity += 1;
                }
            }
        }

        /// <summary>
        /// A person with no sanity capacity dies instead. Otherwise madness deepens through the
        /// T_Insane trait and sanity refills to maximum.
        /// </summary>
        public void goInsane(int forcedTrait = -1)
        {
            if(maxSanity <= 0)
            {
                string descriptor = "Died as their mind collapsed due to the horrors they were exposed to";
                if (unit != null)
                {
                    unit.die(map, descriptor, null);
                }
                else
                {
                    die(descriptor, true, null);
                }
                return;
            }

            // At the madness level cap the existing trait is left as it is and sanity stays 0, so
            // processSanity calls goInsane again on the next tick.
            T_Insane current = null;
            foreach (Trait k in traits)
            {
                T_Insane tTest = k as T_Insane;
                if (tTest != null)
                {
                    current = tTest;
                    if (k.level == map.param.person_maxMadnessLevels)
                    {
                        sanity = 0;
                        return;
                    }
                }
            }

            World.log(getFullName() + " goes insane");
            // The refill happens before the madness level is gained, so the person leaves this
            // call fully sane.
            sanity = maxSanity;

            // The first bout creates T_Insane at level 0, and gainMadnessLevel then raises it.
            if (current == null)
            {
                current = new T_Insane();
                current.assignedTo = this;
                traits.Add(current);
                current.level = 0;
            }
            current.gainMadnessLevel(forcedTrait);
        }

        /// <summary>
        /// Gives a newly mad person a single extreme preference. Persons with a unit may instead
        /// turn paranoid about a nearby hero; persons without one become obsessed with a positive
        /// tag.
        /// </summary>
        public void madnessFallback(bool popMsg)
        {
            if (unit != null)
            {
                // Only GOLD, COMBAT and DANGER that are not already extreme in either direction
                // are eligible.
                List<int> tags = new List<int>();
                if (!extremeHates.Contains(Tags.GOLD) && !extremeLikes.Contains(Tags.GOLD))
                {
                    tags.Add(Tags.GOLD);
                }
                if (!extremeHates.Contains(Tags.COMBAT) && !extremeLikes.Contains(Tags.COMBAT))
                {
                    tags.Add(Tags.COMBAT);
                }
                if (!extremeHates.Contains(Tags.DANGER) && !extremeLikes.Contains(Tags.DANGER))
                {
                    tags.Add(Tags.DANGER);
                }

                // Reservoir pick among non-commandable UAG units within 8 steps whose person is
                // not already extremely hated.
                int engagingUnitsFound = 0;
                Person engagingPerson = null;
                foreach (Unit k in map.units)
                {
                    if (k == unit) { continue; }
                    if (map.getStepDist(unit.location, k.location) < 8)
                    {
                        if (k is UAG)
                        {
                            if (!k.isCommandable())
                            {
                                if (extremeHates.Contains(k.person.index + 10000)) { continue; }
                                engagingUnitsFound++;
                                if (Eleven.random.Next(engagingUnitsFound) == 0)
                                {
                                    engagingPerson = k.person;
                                }
                            }
                        }
                    }
                }
                // Paranoia needs a found person and a coin flip, or is forced when no tag is left.
                // It turns that person's tag into an extreme hate.
                bool paranoid = engagingPerson != null && Eleven.random.Next(2) == 0;
                if (tags.Count == 0 && engagingPerson != null)
                {
                    paranoid = true;
                }

                if (paranoid)
                {
                    setPreference(engagingPerson.index + 10000, -2);
                    if (popMsg)
                    {
                        map.addUnifiedMessage(this, engagingPerson, "Insanity", getFullName() + " has gone insane as their mind shatters, and is now paranoid, fearing that " + engagingPerson.getFullName() + " is seeking to harm them. Their sanity returns to maximum. They can acquire a maximum of " + map.param.person_maxMadnessLevels.ToString() + " different obsessions due to madness over their lifetime by repeatedly hitting 0 sanity.", UnifiedMessage.messageType.INSANITY_STARTS, false);
                    }
                }
                else if (tags.Count > 0)
                {
                    // One eligible tag is drawn at random, and a coin flip makes it an extreme
                    // like or an extreme hate.
                    int limit = Eleven.random.Next(tags.Count);
                    int chosenTag = tags[limit];
                    bool likes = Eleven.random.Next(2) == 0;
                    if (likes)
                    {
                        setPreference(chosenTag, 2);
                    }
                    else
                    {
                        setPreference(chosenTag, -2);
                    }
                    if (popMsg)
                    {
                        if (likes)
                        {
                            map.addUnifiedMessage(this, null, "Insanity", getFullName() + " has gone insane as their mind shatters, is now obsessed with " + Tags.getName(chosenTag) + ", seeking it out constantly. Their sanity returns to maximum. They can acquire a maximum of " + map.param.person_maxMadnessLevels.ToString() + " different obsessions due to madness over their lifetime by repeatedly hitting 0 sanity.", UnifiedMessage.messageType.INSANITY_STARTS, false);
                        }
                        else
                        {
                            map.addUnifiedMessage(this, null, "Insanity", getFullName() + " has gone insane as their mind shatters, is now terrified of " + Tags.getName(chosenTag) + ", avoiding it whenever possible. Their sanity returns to maximum. They can acquire a maximum of " + map.param.person_maxMadnessLevels.ToString() + " different obsessions due to madness over their lifetime by repeatedly hitting 0 sanity.", UnifiedMessage.messageType.INSANITY_STARTS, false);
                        }
                    }
                }
                else
                {
                    if (popMsg)
                    {
                        map.addUnifiedMessage(this, null, "Insanity", getFullName() + " has gone insane as their mind shatters. Their sanity returns to maximum. They can acquire a maximum of " + map.param.person_maxMadnessLevels.ToString() + " different obsessions due to madness over their lifetime by repeatedly hitting 0 sanity.", UnifiedMessage.messageType.INSANITY_STARTS, false);
                    }
                }
            }
            else
            {
                // Without a unit, GOLD, COMBAT, CRUEL and AMBITION are eligible unless already
                // extremely liked, and the pick always becomes an extreme like.
                List<int> tags = new List<int>();
                if (!extremeLikes.Contains(Tags.GOLD))
                {
                    tags.Add(Tags.GOLD);
                }
                if (!extremeLikes.Contains(Tags.COMBAT))
                {
                    tags.Add(Tags.COMBAT);
                }
                if (!extremeLikes.Contains(Tags.CRUEL))
                {
                    tags.Add(Tags.CRUEL);
                }
                if (!extremeLikes.Contains(Tags.AMBITION))
                {
                    tags.Add(Tags.AMBITION);
                }
                if (tags.Count > 0)
                {
                    int limit = Eleven.random.Next(tags.Count);
                    if (popMsg)
                    {
                        map.addUnifiedMessage(this, null, "Insanity", getFullName() + " has gone insane as their mind shatters, and is now obsessed with " + Tags.getName(tags[limit]) + ". Their sanity returns to maximum. They can acquire a maximum of " + map.param.person_maxMadnessLevels.ToString() + " different obsessions due to madness over their lifetime by repeatedly hitting 0 sanity.", UnifiedMessage.messageType.INSANITY_STARTS, false);
                    }
                    setPreference(tags[limit], 2);
                }
                else
                {
                    if (popMsg)
                    {
                        map.addUnifiedMessage(this, null, "Insanity", getFullName() + " has gone insane as their mind shatters. Their sanity returns to maximum. They can acquire a maximum of " + map.param.person_maxMadnessLevels.ToString() + " different obsessions due to madness over their lifetime by repeatedly hitting 0 sanity.", UnifiedMessage.messageType.INSANITY_STARTS, false);
                    }
                }
            }
        }

        /// <summary>
        /// Stores an item in a slot, or routes it to the player's trade screen for a commandable
        /// unit.
        /// </summary>
        public void gainItem(Item item, bool obligateHold = false)
        {
            if (unit != null)
            {
                // After burn-in and outside automatic play, a commandable unit gets the trade
                // popup and this call stores nothing itself.
                if (unit.isCommandable() && map.burnInComplete && map.automatic == false)
                {
                    ItemToWorldExchange exchange = new ItemToWorldExchange(map);
                    exchange.addItemToSet(item);
                    map.world.prefabStore.popItemTrade(this, exchange, "Swap Items");
                    return;
                }
            }

            // Unless holding is forced or the person is enthralled, an evil item whose level is
            // not LEVEL_NODROP is refused and nothing is stored.
            if (!obligateHold)
            {
                if (state != personState.enthralled)
                {
                    if (item.getLevel() != Item.LEVEL_NODROP)
                    {
                        if (item.getMorality() == Item.MORALITY_EVIL)
                        {
                           return;
                        }
                    }
                }
            }

            // Fills the first empty slot, else replaces the first slot holding a lower-level item.
            // Example: levels [2, 1, 3] receiving a level-2 item replace slot 1. When no slot
            // qualifies, the item is not kept.
            for (int n = 0; n < items.Length; n++)
            {
                if (items[n] == null)
                {
                    items[n] = item;
                    return;
                }
                else
                {
                    if (items[n].getLevel() < item.getLevel())
                    {
                        items[n] = item;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Falls back in order: unit location, ruled location, society capital, then map location
        /// 0.
        /// </summary>
        public Location getLocation()
        {
            if (unit != null)
            {
                return unit.location;
            }
            else if (rulerOf != -1)
            {
                return map.locations[rulerOf];
            }
            else if (society.getCapital() != null)
            {
                return society.getCapital();
            }
            return map.locations[0];
        }

        /// <summary>
        /// Brings threatEvaluations up to date in place and returns the same list. It holds one
        /// item per other live social group, scored by military balance, distance and diplomacy.
        /// </summary>
        public List<ThreatItem> processThreats()
        {
            List<ThreatItem> threats = threatEvaluations;
            List<ThreatItem> itemsToBeRemoved = new List<ThreatItem>();
            HashSet<SocialGroup> socialGroupsFound = new HashSet<SocialGroup>();

            // Every item is ticked, including those about to be removed. Items for vanished groups
            // or this person's own society are taken out after the loop, since the list cannot
            // change while it is being enumerated.
            foreach (ThreatItem k in threats)
            {
                if (k.group != null)
                {
                    if (k.group.isGone())
                    {
                        itemsToBeRemoved.Add(k);
                    }
                    else if (k.group == society)
                    {
                        itemsToBeRemoved.Add(k);
                    }
                    else
                    {
                        socialGroupsFound.Add(k.group);
                    }
                }
                k.turnTick();
            }
            foreach (ThreatItem k in itemsToBeRemoved)
            {
                threats.Remove(k);
            }

            // Any group with no item yet, other than this person's own society, gets a new
            // ThreatItem.
            foreach (SocialGroup sg in map.socialGroups)
            {
                if (!socialGroupsFound.Contains(sg))
                {
                    if (sg != society)
                    {
                        ThreatItem i = new ThreatItem(map, this);
                        i.group = sg;
                        threats.Add(i);
                    }
                }
            }
            // Example: their military 30 against ours 69 gives 30 / (1 + 69 + 30) = 0.3, before
            // threatBeforeTemporaryDread is added.
            foreach (ThreatItem s in threats)
            {
                s.threat = 0;
                s.threat = s.group.currentMilitary / (1 + society.currentMilitary + s.group.currentMilitary);
                s.threat += s.threatBeforeTemporaryDread;

                // Step distance plus 3, capped at 6: 0 steps divides by 3, 2 steps by 5, and 3 or
                // more by 6. Continuing the example at 1 step, 0.3 / 4 = 0.075.
                double distance = map.getStepDist(map.locations[rulerOf], s.group) + 3;
                if (distance > 5)
                {
                    distance = 6;
                }
                s.threat /= distance;

                // War keeps the full threat, alliance removes it, and any other state scales it by
                // (1 - status) / 2. A status of 0 halves it, so 0.075 becomes 0.0375.
                double internationalContext = 1;
                if (s.group is Society)
                {
                    DipRel rel = society.getRel(s.group);
                    if (rel.state == DipRel.dipState.war)
                    {
                        internationalContext = 1;
                    }
                    else if (rel.state == DipRel.dipState.alliance)
                    {
                        internationalContext = 0;
                    }
                    else
                    {
                        internationalContext = (1 - society.getRel(s.group).status) / 2;
                    }
                }
                s.threat *= internationalContext;

                // Temporary dread decays by the parameter factor after the threat is scored.
                s.temporaryDread *= map.param.threat_temporaryDreadDecay;
            }

            return threats;
        }

        /// <summary>
        /// Returns the item with the highest threat. Null comes back when no threat is above 0, and
        /// ties keep the earlier item.
        /// </summary>
        public ThreatItem getGreatestThreat()
        {
            threatEvaluations = processThreats();

            ThreatItem result = null;
            double maxThreat = 0;
            foreach (ThreatItem k in threatEvaluations)
            {
                if (k.threat > maxThreat)
                {
                    result = k;
                    maxThreat = k.threat;
                }
            }
            return result;
        }

        /// <summary>
        /// Chooses the first applicable title source, then adds house and madness decorations. A
        /// unit that defines the whole name short-circuits all of this.
        /// </summary>
        public string getFullName()
        {
            string prefix = "";
            if (unit != null)
            {
                // Such a unit's name, or a non-empty overrideName, is returned bare, with no
                // title, house or Mad prefix.
                if (unit.definesName())
                {
                    if (overrideName != null)
                    {
                        if (overrideName.Length > 0)
                        {
                            return overrideName;
                        }
                    }
                    return unit.getName();
                }
                if (unit.definesTitle())
                {
                    prefix = unit.getTitle(this) + " ";
                }
            }
            // Ruler titles depend on the ruled location: the society capital gives King or Queen,
            // another city Duke or Duchess, and anything else Baron or Baroness.
            if (prefix == "" && rulerOf != -1)
            {
                if (rulerOf == society.capital)
                {
                    if (isMale)
                    {
                        prefix = "King ";
                    }
                    else
                    {
                        prefix = "Queen ";
                    }
                }
                else if (map.locations[rulerOf].settlement is Set_City)
                {
                    if (isMale)
                    {
                        prefix = "Duke ";
                    }
                    else
                    {
                        prefix = "Duchess ";
                    }
                }
                else
                {
                    if (isMale)
                    {
                        prefix = "Baron ";
                    }
                    else
                    {
                        prefix = "Baroness ";
                    }
                }
            }
            // A PARENT who rules something and is the society's sovereign makes this person Prince
            // or Princess.
            if (prefix == "")
            {
                foreach (RelObj k in relations.Values)
                {
                    if (k.relation == RelObj.relType.PARENT)
                    {
                        if (map.persons[k.them].rulerOf != -1)
                        {
                            if (map.persons[k.them] == map.persons[k.them].society.getSovreign())
                            {
                                if (isMale)
                                {
                                    prefix = "Prince ";
                                }
                                else
                                {
                                    prefix = "Princess ";
                                }
                            }
                        }
                    }
                }
            }
            // Trait titles come last, and when several traits give one, the last trait in the list
            // wins.
            if (prefix == "")
            {
                foreach (Trait k in traits)
                {
                    if (k.getTitle(this) != null)
                    {
                        prefix = k.getTitle(this) + " ";
                    }
                }
            }

            // A custom name returns here with its prefix but without the house suffix or the Mad
            // prefix.
            if (overrideName != null)
            {
                if (overrideName.Length > 0)
                {
                    return prefix + overrideName;
                }
            }
            // A UAG unit with no other title is addressed as "Ser".
            if (prefix == "" && unit is UAG)
            {
                prefix = "Ser ";
            }

            string suffix = "";

            // The house name is appended only when the society type uses houses.
            if (house != null && society.socType.usesHouses())
            {
                suffix += " " + house.name;
            }
            // Insanity puts "Mad" ahead of any title, as in "Mad King" followed by the name.
            foreach (Trait k in traits)
            {
                if (k is T_Insane)
                {
                    return "Mad " + prefix + firstName + suffix;
                }
            }

            return prefix + firstName + suffix;
        }

        /// <summary>
        /// Throws on null rather than returning null, so callers must check the other person first.
        /// </summary>
        public RelObj getRelation(Person other)
        {
            if (other == null) { throw new NullReferenceException(); }
            return getRelation(other.index);
        }

        /// <summary>
        /// Returns null when no entry exists and never creates one.
        /// </summary>
        public RelObj getRelation(int other)
        {
            if (relations.ContainsKey(other))
            {
                return relations[other];
            }
            return null;
        }

        /// <summary>
        /// Creates and stores a new RelObj on first access, so even read-only callers grow the
        /// dictionary.
        /// </summary>
        public RelObj getRelationOrCreate(int other)
        {
            if (relations.ContainsKey(other))
            {
                return relations[other];
            }
            else
            {
                RelObj r = new RelObj(this, other);
                relations.Add(other, r);
                return r;
            }
        }

        /// <summary>
        /// Drops this person's side of the tie only; the other person keeps their entry.
        /// </summary>
        public void purgeRelObj(int other)
        {
            if (relations.ContainsKey(other))
            {
                relations.Remove(other);
            }
        }

        /// <summary>
        /// Clears the tag from whichever list holds it, then adds it to the list for weight -2, -1,
        /// 1 or 2. A weight of 0 just clears it. Example: a liked tag set to -2 ends up only in
        /// extremeHates.
        /// </summary>
        public void setPreference(int tag, int weight)
        {
            if (extremeHates.Contains(tag))
            {
                extremeHates.Remove(tag);
            }
            else if (hates.Contains(tag))
            {
                hates.Remove(tag);
            }
            else if (likes.Contains(tag))
            {
                likes.Remove(tag);
            }
            else if (extremeLikes.Contains(tag))
            {
                extremeLikes.Remove(tag);
            }

            if (weight == -2)
            {
                extremeHates.Add(tag);
            }
            if (weight == -1)
            {
                hates.Add(tag);
            }
            if (weight == 1)
            {
                likes.Add(tag);
            }
            if (weight == 2)
            {
                extremeLikes.Add(tag);
            }
        }

        /// <summary>
        /// Moves a tag one step up the ladder extreme hate, hate, neutral, like, extreme like. An
        /// extreme like stays where it is.
        /// </summary>
        public void boostPreference(int tag)
        {
            if (extremeHates.Contains(tag))
            {
                extremeHates.Remove(tag);
                hates.Add(tag);
            }
            else if (hates.Contains(tag))
            {
                hates.Remove(tag);
            }
            else if (likes.Contains(tag))
            {
                likes.Remove(tag);
                extremeLikes.Add(tag);
            }
            else
            {
                if(extremeLikes.Contains(tag)) { return; }
                likes.Add(tag);                
            }
        }

        /// <summary>
        /// Moves a tag one step down the same ladder. An extreme hate stays, so repeated calls
        /// saturate there.
        /// </summary>
        public void decreasePreference(int tag)
        {
            if (extremeLikes.Contains(tag))
            {
                extremeLikes.Remove(tag);
                likes.Add(tag);
            }
            else if (likes.Contains(tag))
            {
                likes.Remove(tag);
            }
            else if (hates.Contains(tag))
            {
                hates.Remove(tag);
                extremeHates.Add(tag);
            }
            else
            {
                if (extremeHates.Contains(tag)) { return; }
                hates.Add(tag);
            }
        }

        /// <summary>
        /// A trait of the same progression that is already held takes the new level, and the new
        /// trait object is not added, nor is its onAcquire run. Either way, assignedTo is set to
        /// this person.
        /// </summary>
        public void receiveTrait(Trait chosen)
        {
            bool hasOne = false;
            foreach (Trait k in traits)
            {
                if (k.isSameProgression(chosen))
                {
                    hasOne = true;
                    k.level = chosen.level;
                }
            }
            if (!hasOne)
            {
                traits.Add(chosen);
                chosen.onAcquire(this);
            }

            chosen.assignedTo = this;
        }

        /// <summary>
        /// Records the death, leaves the soul marker, notifies the killer's traits and vengeance,
        /// gives mourning to attached persons, fires death events and item hooks, then detaches the
        /// person from the game.
        /// </summary>
        public void die(string v, bool printMsg = true, object killer = null, bool printTurnMsg = true)
        {
            double msgSeverity = 0;
            bool logOnlyIfPlayerAffected = true;

            msgSeverity = MsgEvent.LEVEL_DARK_GREEN;

            turnOfDeath = map.turn;
            // Placed at getLocation before removal, while the ruled location is still known.
            if (hasSoul)
            {
                Property pr = new Pr_FallenHuman(getLocation(), this);
                getLocation().properties.Add(pr);
            }

            World.log(getFullName() + " dies " + v);
            if (printTurnMsg)
            {
                // The turn message uses importance 0.5 and the location's hex.
                map.turnMessages.Add(new MsgEvent(getFullName() + " dies! " + v, 0.5, logOnlyIfPlayerAffected, getLocation().hex));
            }
            if (printMsg)
            {
                map.addUnifiedMessage(this, null, "Death", getFullName() + " has died: " + v, UnifiedMessage.messageType.DEATH, false);
            }
            int killerIndex = -1;
            // A killer may be a Person or a Unit with a person. Either way its traits get onKill,
            // and its index flows into the mourning traits; handleVengeance runs for any non-null
            // killer.
            if (killer != null)
            {
                Person k = killer as Person;
                if (k != null)
                {
                    killerIndex = k.index;
                    foreach (Trait t in k.traits)
                    {
                        t.onKill(this);
                    }
                }
                Unit killerA = killer as Unit;
                if (killerA != null)
                {
                    if (killerA.person != null)
                    {
                        killerIndex = killerA.person.index;
                        foreach (Trait t in killerA.person.traits)
                        {
                            t.onKill(this);
                        }
                    }
                }
                handleVengeance(killer);
            }

            // Anyone not controlling a commandable unit who counts this person as close family, or
            // likes their tag at all, receives T_Mourning for person_mourningPeriod turns.
            foreach (Person p in map.persons)
            {
                if (p.unit != null)
                {
                    if (p.unit.isCommandable()) { continue; }
                }
                if (p.getRelation(index) != null && p.getRelation(index).isCloseFamily() || p.getPreferenceLevel(index + 10000) > 0)
                {
                    T_Mourning grieving = new T_Mourning(map.param.person_mourningPeriod, index, killerIndex);
                    p.receiveTrait(grieving);
                }
            }

            // DEATH events fire only after burn-in, when willTrigger accepts the context, and then
            // with the event's own probability.
            foreach (EventManager.ActiveEvent k in EventManager.events.Values)
            {
                EventContext context = EventContext.withPerson(map, this);
                if (k.type == EventData.Type.DEATH)
                {
                    if (map.burnInComplete && k.willTrigger(context))
                    {
                        if (Eleven.random.NextDouble() < k.data.probability)
                        {
                            map.world.prefabStore.popEvent(k.data, context);
                        }
                    }
                }
            }

            foreach (Item k in items)
            {
                if (k != null)
                {
                    k.onDeath(this);
                }
            }

            // Runs last, so all steps above still see the person as a ruler and a society member.
            removeFromGame(v);
        }

        /// <summary>
        /// Decides whether this person would accept the other being killed. Between two UA units
        /// the attack utility decides; otherwise the other's tags are scored as negatives, the
        /// attack reluctance parameter is added, and for an other UA also its menace scaled by (1 -
        /// shadow).
        /// </summary>
        private bool regardKillingAsJustified(Person other)
        {
            List<ReasonMsg> reasons = new List<ReasonMsg>();
            UA otherUnit = other.unit as UA;
            if (otherUnit != null)
            {
                UA thisUnit = unit as UA;
                if (thisUnit != null)
                {
                    if (thisUnit.getAttackUility(otherUnit, reasons, false)>0) 
                    {
                        return true;
                    }
                }
                else
                {
                    // Tags passed as negatives score liked tags against the killing and hated tags
                    // for it, so hating the victim pushes utility above 0.
                    double utility = getTagUtility(new int[] { }, other.getTags(), reasons);
                    utility += map.param.utility_UA_attackReluctance;
                    utility += otherUnit.menace * (1-shadow);
                    return utility > 0;
                }
            }
            else
            {
                double utility = getTagUtility(new int[] { }, other.getTags(), reasons);
                utility += map.param.utility_UA_attackReluctance;
                return utility > 0;
            }
            return false;
        }

        /// <summary>
        /// Picks one living avenger among heroes and city rulers attached to the dead person,
        /// weighted by attachment. Their reaction depends on whether the killer was a person or a
        /// monster.
        /// </summary>
        public void handleVengeance(object objKiller)
        {
            List<Person> vengeance = new List<Person>();
            List<double> vengeanceWeights = new List<double>();
            double vengeanceGlobalCapacity = 0;
            foreach (Person p in map.persons)
            {
                if (p.isDead) { continue; }
                if (p.shadow > 1) { continue; }
                if (p == objKiller) { continue; }
                if (p == this) { continue; }

                // Candidates must be a non-commandable UAG or the ruler of a city. Dead persons,
                // those with shadow above 1, the killer and the victim are skipped.
                if (!(p.unit is UAG && !p.unit.isCommandable()) 
                    &&                    
                    !(p.rulerOf != -1 && map.locations[p.rulerOf].settlement is Set_City))
                { 
                    continue; 
                }
                // Close family or an extreme like starts at weight 1.2, +1 for a UAG, divided by 3
                // if the candidate finds the killing justified, then times (1 - shadow). Example:
                // an unjustified UAG at shadow 0.5 gets 2.2 × 0.5 = 1.1.
                if (p.getPreferenceLevel(index + 10000) == 2 || (p.getRelation(this) != null && p.getRelation(index).isCloseFamily()))
                {
                    vengeance.Add(p);
                    double weight = 1.2;

                    if(p.unit is UAG) { weight += 1; }

                    if (p.regardKillingAsJustified(this)) { weight /= 3; }
                    weight *= (1 - p.shadow);

                    vengeanceGlobalCapacity += weight;
                    vengeanceWeights.Add(weight);
                }
                else if (p.getPreferenceLevel(index + 10000) == 1 || (p.getRelation(this) != null && p.getRelation(index).relation == RelObj.relType.OTHER_RELATIVE))
                {
                    vengeance.Add(p);
                    double weight = 0.2;
                    if (p.unit is UAG) { weight += 1; }
                    if (p.regardKillingAsJustified(this)) { weight /= 3; }
                    weight *= (1 - p.shadow);
                    vengeanceGlobalCapacity += weight;
                    vengeanceWeights.Add(weight);
                }
            }
            if (vengeance.Count == 0) { return; }

            Person chosenPerson = null;
            // Roulette pick: with weights [2.2, 0.4] the total is 2.6, and a roll of 0.5 gives
            // 1.3; subtracting 2.2 reaches 0 or below, so the first candidate is chosen.
            double selPos = Eleven.random.NextDouble() * vengeanceGlobalCapacity;
            int selIndex = 0;
            for (int n = 0; n < vengeanceWeights.Count; n++)
            {
                selPos -= vengeanceWeights[n];
                if (selPos <= 0)
                {
                    selIndex = n;
                    chosenPerson = vengeance[n];
                    break;
                }
            }
            if (chosenPerson == null) { return; }

            bool enrageVerified = chosenPerson.regardKillingAsJustified(this);
            Person personKiller = objKiller as Person;

            if (personKiller != null)
            {
                // A candidate who finds the killing justified accepts it with chance
                // person_pAcceptJustification, and only a message is sent.
                if (enrageVerified && Eleven.random.NextDouble() < map.param.person_pAcceptJustification)
                {
                    if (personKiller.unit is UAEN)
                    {
                        map.addUnifiedMessage(chosenPerson, personKiller, "Vengeance", chosenPerson.getName() + " has heard news that " + chosenPerson.getRelationClause(personKiller) + " killed " + chosenPerson.getRelationClause(this) + ". They will take grim satisfaction in this news, as they themselves would have killed them, given the chance. ", UnifiedMessage.messageType.VENGEANCE, true);
                    }
                    else
                    {
                        map.addUnifiedMessage(chosenPerson, personKiller, "Vengeance", chosenPerson.getName() + " has heard news that " + chosenPerson.getRelationClause(personKiller) + " killed " + chosenPerson.getRelationClause(this) + " but will not be seeking vengeance, as they consider the killing sadly justified, and might have chosen to kill them had they been given the opportunity", UnifiedMessage.messageType.VENGEANCE, true);
                    }
                }
                else
                {
                    // Path 0 appears three times out of four entries, or three of five once the
                    // vendetta path 2 is allowed. Path 2 needs the killer's house to differ from
                    // both the victim's and the avenger's, and the killer not to belong to the
                    // dark society.
                    List<int> vPaths = new List<int>();
                    vPaths.Add(0);
                    vPaths.Add(1);
                    vPaths.Add(0);
                    vPaths.Add(0);
                    if (personKiller.house != house && personKiller.house != chosenPerson.house && personKiller.society != map.soc_dark)
                    {
                        vPaths.Add(2);
                    }
                    
                    int shortTermFocusPath = vPaths[Eleven.random.Next(vPaths.Count)];
                    if (shortTermFocusPath == 0)
                    {
                        // Two steps down the ladder: a neutral view of the killer becomes a hate
                        // and then an extreme hate.
                        chosenPerson.decreasePreference(personKiller.index + 10000);
                        chosenPerson.decreasePreference(personKiller.index + 10000);
                        map.addUnifiedMessage(chosenPerson, personKiller, "Vengeance", chosenPerson.getName() + " holds the killing of " + chosenPerson.getRelationClause(this) + " to be entirely unjustified, and perhaps unforgivable, and will not easily forget the murder committed by " + chosenPerson.getRelationClause(personKiller), UnifiedMessage.messageType.VENGEANCE, true);

                    }
                    else if (shortTermFocusPath == 1)
                    {
                        // Reservoir pick among the killer's tags that the victim does not share
                        // and that the victim does not already hate extremely; the avenger then
                        // lowers their view of it one step.
                        int bestHatePoints = 0;
                        int bestHate = -1;
                        foreach (int k in personKiller.getTags())
                        {
                            if (getTags().Contains(k)) { continue; }
                            if (getPreferenceLevel(k) > -2)
                            {
                                bestHatePoints++;
                                if (Eleven.random.Next(bestHatePoints) == 0)
                                {
                                    bestHate = k;
                                }
                            }
                        }
                        if (bestHate != -1)
                        {
                            chosenPerson.decreasePreference(bestHate);
                            map.addUnifiedMessage(chosenPerson, personKiller, "Vengeance", "After " + chosenPerson.getRelationClause(this) + " was killed by " + chosenPerson.getRelationClause(personKiller) + ", " + chosenPerson.getName() + " has grown to hate " + Tags.getName(bestHate), UnifiedMessage.messageType.VENGEANCE, true);
                        }
                    }
                    else if (shortTermFocusPath == 2)
                    {
                        // Each living member of the avenger's house makes four downward steps on
                        // the killer's house tag, which saturates at extreme hate from any
                        // starting level.
                        foreach (Person p in map.persons)
                        {
                            if (p.isDead) { continue; }
                            if (p.house == chosenPerson.house)
                            {
                                for (int n = 0; n < 2; n++)
                                {
                                    p.decreasePreference(personKiller.house.index + 30000);
                                    p.decreasePreference(personKiller.house.index + 30000);
                                }
                            }
                        }
                        map.addUnifiedMessage(chosenPerson, personKiller, "Vendetta", "Following the killing of " + getName() + " by " + personKiller.getName() + ", the House of " + chosenPerson.house.name + ", following the urging of " + chosenPerson.getName() + ", has declared a vendetta against House " + personKiller.house.name + ", with all living members of House " + chosenPerson.house.name + " now harbouring deep resentment against that house.", UnifiedMessage.messageType.VENDETTA, true);

                    }
                }
            }
            else
            {
                // For a monster killer, the same random hate pick is drawn from the monster's
                // positive tags.
                UM monster = objKiller as UM;
                if (monster != null)
                {
                    int bestHatePoints = 0;
                    int bestHate = -1;
                    foreach (int k in monster.getPositiveTags())
                    {
                        if (getTags().Contains(k)) { continue; }
                        if (getPreferenceLevel(k) > -2)
                        {
                            bestHatePoints++;
                            if (Eleven.random.Next(bestHatePoints) == 0)
                            {
                                bestHate = k;
                            }
                        }
                    }
                    if (bestHate != -1)
                    {
                        chosenPerson.decreasePreference(bestHate);
                        map.addUnifiedMessage(chosenPerson, monster, "Vengeance", "After " + chosenPerson.getRelationClause(this) + " was killed by " + monster.getName() + ", " + chosenPerson.getName() + " has grown to hate " + Tags.getName(bestHate), UnifiedMessage.messageType.VENGEANCE);
                    }
                }
            }
        }

        /// <summary>
        /// After a monster destroys this person's hometown, one random positive monster tag, not
        /// shared and not already extremely hated, becomes an extreme hate outright through
        /// setPreference.
        /// </summary>
        public void handleTownVengeance(object killer)
        {
            UM monster = killer as UM;
            if (monster != null)
            {
                int bestHatePoints = 0;
                int bestHate = -1;
                foreach (int k in monster.getPositiveTags())
                {
                    if (getTags().Contains(k)) { continue; }
                    if (getPreferenceLevel(k) > -2)
                    {
                        bestHatePoints++;
                        if (Eleven.random.Next(bestHatePoints) == 0)
                        {
                            bestHate = k;
                        }
                    }
                }
                if (bestHate != -1)
                {
                    setPreference(bestHate, -2);
                    map.addUnifiedMessage(this, killer, "Vengeance", "Following the destruction of their hometown by " + monster.getName() + ", " + getName() + " has gained a deep-seated hatred for " + Tags.getName(bestHate), UnifiedMessage.messageType.VENGEANCE_FOR_HOMETOWN);
                }
            }
        }

        /// <summary>
        /// Detaches the person without deleting them: clears UI selection, rulership and
        /// enthrallment, drops their index from the society and marks them dead. map.persons is
        /// left untouched here, so indexes held elsewhere still resolve.
        /// </summary>
        public void removeFromGame(string v)
        {
            World.log(v);
            if (GraphicalMap.selectedUnit != null && GraphicalMap.selectedUnit.person == this) { GraphicalMap.selectedUnit = null; }
            if (rulerOf != -1)
            {
                var l = map.locations[rulerOf].settlement as SettlementHuman;
                if (l != null)
                {
                    // Rulership is cleared only if the settlement still names this person as its
                    // ruler.
                    if (l.ruler == this)
                    {
                        l.ruler = null;
                    }
                }
            }
            society.people.Remove(index);
            isDead = true;
            if (this == map.overmind.enthralled)
            {
                map.overmind.enthralled = null;
            }
        }

        /// <summary>
        /// A loaded mod image takes priority. An out-of-range portrait index is caught and logged,
        /// and portrait 0 of the same gender is used instead.
        /// </summary>
        public Sprite getPortrait()
        {
            if (customGraphics != null)
            {
                if (EventManager.loadedModImages.ContainsKey(customGraphics))
                {
                    return EventManager.loadedModImages[customGraphics];
                }
            }
            if (isMale)
            {
                try
                {
                    return map.world.textureStore.portraits_m[portraitIndex];
                }
                catch
                {
                    World.log("Failed to find face " + portraitIndex.ToString());
                    return map.world.textureStore.portraits_m[0];
                }
            }
            else
            {
                try
                {
                    return map.world.textureStore.portraits_f[portraitIndex];
                }
                catch
                {
                    World.log("Failed to find face " + portraitIndex.ToString());
                    return map.world.textureStore.portraits_f[0];
                }
            }
        }

        /// <summary>
        /// The house background is indexed by house.background; persons with no house get the
        /// standard back.
        /// </summary>
        public Sprite getBackground()
        {
            if (house != null)
            {
                return map.world.textureStore.houseBackgrounds[house.background];
            }
            return map.world.iconStore.standardBack;
        }

        /// <summary>
        /// Base stat plus trait changes, item bonuses and, for UA units, every minion trait's
        /// contribution, clamped at 0. The other three getStat methods follow the same pattern.
        /// </summary>
        public int getStatMight()
        {
            int result = stat_might;
            foreach (Trait k in traits)
            {
                result += k.getMightChange();
            }
            foreach (Item item in items)
            {
                if (item != null)
                {
                    result += item.getMightBonus();
                }
            }
            if(unit != null)
            {
                UA uaTest = unit as UA;
                if (uaTest != null)
                {
                    foreach (Minion k in uaTest.minions)
                    {
                        if (k != null)
                        {
                            foreach (MinionTrait t in k.traits)
                            {
                                result += t.getStatMight(uaTest, k);
                            }
                        }
                    }
                }
            }

            // The clamp applies to the final sum only; a large negative trait can hide positive
            // item bonuses without lowering the total below 0.
            if (result < 0) { result = 0; }
            return result;
        }

        public int getStatLore()
        {
            int result = stat_lore;
            foreach (Trait k in traits)
            {
                result += k.getLoreChange();
            }
            foreach (Item item in items)
            {
                if (item != null)
                {
                    result += item.getLoreBonus();
                }
            }

            if (unit != null)
            {
                UA uaTest = unit as UA;
                if (uaTest != null)
                {
                    foreach (Minion k in uaTest.minions)
                    {
                        if (k != null)
                        {
                            foreach (MinionTrait t in k.traits)
                            {
                                result += t.getStatLore(uaTest, k);
                            }
                        }
                    }
                }
            }

            if (result < 0) { result = 0; }
            return result;
        }

        public int getStatIntrigue()
        {
            int result = stat_intrigue;
            foreach (Trait k in traits)
            {
                result += k.getIntrigueChange();
            }
            foreach (Item item in items)
            {
                if (item != null)
                {
                    result += item.getIntrigueBonus();
                }
            }

            if (unit != null)
            {
                UA uaTest = unit as UA;
                if (uaTest != null)
                {
                    foreach (Minion k in uaTest.minions)
                    {
                        if (k != null)
                        {
                            foreach (MinionTrait t in k.traits)
                            {
                                result += t.getStatIntrigue(uaTest, k);
                            }
                        }
                    }
                }
            }

            if (result < 0) { result = 0; }

            return result;
        }

        public int getStatCommand()
        {
            int result = stat_command;
            foreach (Trait k in traits)
            {
                result += k.getCommandChange();
            }
            foreach (Item item in items)
            {
                if (item != null)
                {
                    result += item.getCommandBonus();
                }
            }
            if (unit != null)
            {
                UA uaTest = unit as UA;
                if (uaTest != null)
                {
                    foreach (Minion k in uaTest.minions)
                    {
                        if (k != null)
                        {
                            foreach (MinionTrait t in k.traits)
                            {
                                result += t.getStatCommand(uaTest, k);
                            }
                        }
                    }
                }
            }

            if (result < 0) { result = 0; }

            return result;
        }

        /// <summary>
        /// True when flagged directly or when the ruled location is watched.
        /// </summary>
        public bool isWatched()
        {
            if (watched) { return true; }
            if (rulerOf != -1)
            {
                if (map.locations[rulerOf].isWatched) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Scores tags against this person's preferences: tags in tagsPos add for likes and
        /// subtract for hates, and tags in tagsNeg do the reverse. Person tags with no preference
        /// fall back to family ties. Example: a liked tag in tagsPos and an extremely hated one in
        /// tagsNeg give FromLiking + FromExtremeLiking.
        /// </summary>
        public double getTagUtility(int[] tagsPos, int[] tagsNeg, List<ReasonMsg> reasons)
        {
            double result = 0;
            foreach (int k in tagsPos)
            {
                if (likes.Contains(k))
                {
                    double increment = map.param.utility_person_FromLiking;
                    result += increment; 
                    if (reasons != null)
                    {
                        reasons.Add(new ReasonMsg("Preference: " + Tags.getName(k), increment));
                    }
                }
                else if (extremeLikes.Contains(k))
                {
                    double increment = map.param.utility_person_FromExtremeLiking;
                    result += increment; 
                    if (reasons != null)
                    {
                        reasons.Add(new ReasonMsg("Obsession: " + Tags.getName(k), increment));
                    }
                }
                else if (hates.Contains(k))
                {
                    double increment = -map.param.utility_person_FromLiking;
                    result += increment; 
                    if (reasons != null)
                    {
                        reasons.Add(new ReasonMsg("Dislike: " + Tags.getName(k), increment));
                    }
                }
                else if (extremeHates.Contains(k))
                {
                    double increment = -map.param.utility_person_FromExtremeLiking;
                    result += increment;
                    if (reasons != null)
                    {
                        reasons.Add(new ReasonMsg("Hate: " + Tags.getName(k), increment));
                    }
                }
                else
                {
                    // Range 10000..19999 marks a person tag, and subtracting 10000 recovers the
                    // index used in relations.
                    if (k >= 10000 && k < 20000)
                    {
                        if (relations.ContainsKey(k - 10000))
                        {
                            RelObj rel = relations[k - 10000];
                            if (rel.isCloseFamily())
                            {
                                result += map.param.utility_person_closeFamily;
                                if (reasons != null)
                                {
                                    reasons.Add(new ReasonMsg("Close Family", map.param.utility_person_closeFamily));
                                }
                            }
                            else if (rel.relation == RelObj.relType.OTHER_RELATIVE)
                            {
                                result += map.param.utility_person_otherFamily;
                                if (reasons != null)
                                {
                                    reasons.Add(new ReasonMsg("Distant Family", map.param.utility_person_otherFamily));
                                }
                            }
                        }
                    }
                }
            }
            // Mirror of the positive pass with every sign flipped, including the family terms.
            foreach (int k in tagsNeg)
            {
                if (likes.Contains(k))
                {
                    double increment = -map.param.utility_person_FromLiking;
                    result += increment; 
                    if (reasons != null)
                    {
                        reasons.Add(new ReasonMsg("Preference: " + Tags.getName(k), increment));
                    }
                }
                else if (extremeLikes.Contains(k))
                {
                    double increment = -map.param.utility_person_FromExtremeLiking;
                    result += increment; 
                    if (reasons != null)
                    {
                        reasons.Add(new ReasonMsg("Obsession: " + Tags.getName(k), increment));
                    }
                }
                else if (hates.Contains(k))
                {
                    double increment = map.param.utility_person_FromLiking;
                    result += increment; 
                    if (reasons != null)
                    {
                        reasons.Add(new ReasonMsg("Dislike: " + Tags.getName(k), increment));
                    }
                }
                else if (extremeHates.Contains(k))
                {
                    double increment = map.param.utility_person_FromExtremeLiking;
                    result += increment;
                    if (reasons != null)
                    {
                        reasons.Add(new ReasonMsg("Hate: " + Tags.getName(k), increment));
                    }
                }
                else
                {
                    if (k >= 10000 && k < 20000)
                    {
                        if (relations.ContainsKey(k - 10000))
                        {
                            RelObj rel = relations[k - 10000];
                            if (rel.isCloseFamily())
                            {
                                result += -map.param.utility_person_closeFamily;
                                if (reasons != null)
                                {
                                    reasons.Add(new ReasonMsg("Close Family", -map.param.utility_person_closeFamily));
                                }
                            }
                            else if (rel.relation == RelObj.relType.OTHER_RELATIVE)
                            {
                                result += -map.param.utility_person_otherFamily;
                                if (reasons != null)
                                {
                                    reasons.Add(new ReasonMsg("Distant Family", -map.param.utility_person_otherFamily));
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same mapping as getPreferenceLevel: -2, -1, 1 or 2 by list membership, 0 when the tag is
        /// in none.
        /// </summary>
        public int getTagRanking(int tag)
        {
            if (extremeHates.Contains(tag))
            {
                return -2;
            }
            if (hates.Contains(tag))
            {
                return -1;
            }
            if (likes.Contains(tag))
            {
                return 1;
            }
            if (extremeLikes.Contains(tag))
            {
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// Applies item modifiers, doubles the total for the chosen one, zeroes XP at the level cap
        /// for non-UAE units, then levels up as often as XP allows.
        /// </summary>
        public void receiveXP(int amount)
        {
            foreach (Item k in items)
            {
                if (k != null)
                {
                    // Each item's modifier sees the amount as already changed by earlier items, so
                    // item order can change the total.
                    amount += k.getXPModifier(this, amount);
                }
            }
            if (unit == map.awarenessManager.getChosenOne())
            {
                amount *= 2;
                XP += amount;
                if (!(unit is UAE))
                {
                    // The chosen one's cap is twice heroLevelCap. At or above the cap, XP is reset
                    // to 0, so no further levels follow.
                    if (level >= map.awarenessManager.heroLevelCap()*2)
                    {
                        XP = 0;
                    }
                }
            }
            else
            {
                XP += amount;
                if (!(unit is UAE))
                {
                    if (level >= map.awarenessManager.heroLevelCap())
                    {
                        XP = 0;
                    }
                }
            }
            // Example: starting at level 0 with 128 needed, 300 XP gives level 1 with 172 left
            // over and 192 needed next; 172 < 192, so the loop stops.
            while (XP >= XPForNextLevel)
            {
                XP -= XPForNextLevel;
                level++;
                XPForNextLevel = (int)(XPForNextLevel * 1.5); 
                levelUp();
            }
        }

        /// <summary>
        /// Drains XP and loses a level each time it goes negative, costing one random base stat
        /// point each time, with no stat dropping below 1. At level 0 both XP and level clamp to 0.
        /// </summary>
        public void loseXP(int amount)
        {
            XP -= amount;
            while (XP < 0)
            {
                if (level <= 0)
                {
                    XP = 0;
                    level = 0;
                    break;
                }
                // Division truncates, so 192 returns to 128 and 288 to 192. Each level lost posts
                // its own message.
                XPForNextLevel = (int)(XPForNextLevel / 1.5); 
                XP += XPForNextLevel;
                level--;

                int randput = Eleven.random.Next(4);
                if (randput == 0)
                {
                    if (stat_command > 1)
                    {
                        stat_command--;
                    }
                }
                if (randput == 1)
                {
                    if (stat_intrigue > 1)
                    {
                        stat_intrigue--;
                    }
                }
                if (randput == 2)
                {
                    if (stat_lore > 1)
                    {
                        stat_lore--;
                    }
                }
                if (randput == 3)
                {
                    if (stat_might > 1)
                    {
                        stat_might--;
                    }
                }
                map.addUnifiedMessage(this, null, "Level Loss", getName() + " loses a level, as their experienced was drained, losing them a stat point, and dropping them to level "+ level.ToString(), UnifiedMessage.messageType.PERSON_LOSES_LEVEL);
            }
        }

        /// <summary>
        /// Each level grants one skill point and one point each of current and maximum HP for a
        /// unit. UAE units are also healed to full.
        /// </summary>
        public void levelUp()
        {
            skillPoints += 1;
            if (unit != null)
            {
                unit.hp++;
                unit.maxHp++;
                if (unit is UAE)
                {
                    if (unit.hp < unit.maxHp)
                    {
                        unit.hp = unit.maxHp;
                    }
                }
            }
        }

        /// <summary>
        /// Lists are checked from extreme hate to extreme like, and a tag in none returns 0.
        /// </summary>
        public int getPreferenceLevel(int tag)
        {
            if (extremeHates.Contains(tag))
            {
                return -2;
            }
            if (hates.Contains(tag))
            {
                return -1;
            }
            if (likes.Contains(tag))
            {
                return 1;
            }
            if (extremeLikes.Contains(tag))
            {
                return 2;
            }
            return 0;
        }

        public Item[] getItems()
        {
            return items;
        }

        public double getGold()
        {
            return gold;
        }

        /// <summary>
        /// Gold never goes below 0; any overdraft is simply lost.
        /// </summary>
        public void addGold(int delta)
        {
            gold += delta;
            if (gold < 0) { gold = 0; }
        }

        /// <summary>
        /// Shifts slots left with wraparound: [a, b, c] becomes [b, c, a].
        /// </summary>
        public void rotateItems()
        {
            Item k = items[0];

            for (int n = 0; n < items.Length - 1; n++)
            {
                items[n] = items[n + 1];
            }
            items[items.Length - 1] = k;
        }

        /// <summary>
        /// Shifts slots right with wraparound: [a, b, c] becomes [c, a, b].
        /// </summary>
        public void rotateItemsReversed()
        {
            Item k = items[items.Length - 1];

            for (int n = 0; n < items.Length - 1; n++)
            {
                items[items.Length - 1 - n] = items[items.Length - 2 - n];
            }
            items[0] = k;
        }

        /// <summary>
        /// Empties all four preference lists; relations are kept.
        /// </summary>
        public void clearAllPreferences()
        {
            likes.Clear();
            hates.Clear();
            extremeHates.Clear();
            extremeLikes.Clear();
        }

        /// <summary>
        /// Removes the item in slot 0 without moving the other slots.
        /// </summary>
        public void nullTopItem()
        {
            items[0] = null;
        }

        public void setTopItem(Item item)
        {
            items[0] = item;
        }
         

        /// <summary>
        /// Same as getFullName, so titles and the Mad prefix appear wherever this is used.
        /// </summary>
        public string getName()
        {
            return getFullName();
        }

        /// <summary>
        /// Prefers the unit's portrait layers when a unit exists, otherwise falls back to the
        /// person's own portrait and background.
        /// </summary>
        public Sprite getIconFore()
        {
            if (unit != null)
            {
                return unit.getPortraitForeground();
            }
            return getPortrait();
        }

        public Sprite getIconBack()
        {
            if (unit != null)
            {
                return unit.getPortraitBackground();
            }
            return getBackground();
        }

        public void endTrading()
        {

        }
    }
}
