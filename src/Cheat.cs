/*
 * Interprets one console debug command by testing the string against a long run of independent if
 * blocks, each of which edits live game state directly. Most blocks act on the current selection
 * held in the static GraphicalMap.selectedUnit and GraphicalMap.selectedHex, so a unit or hex must
 * be selected before issuing commands that use it. Commands that carry a number take it from the
 * second space-separated token. A UI data refresh through checkData follows almost all blocks, and
 * the static storedPathPoint keeps state between calls so the "path" command works over two or
 * more calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Code
{
    //Provides the ability to debug the map using console inputs
    public class Cheat
    {
        public static bool controlAll = false;

        //path find
        public static Location storedPathPoint;

        /// <summary>
        /// Entry point for one console command. Blocks compare the whole string with == (exact and
        /// case-sensitive) or, for commands carrying a number, with StartsWith. Blocks are not
        /// chained with else, so every block is tested in turn. Most state comes from the map
        /// argument, but several blocks reach the game through World.self or World.staticMap
        /// instead.
        /// </summary>
        public static void takeCommand(Map map,string command)
        {
            // Every command is logged before matching, including strings that match no block.
            World.log("cheat command registered: " + command);
            // Sets the overmind's power and enthrallment counts to fixed values rather than adding
            // to them, so repeating the command does not stack.
            if (command == "power") {
                map.overmind.power = 1024;
                map.overmind.availableEnthrallments = 128;
            }
            // Saves to a fixed file name; 'testload' reads the same name back, so the two commands
            // form a round trip.
            if (command == "testsave") {
                map.world.save("testSave.sv",true);
            }
            if (command == "testload") {
                map.world.load("testSave.sv");
            }
            // Toggles endless mode and shows the new value in a popup.
            if (command == "endless") {
                map.opt_endless = !map.opt_endless;
                World.self.prefabStore.popMsg("Endless set to "+World.self.map.opt_endless,true, false);
            }
            // Message display is kept the inverse of automatic mode: turning automatic on silences
            // messages, and turning it off restores them. 'silence' toggles the same
            // displayMessages flag on its own.
            if (command == "automatic") {
                map.automatic = !map.automatic;
                World.self.prefabStore.popMsg("Automatic set to "+World.self.map.automatic,true, false);
                World.self.displayMessages = !map.automatic;
            }
            // Builds a cast selector for the god's first power, so the powers list needs at least
            // one entry.
            if (command == "testCast") {
                World.self.selector = new Sel_CastPower(World.self, World.self.map.overmind.god.powers[0]);
            }
            // Spawns a ghast for a newly made person in the dark society at the selected hex. Like
            // every spawn in this method, the unit is added both to its location's units and to
            // map.units, and the two lists stay in step only if both adds happen.
            if (command == "ghast") {
                Location loc = GraphicalMap.selectedHex.location;
                Person p = new Person(map.soc_dark, null);
                UAEN_Ghast g = new UAEN_Ghast(loc, map.soc_dark, p);
                g.location.units.Add(g);
                map.units.Add(g);
            }
            // Same spawn pattern as 'ghast', with 100 passed straight to the constructor.
            if (command == "ravenous") {
                Location loc = GraphicalMap.selectedHex.location;
                UM_RavenousDead g = new UM_RavenousDead(loc, map.soc_dark,100);
                g.location.units.Add(g);
                map.units.Add(g);
            }
            if (command == "silence") {
                World.self.displayMessages = !World.self.displayMessages;
            }
            // With an agent selected, only that agent's person gets full shadow. Otherwise both
            // the selected hex's settlement and its person do. 'halfshadow' repeats this with 0.5.
            if (command == "shadow") {
                Unit u = GraphicalMap.selectedUnit;
                UA ua = u as UA;
                if (ua != null) {
                    ua.person.shadow = 1;
                }else {
                    GraphicalMap.selectedHex.location.settlement.shadow = 1;
                    GraphicalMap.selectedHex.location.person().shadow = 1;
                }
            }
            if (command == "halfshadow") {
                Unit u = GraphicalMap.selectedUnit;
                UA ua = u as UA;
                if (ua != null) {
                    ua.person.shadow = 0.5;
                }else {
                    GraphicalMap.selectedHex.location.settlement.shadow = 0.5;
                    GraphicalMap.selectedHex.location.person().shadow = 0.5;
                }
            }
            // Walks the locations recorded for the selected hex's social group last turn. Only
            // human settlements change, and a ruler is shadowed only when one is present.
            if (command == "nationShadow") {
                foreach (Location l in GraphicalMap.selectedHex.location.soc.lastTurnLocs) {
                    SettlementHuman set = l.settlement as SettlementHuman;
                    if (set != null) {
                        set.shadow = 1;
                        if (set.ruler != null) {
                            set.ruler.shadow = 1;
                        }
                    }
                }
            }

            // Adds plague at the selected location, using the starting charge from map parameters
            // and 'cheat' as the source label.
            if (command == "plague") {
                Property.addToProperty("cheat", Property.standardProperties.PLAGUE, map.param.ch_startPlagueCharge, GraphicalMap.selectedHex.location);
            }

            if (command == "music") {
                map.world.ui.uiMusic.playTest();
            }

            // Adds the playback panel as a UI blocker, reached through World.staticMap rather than
            // the map argument.
            if (command == "playback") {
                World.staticMap.world.ui.addBlocker(World.staticMap.world.prefabStore.getPlayback(World.staticMap.world, World.staticMap).gameObject);
            }

            if (command == "keys") {
                World.staticMap.world.prefabStore.popKeybinds();
            }

            // The curse goes on the house of the selected unit's person, or of the selected
            // location's person when no unit is selected. 'throughTheirEyes' and 'wastingSouls'
            // follow the same rule with their own curses.
            if (command == "fishCurse") {
                if (GraphicalMap.selectedUnit != null) {
                    GraphicalMap.selectedUnit.person.house.curses.Add(new Curse_DeepOne());
                }else {
                    GraphicalMap.selectedHex.location.person().house.curses.Add(new Curse_DeepOne());
                }
            }

            if (command == "throughTheirEyes") {
                if (GraphicalMap.selectedUnit != null) {
                    GraphicalMap.selectedUnit.person.house.curses.Add(new Curse_ThroughTheirEyes());
                }else {
                    GraphicalMap.selectedHex.location.person().house.curses.Add(new Curse_ThroughTheirEyes());
                }
            }

            if (command == "wastingSouls") {
                if (GraphicalMap.selectedUnit != null) {
                    GraphicalMap.selectedUnit.person.house.curses.Add(new Curse_WastingSouls());
                }else {
                    GraphicalMap.selectedHex.location.person().house.curses.Add(new Curse_WastingSouls());
                }
            }

            // Sets control to 100 on every primal font among the selected settlement's
            // subsettlements; the type test skips all other subsettlements.
            if (command == "controlFont") {
                foreach (Subsettlement s in GraphicalMap.selectedHex.location.settlement.subs) {
                    Sub_Wonder_PrimalFont f = s as Sub_Wonder_PrimalFont;
                    if (f != null) {
                        f.control = 100;
                    }
                }
            }

            // 'xp 50' splits into ['xp','50'] and gives 50 XP to the selected unit's person. The
            // second token must parse as an int.
            if (command.StartsWith("xp ")) {
                string[] split = command.Split(' ');
                int xp = int.Parse(split[1]);
                GraphicalMap.selectedUnit.person.receiveXP(xp);
            }

            if (command == "100") {
                World.staticMap.world.b100Turns();
            }

            // 'political 20' adds 20 political instability at the selected location through the
            // single-shot property helper. The local named xp holds only the parsed amount.
            if (command.StartsWith("political ")) {
                string[] split = command.Split(' ');
                int xp = int.Parse(split[1]);
                Property.addToPropertySingleShot("Cheats", Property.standardProperties.POLITICAL_INSTABILITY, xp, GraphicalMap.selectedHex.location);
            }

            if (command == "resetSteamAchievements") {
                World.staticMap.world.prefabStore.popMsg("All steam achievements reset");
            }

            // Lowers the orc-tag preference of the selected unit's person, or of the location's
            // person when no unit is selected.
            if (command == "hateOrc") {
                if (GraphicalMap.selectedUnit != null) {
                    GraphicalMap.selectedUnit.person.decreasePreference(Tags.ORC);
                }else {
                    GraphicalMap.selectedHex.location.person().decreasePreference(Tags.ORC);
                }
            }

            // Passes -1 to goInsane; 'testmad n' uses the same person choice but passes a chosen
            // amount.
            if (command == "insanity") {
                if (GraphicalMap.selectedUnit != null) {
                    GraphicalMap.selectedUnit.person.goInsane(-1);
                }else {
                    GraphicalMap.selectedHex.location.person().goInsane(-1);
                }
            }

            // If the person already has a geomancy mastery trait, its level rises by one and
            // return leaves takeCommand at once. That skips every later block, including the
            // checkData refresh near the end. Only when no such trait exists is a new one
            // received. 'necromancer' and 'blood' do the same with their own mastery traits.
            if (command == "geomancer") {
                if(GraphicalMap.selectedUnit != null) {
                    foreach(Trait trait in GraphicalMap.selectedUnit.person.traits) {
                        T_MasteryGeomancy msg = trait as T_MasteryGeomancy;
                        if (msg != null) {
                            msg.level += 1;
                            return;
                        }
                    }
                    T_MasteryGeomancy newTrait = new T_MasteryGeomancy();
                    GraphicalMap.selectedUnit.person.receiveTrait(newTrait);
                }
            }

            // Every location that has a settlement is ruined, with 'Console' given as the cause.
            if (command == "destroyAll") {
                foreach (Location l in map.locations) {
                    if (l.settlement != null) {
                        l.settlement.fallIntoRuin("Console",null);
                    }
                }
            }

            if (command == "necromancer") {
                if(GraphicalMap.selectedUnit != null) {
                    foreach(Trait trait in GraphicalMap.selectedUnit.person.traits) {
                        T_MasteryDeath msg = trait as T_MasteryDeath;
                        if (msg != null) {
                            msg.level += 1;
                            return;
                        }
                    }
                    T_MasteryDeath newTrait = new T_MasteryDeath();
                    GraphicalMap.selectedUnit.person.receiveTrait(newTrait);
                }
            }

            //orc camp, set specialism
            if (command == "orctype1") {
                //location
                {
                    // 'orctype1' to 'orctype5' each write their digit as the camp's specialism. A
                    // selected settlement that is not an orc camp is left alone.
                    Settlement settlement = GraphicalMap.selectedHex.location.settlement;
                    Set_OrcCamp camp = settlement as Set_OrcCamp;
                    if (camp != null) {
                        camp.specialism = 1;
                    }
                }
            }
            if (command == "orctype2") {
                //location
                {
                    Settlement settlement = GraphicalMap.selectedHex.location.settlement;
                    Set_OrcCamp camp = settlement as Set_OrcCamp;
                    if (camp != null) {
                        camp.specialism = 2;
                    }
                }
            }
            if (command == "orctype3") {
                //location
                {
                    Settlement settlement = GraphicalMap.selectedHex.location.settlement;
                    Set_OrcCamp camp = settlement as Set_OrcCamp;
                    if (camp != null) {
                        camp.specialism = 3;
                    }
                }
            }
            if (command == "orctype4") {
                //location
                {
                    Settlement settlement = GraphicalMap.selectedHex.location.settlement;
                    Set_OrcCamp camp = settlement as Set_OrcCamp;
                    if (camp != null) {
                        camp.specialism = 4;
                    }
                }
            }
            if (command == "orctype5") {
                //location
                {
                    Settlement settlement = GraphicalMap.selectedHex.location.settlement;
                    Set_OrcCamp camp = settlement as Set_OrcCamp;
                    if (camp != null) {
                        camp.specialism = 5;
                    }
                }
            }

            // The fixed test string is split on '/' into nine fields in constructor order: key,
            // name, might 0, courage 4, campaign 8, magic 16, duration 32, icon and event target.
            // The finished challenge is appended to the selected settlement's custom challenges.
            if (command == "testCustomChallenge") {
                //string key, string name, int might, int courage, int campaign, int magic, int duration, string icon, string eventTarget
                string test = "customChallenge/description of custom challenge/0/4/8/16/32/default.icon_daughter_shadow.png/anw.postEventTest";
                string[] split = test.Split('/');
                string key = split[0];
                string name = split[1];
                int might = int.Parse(split[2]);
                int courage = int.Parse(split[3]);
                int campaign = int.Parse(split[4]);
                int magic = int.Parse(split[5]);
                int duration = int.Parse(split[6]);
                string icon = split[7];
                string eventTarget = split[8];
                Location location = GraphicalMap.selectedHex.location;
                Ch_EventCustom ch = new Ch_EventCustom(location,key,name,might,courage,campaign,magic,duration,icon,eventTarget);
                location.settlement.customChallenges.Add(ch);
            }

            // Switches to windowed mode at 80% of the current resolution, truncated to int, so
            // 1920x1080 becomes 1536x864.
            if (command == "windowedMode") {
                Screen.fullScreenMode = FullScreenMode.Windowed;
                Screen.SetResolution((int)(Screen.currentResolution.width*0.8),(int)(Screen.currentResolution.height*0.8),false);
            }

            if (command == "blood") {
                if(GraphicalMap.selectedUnit != null) {
                    foreach(Trait trait in GraphicalMap.selectedUnit.person.traits) {
                        T_MasteryBlood msg = trait as T_MasteryBlood;
                        if (msg != null) {
                            msg.level += 1;
                            return;
                        }
                    }
                    T_MasteryBlood newTrait = new T_MasteryBlood();
                    GraphicalMap.selectedUnit.person.receiveTrait(newTrait);
                }
            }

            // Attaches a new madness-effect property to the selected location.
            if (command == "madout") {
                //location
                {
                    Location loc = GraphicalMap.selectedHex.location;
                    Pr_MadnessEffect pr = new Pr_MadnessEffect(loc);
                    loc.properties.Add(pr);
                }
            }

            // Each UAG unit gets goInsane(-1) three times in a row; other unit types are skipped.
            if (command == "massInsanity") {
                foreach (Unit u in map.units) {
                    if (u is UAG) {
                        for (int k = 0; k < 3; k++) {
                            u.person.goInsane(-1);
                        }
                    }
                }
            }

            // Picks one of the local person's tags at random and makes the selected agent dislike
            // it. Next(Length) yields an index from 0 to Length-1. Nothing happens if no person is
            // present at the agent's location.
            if (command == "hateLocalLord") {
                Unit u2 = GraphicalMap.selectedUnit;
                UA ua = u2 as UA;
                if (ua != null) {
                    if (ua.location.person() != null) {
                        int tag = ua.location.person().getTags()[Eleven.random.Next(ua.location.person().getTags().Length)];
                        ua.person.decreasePreference(tag);
                    }
                }
            }

            // For every agent standing where a person lives, three kinds of dislike are seeded.
            // The agent dislikes a random tag of the local person. The local person dislikes a
            // random tag of the agent. The local person also dislikes one random tag of each
            // neighbouring location's person.
            if (command == "massDisdain") { //make everyone hate each other
                foreach (Unit u in map.units) {
                    UA ua = u as UA;
                    if (ua != null) {
                        if (ua.location.person() != null) {
                            int tag = ua.location.person().getTags()[Eleven.random.Next(ua.location.person().getTags().Length)];
                            ua.person.decreasePreference(tag);

                            tag = ua.person.getTags()[Eleven.random.Next(ua.person.getTags().Length)];
                            ua.location.person().decreasePreference(tag);
                            foreach (Location l in ua.location.getNeighbours()) {
                                if (l.person() != null) {
                                    tag = l.person().getTags()[Eleven.random.Next(l.person().getTags().Length)];
                                    ua.location.person().decreasePreference(tag);
                                }
                            }
                        }
                    }
                }
            }

            // Every ordered pair of distinct societies gets its own coin flip, which sets that
            // relation's status to exactly 1 or -1. Non-society groups and self-pairs are skipped.
            if(command == "internationalChaos") { //chaotic international relationships
                foreach (SocialGroup s in map.socialGroups) {
                    foreach (SocialGroup s2 in map.socialGroups) {
                        if (s is Society && s2 is Society && s != s2) {
                            s.getRel(s2).status = Eleven.random.Next(2) == 0 ? 1 : -1; //randomized international consequences
                        }
                    }
                }
            }

            // Marks the selected agent as corrupted; other unit types are ignored.
            if (command == "corrupt") {
                Unit u = GraphicalMap.selectedUnit;
                UA ua = u as UA;
                if (ua != null) {
                    ua.corrupted = true;
                }
            }

            // Adds one to the kill statistic of the selected unit's person and reports the new
            // total in a popup.
            if (command == "murderer") {
                Person pers = GraphicalMap.selectedUnit.person;
                pers.statistic_kills++;
                map.world.prefabStore.popMsg(GraphicalMap.selectedUnit.getName() + " now has " + GraphicalMap.selectedUnit.person.statistic_kills + " kills");
            }

            // The tag is the selected person's index plus 10000, and only UAG units get the
            // dislike. 'hateMe' applies the same tag to every UA, and 'opposition' and
            // 'international hate' build their person tags the same way.
            if (command == "heroesHateMe") { //every UAG hates the selected unit
                int tag = GraphicalMap.selectedUnit.person.index + 10000;
                foreach (Unit u in map.units) {
                    if (u is UAG) {
                        u.person.decreasePreference(tag);
                    }
                }
            }

            // Overwrites minion slot 0 of the selected agent with a custom event minion, whatever
            // the slot held before. The minion carries a fixed name, image key and special value.
            if (command == "daughter") {
                Unit u = GraphicalMap.selectedUnit;
                UA ua = u as UA;
                if (ua != null) {
                    M_EventCustom newMinion = new M_EventCustom(map);
                    newMinion.name = "Daughter: Test";
                    newMinion.imageKey = "default.icon_daughter_shadow.png";
                    newMinion.specialValue = 1940637111;
                    ua.minions[0] = newMinion;
                }
            }

            // Spawns at the selected hex in the dark society and registers the unit in both unit
            // lists. 'iasturArmy' does the same for UM_Iastur.
            if (command == "firstDaughter") {
                UM_FirstDaughter thera = new UM_FirstDaughter(GraphicalMap.selectedHex.location,map.soc_dark,160);
                thera.location.units.Add(thera);
                map.units.Add(thera);
            }

            if (command == "iasturArmy") {
                UM_Iastur thera = new UM_Iastur(GraphicalMap.selectedHex.location,map.soc_dark,160);
                thera.location.units.Add(thera);
                map.units.Add(thera);
            }

            // Runs 1024 rounds of adding one skill point and spending it at once. Points therefore
            // go through spendSkillPoint one at a time instead of piling up unspent. The cast
            // needs the selected unit to be a UA.
            if (command == "maxLevel") { //raises skill points AND ensures that they will be spent normally
                for(int k = 0; k < 1024; k++) {
                    Person p = GraphicalMap.selectedUnit.person;
                    p.skillPoints++;
                    UA u = GraphicalMap.selectedUnit as UA;
                    u.spendSkillPoint();
                }
            }

            // Sets the overmind's arms-race value to 3, then raises every arcane knowledge trait
            // on each mage to level 8. A mage without one gets a new level-8 trait appended
            // straight to its traits list rather than through receiveTrait.
            if(command == "armsRace") { //force arcane knowledge on all mages
                map.overmind.magicalArmsRace = 3;
                foreach (Unit u in map.units) {
                    UAG_Mage mage = u as UAG_Mage;
                    if (mage != null) {
                        bool foundExisting = false;
                        foreach(Trait trait in mage.person.traits) {
                            T_ArcaneKnowledge k = trait as T_ArcaneKnowledge;
                            if (k != null) {
                                k.level = 8;
                                foundExisting = true;
                            }
                        }
                        if (!foundExisting) {
                            T_ArcaneKnowledge k = new T_ArcaneKnowledge();
                            k.level = 8;
                            mage.person.traits.Add(k);
                        }
                    }
                }
            }

            // 'gainKnowledge 3' runs three passes. Each pass looks up the last arcane knowledge
            // trait of the selected agent, creates and receives one if none is found, and then
            // raises that trait's level by one.
            if(command.StartsWith("gainKnowledge ")) {
                string[] split = command.Split(' ');
                int amount = int.Parse(split[1]);
                for(int k = 0; k < amount; k++) {
                    Unit u = GraphicalMap.selectedUnit;
                    UA ua = u as UA;
                    if (ua != null) {
                        T_ArcaneKnowledge know = null;
                        foreach(Trait trait in ua.person.traits) {
                            T_ArcaneKnowledge k2 = trait as T_ArcaneKnowledge;
                            if (k2 != null) {
                                know = k2;
                            }
                        }
                        if (know == null) {
                            know = new T_ArcaneKnowledge();
                            ua.person.receiveTrait(know);
                        }
                        know.level++;
                    }
                }
            }

            // Takes the first two persons in map.persons who are alive and have rulerOf other than
            // -1. Any of their first two item slots that are empty are filled from item pool 1,
            // and then the swap dialog between them opens. Two such persons must exist.
            if (command == "testTrade") {
                Person p1= null;
                Person p2= null;
                foreach(Person p in map.persons) {
                    if (p.isDead) continue;
                    if (p.rulerOf == -1) continue;
                    if (p1 == null) {
                        p1 = p;
                    }else {
                        p2 = p;
                        break;
                    }
                }
                for(int k = 0; k < 2; k++) {
                    if (p1.items[k] == null) {
                        p1.items[k] = Item.getItemFromPool1(map);
                    }
                    if (p2.items[k] == null) {
                        p2.items[k] = Item.getItemFromPool1(map);
                    }
                }
                map.world.prefabStore.popItemTrade(p1,p2,"Swap Items");
            }

            // The loop body runs once. The local person is made to dislike the tag formed from
            // their own society's sovereign index plus 10000.
            if (command == "opposition") {
                for(int j=0; j < 1; j++) {
                    GraphicalMap.selectedHex.location.person().decreasePreference(GraphicalMap.selectedHex.location.person().society.getSovreign().index+10000);
                }
            }

            if (command == "workshop") {
                map.world.prefabStore.popTestingWorshopItem("testModA",true);
            }

            // Each fallen-human property at the selected location names a person by index in
            // map.persons. That person returns as a vampire agent in the dark society, is marked
            // alive, and gets shadow and awareness of 1.
            if (command == "vampire") {
                foreach(Property prop in GraphicalMap.selectedHex.location.properties) {
                    Pr_FallenHuman h = prop as Pr_FallenHuman;
                    if (h != null) {
                        Person p = map.persons[h.personIndex];
                        UAEN_Vampire vamp = new UAEN_Vampire(prop.location,map.soc_dark,p);
                        prop.location.units.Add(vamp);
                        map.units.Add(vamp);
                        p.isDead = false;
                        p.shadow = 1;
                        p.awareness = 1;
                    }
                }
            }

            // If the human settlement's ruler has no unit yet, one is made as a warrior agent. The
            // ruler link is then cleared on both sides: the person's rulerOf and the settlement's
            // rulerIndex both become -1, which leaves the settlement with no ruler.
            if (command == "toHero") {
                Settlement set = GraphicalMap.selectedHex.location.settlement;
                SettlementHuman human = set as SettlementHuman;
                if (human != null) {
                    Person p = human.ruler;
                    if (p.unit == null) {
                        p.unit = new UAG_Warrior(human.location, (Society)human.location.soc, p);
                        p.unit.location.units.Add(p.unit);
                        p.map.units.Add(p.unit);
                    }
                    p.rulerOf = -1;
                    human.rulerIndex = -1;
                }
            }

            // Lists the subscribed workshop items in a single message, each followed by a newline.
            if (command == "modsSeeSubscribed") {
                List<string> lst = SteamManager.getSubscribedWorkshopItems();
                string str1 = "";
                foreach (string str in lst) {
                    str1 += str+"\n";
                }
                map.world.prefabStore.popMsg(str1,true);
            }

            // Stores the selected unit as World.fixation.
            if (command == "fixate") {
                World.fixation = GraphicalMap.selectedUnit;
            }

            if (command == "testSpread") {
                T_SpreadTest test = new T_SpreadTest();
                GraphicalMap.selectedUnit.person.receiveTrait(test);
            }

            // 'aggro' adds 100 menace and 100 profile, 'blockme' adds 40 menace and 30 profile,
            // and 'addmenace' and 'addprofile' each add 10 to one value.
            if (command == "aggro") {
                GraphicalMap.selectedUnit.addMenace(100);
                GraphicalMap.selectedUnit.addProfile(100);
            }

            if (command == "blockme") {
                GraphicalMap.selectedUnit.addMenace(40);
                GraphicalMap.selectedUnit.addProfile(30);
            }

            if (command == "addmenace") {
                GraphicalMap.selectedUnit.addMenace(10);
            }

            if (command == "addprofile") {
                GraphicalMap.selectedUnit.addProfile(10);
            }

            if (command == "hateMe") {
                foreach(Unit u in map.units) {
                    UA uA = u as UA;
                    if (uA != null) {
                        uA.person.decreasePreference(GraphicalMap.selectedUnit.person.index+10000);
                    }
                }
            }

            // Every trade route whose path passes through the selected location is flagged for
            // Mammon, and placeMammon is called on it.
            if (command == "mammonTrade") {
                foreach(TradeRoute rt in map.tradeManager.routes) {
                    if (rt.path.Contains(GraphicalMap.selectedHex.location)) {
                        rt.mammon = true;
                        rt.placeMammon();
                    }
                }
            }

            // 'dark empire' and 'alliance' each set their flag on the selected hex's group, but
            // only when that group is a Society.
            if (command == "dark empire") {
                SocialGroup sg = GraphicalMap.selectedHex.location.soc;
                Society soc = sg as Society;
                if (soc != null) {
                    soc.isDarkEmpire = true;
                }
            }

            if (command == "alliance") {
                SocialGroup sg = GraphicalMap.selectedHex.location.soc;
                Society soc = sg as Society;
                if (soc != null) {
                    soc.isAlliance = true;
                }
            }
            // Combines 'nationShadow' and 'dark empire', then spawns a monarch agent at the
            // selected hex. The monarch is registered in both unit lists and made the current
            // selection. It receives the group cast to Society.
            if (command == "darkCrusader") {
                foreach (Location l in GraphicalMap.selectedHex.location.soc.lastTurnLocs) {
                    SettlementHuman set = l.settlement as SettlementHuman;
                    if (set != null) {
                        set.shadow = 1;
                        if (set.ruler != null) {
                            set.ruler.shadow = 1;
                        }
                    }
                }
                SocialGroup sg = GraphicalMap.selectedHex.location.soc;
                Society soc = sg as Society;
                if (soc != null) {
                    soc.isDarkEmpire = true;
                }
                UAE_Monarch m = new UAE_Monarch(GraphicalMap.selectedHex.location,GraphicalMap.selectedHex.location.soc as Society);
                m.location.units.Add(m);
                map.units.Add(m);
                GraphicalMap.selectedUnit = m;
            }

            // A pathing test that uses the static storedPathPoint. The first call only stores the
            // selected location. Each later call draws a trade link from the current selection to
            // the stored point, clears all trade routes, adds the new route if a path came back,
            // and stores the current selection. Selecting A, B and C in turn and calling 'path'
            // each time therefore shows the route from B to A, then from C to B.
            if (command == "path") {
                if (storedPathPoint != null) {
                    List<Location> lst = map.drawTradeLink(GraphicalMap.selectedHex.location, storedPathPoint);
                    map.tradeManager.routes.Clear();
                    if (lst != null)
                    {
                        map.tradeManager.routes.Add(new TradeRoute(lst));
                    }
                }
                storedPathPoint = GraphicalMap.selectedHex.location;
            }

            // Puts a ruined healing potion in the first empty item slot; if every slot is full,
            // nothing is added.
            if (command == "ruined healpot") {
                for(int k = 0; k < GraphicalMap.selectedUnit.person.items.Length; k++) {
                    if (GraphicalMap.selectedUnit.person.items[k] == null) {
                        GraphicalMap.selectedUnit.person.items[k] = new I_RuinedPotionOfHealing(map);
                        break;
                    }
                }
            }

            // Acts only when the current god is Mammon. 'mammoneat' passes 100 as the first
            // argument to eat, and 'mammoneatplus' passes 1000.
            if (command == "mammoneat") {
                God g = map.overmind.god;
                God_Mammon mam = g as God_Mammon;
                if (mam != null) {
                    mam.eat(100,0);
                }
            }

            if (command == "mammoneatplus") {
                God g = map.overmind.god;
                God_Mammon mam = g as God_Mammon;
                if (mam != null) {
                    mam.eat(1000,0);
                }
            }

            if(command == "mammongrow") {
                {
                    //obtain mammon, trade growth power
                    God g = map.overmind.god;
                    // Sets Mammon's expansion tiles to 100 and takes the last trade-growth power
                    // found in its powers list, which must exist. It then makes 32 attempts. Each
                    // attempt scans map.locations from the start and casts on the first valid
                    // target, so at most 32 casts happen, and a location that stays valid can be
                    // chosen again.
                    God_Mammon mam = g as God_Mammon;
                    if (mam != null) {
                        mam.wealth.tilesOfExpansion = 100;
                        //cast on up to 32 settlements
                        Power power = null;
                        foreach (Power p in mam.powers) {
                            if (p is P_MammonTradeGrow) {
                                power = p;
                            }
                        }
                        int trials = 0;
                        while (trials < 32) {
                            bool success = false;
                            foreach (Location l in map.locations) {
                                if (success) break;
                                if (power.validTarget(l)) {
                                    power.cast(l);
                                    success = true;
                                    break;
                                }
                            }
                            trials++;
                        }
                    }
                }
            }

            if (command == "mammonult") {
                {
                    God g = map.overmind.god;
                    God_Mammon mam = g as God_Mammon;
                    if (mam != null) {
                        // Each call flips Mammon's all-is-mine trigger.
                        mam.allIsMineTriggered = !mam.allIsMineTriggered;
                    }
                }
            }

            // Sets awareness to 1 on the selected unit's person or, with no unit selected, on the
            // location's person.
            if (command == "aware") {
                if (GraphicalMap.selectedUnit != null) {
                    GraphicalMap.selectedUnit.person.awareness = 1;
                }else {
                    GraphicalMap.selectedHex.location.person().awareness = 1;
                }
            }

            // Opens a scroll-select popup with two sample entries and fixed title and body text,
            // backed by a new Sel2_PopupMsg.
            if (command == "testTextSelect") {
                List<string> hotkeys = new List<string>();
                hotkeys.Add("one");
                hotkeys.Add("two");
                Sel2_PopupMsg sel2 = new Sel2_PopupMsg(map);
                map.world.ui.addBlocker(map.world.prefabStore.getScrollSetText(hotkeys, false, sel2,"TitleText","Body Text").gameObject);
            }

            // 'loseXP n' removes n XP from the selected unit's person.
            if(command.StartsWith("loseXP ")) {
                string[] split = command.Split(' ');
                int xp = int.Parse(split[1]);
                GraphicalMap.selectedUnit.person.loseXP(xp);
            }

            // 'itempool1 n', 'itempool2 n' and 'itempool3 n' each give the selected unit's person
            // an item from the matching pool, with n passed as the pool call's second argument.
            if (command.StartsWith("itempool1 ")) {
                string[] split = command.Split(' ');
                int l = int.Parse(split[1]);
                GraphicalMap.selectedUnit.person.gainItem(Item.getItemFromPool1(map, l));
            }

            if (command.StartsWith("itempool2 ")) {
                string[] split = command.Split(' ');
                int l = int.Parse(split[1]);
                GraphicalMap.selectedUnit.person.gainItem(Item.getItemFromPool2(map, l));
            }

            if (command.StartsWith("itempool3 ")) {
                string[] split = command.Split(' ');
                int l = int.Parse(split[1]);
                GraphicalMap.selectedUnit.person.gainItem(Item.getItemFromPool3(map, l));
            }

            // 'skip 5' calls map.turnTick five times in a row; a count of 0 or less runs no ticks.
            if (command.StartsWith("skip ")) {
                string[] split = command.Split(' ');
                int l = int.Parse(split[1]);
                for (int k = 0; k < l; k++) {
                    map.turnTick();
                }
            }

            // Adds to the extra danger of the challenge the selected agent is performing. Nothing
            // happens unless the unit is a UA whose task is Task_PerformChallenge, and the amount
            // is parsed only after that check.
            if (command.StartsWith("addDanger ")) {
                Unit u = GraphicalMap.selectedUnit;
                UA ua = u as UA;
                if (ua != null && ua.task is Task_PerformChallenge) {
                    string[] split = command.Split(' ');
                    int amount = int.Parse(split[1]);
                    Challenge ch = ((Task_PerformChallenge)ua.task).challenge;
                    ch.addedDanger += amount;
                }
            }

            // Same person choice as 'insanity', but passes the parsed amount to goInsane.
            if (command.StartsWith("testmad ")) {
                string[] split = command.Split(' ');
                int amount = int.Parse(split[1]);
                if(GraphicalMap.selectedUnit != null) {
                    GraphicalMap.selectedUnit.person.goInsane(amount);
                }else {
                    GraphicalMap.selectedHex.location.person().goInsane(amount);
                }
            }

            // Ruins the selected settlement, with 'Cheats' as the cause.
            if (command == "ruin") {
                GraphicalMap.selectedHex.location.settlement.fallIntoRuin("Cheats",null);
            }

            // Raises every temperature cell by 0.1 and caps it at 1, so a cell at 0.95 ends at 1
            // rather than 1.05. Terrain is then recomputed from climate and the UI data refreshed.
            if(command == "hot") {
                for (int j = 0; j < map.tempMap.Length; j++) {
                    for(int k = 0; k < map.tempMap[0].Length; k++) {
                        map.tempMap[j][k] += 0.1f;
                        if(map.tempMap[j][k] > 1) {
                            map.tempMap[j][k] = 1;
                        }
                    }
                }
                map.assignTerrainFromClimate();
                map.world.ui.checkData();
            }
            // Lowers each hex's transient temperature delta by 0.1 with no floor, then recomputes
            // terrain and refreshes UI data. Unlike 'hot', it writes to map.grid rather than
            // map.tempMap.
            if (command == "cold") {
                for (int j = 0; j < map.grid.Length; j++) {
                    for (int k = 0; k < map.grid[0].Length; k++) {
                        map.grid[j][k].transientTempDelta -= 0.1f;
                    }
                }
                map.assignTerrainFromClimate();
                map.world.ui.checkData();
            }

            // Fills every empty minion slot of the selected agent with a sellsword, then opens the
            // dismiss popup offering one more sellsword. 'minionf' does the same with faceless
            // minions.
            if(command == "minion") {
                Unit u = GraphicalMap.selectedUnit;
                UA ua = u as UA;
                for(int k = 0; k < ua.minions.Length; k++) {
                    if(ua.minions[k] == null) {
                        ua.minions[k] = new M_Sellsword(map);
                    }
                }
                map.world.prefabStore.popMinionDismiss(ua,new M_Sellsword(map));
            }

            // Fills only slot 2, and only when it is empty; 'minion3' puts a crow there instead.
            // The agent needs at least three minion slots.
            if(command == "minion2") {
                Unit u = GraphicalMap.selectedUnit;
                UA ua = u as UA;
                int k = 2;
                if (ua.minions[k] == null) {
                    ua.minions[k] = new M_Sellsword(map);
                }
            }

            if (command == "minion3") {
                Unit u = GraphicalMap.selectedUnit;
                UA ua = u as UA;
                int k = 2;
                if (ua.minions[k] == null) {
                    ua.minions[k] = new M_Crow(map);
                }
            }

            if (command == "minionf") {
                Unit u = GraphicalMap.selectedUnit;
                UA ua = u as UA;
                for (int k = 0; k < ua.minions.Length; k++) {
                    if (ua.minions[k] == null) {
                        ua.minions[k] = new M_FacelessMinion(map);
                    }
                }
                map.world.prefabStore.popMinionDismiss(ua, new M_Sellsword(map));
            }

            // Sets the person's command stat to three times an ogre's command cost, then fills
            // every empty slot with an ogre at 1 hp before opening the dismiss popup.
            if (command == "miniono") {
                Unit u = GraphicalMap.selectedUnit;
                UA ua = u as UA;
                ua.person.stat_command = (new M_Ogre(map).getCommandCost()*3);
                for (int k = 0; k < ua.minions.Length; k++) {
                    if (ua.minions[k] == null) {
                        ua.minions[k] = new M_Ogre(map);
                        ua.minions[k].hp = 1;
                    }
                }
                map.world.prefabStore.popMinionDismiss(ua, new M_Sellsword(map));
            }

            // Sets World.allowAllAgents to true; this command never sets it back.
            if(command == "allowAllAgents") {
                World.allowAllAgents = true;
            }

            //complete the current challenge of the selected unit
            if (command == "complete" || command == "done") {
                // Moves the selected unit's challenge progress straight to the challenge's
                // complexity after difficulty.
                if (GraphicalMap.selectedUnit != null && GraphicalMap.selectedUnit.task is Task_PerformChallenge) {
                    Task_PerformChallenge task = (Task_PerformChallenge)GraphicalMap.selectedUnit.task;
                    task.progress = task.challenge.getComplexityAfterDifficulty();
                }
            }

            // Opens the international view for the selected hex's group, cast to Society.
            if (command == "internationalView") {
                map.world.ui.addBlocker(map.world.prefabStore.getInternationalView((Society)GraphicalMap.selectedHex.location.soc).gameObject);
            }

            //cavalry test
            if (command == "cavTest") {
                // Sends the awareness manager's chosen one after the selected agent. The chosen
                // one gets an attack-with-escort task, and a new cavalry escort at its location is
                // tasked to escort it. The escort is registered in both unit lists.
                UA target = (UA)GraphicalMap.selectedUnit;
                UA cav = map.awarenessManager.getChosenOne();
                UM_CavalryEscort escort = new UM_CavalryEscort(cav.location, cav.society, cav);
                cav.task = new Task_AttackUnitWithEscort(cav, target, escort);
                escort.task = new Task_EscortUA(cav);
                map.units.Add(escort);
                cav.location.units.Add(escort);
            }

            if (command == "snow") {
                Hex h = GraphicalMap.selectedHex;
                foreach (Hex[] arr in World.staticMap.grid) {
                    foreach (Hex h2 in arr) {
                        double dist = Math.Sqrt((h.x - h2.x) * (h.x - h2.x) + (h.y - h2.y) * (h.y - h2.y));
                        // Cools every hex that lies within a Euclidean grid distance of 4 or 5 of
                        // the selected hex, with the limit drawn anew for each hex. A hex 3 across
                        // and 3 down is 4.24 away, so it cools only when the draw gives 5. Terrain
                        // is recomputed afterwards.
                        if (dist < 4+Eleven.random.Next(2)) {
                            h2.transientTempDelta -= 0.1f;
                        }
                    }
                }
                GraphicalMap.map.assignTerrainFromClimate();
            }

            // Sets the local person's sanity to 0.01.
            if (command == "min sanity") {
                GraphicalMap.selectedHex.location.person().sanity = 0.01;
            }

            // Adds 200 menace to the selected hex's social group.
            if (command == "sgMenace") {
                SocialGroup soc = GraphicalMap.selectedHex.location.soc;
                soc.menace += 200;
            }

            // Runs only when the 'anw.darkCoronation' event is loaded. It pops that event with the
            // selected unit as context, and then a selected agent gains three rituals: dark
            // crusade, welcome defeat and dark empire.
            if (command == "dark coronation") {
                string key = "anw.darkCoronation";
                if (EventManager.events.ContainsKey(key)) {
                    EventContext context = EventContext.withUnit(map,GraphicalMap.selectedUnit);
                    context.map.world.prefabStore.popEvent(EventManager.events[key].data,context,null);
                    Unit u = GraphicalMap.selectedUnit;
                    UA ua = u as UA;
                    if (ua != null) {
                        ua.rituals.Add(new Rt_DarkCrusade(ua.location, ua));
                        ua.rituals.Add(new Rt_WelcomeDefeat(ua.location, ua));
                        ua.rituals.Add(new Rt_DarkEmpire(ua.location, ua));
                    }
                }
            }

            // Kills the selected unit through Unit.die or, with no unit selected, the location's
            // person through Person.die with true as the second argument.
            if (command == "die") {
                if(GraphicalMap.selectedUnit != null) {
                    GraphicalMap.selectedUnit.die(map, "Killed by console");
                }else {
                    GraphicalMap.selectedHex.location.person().die("Killed by console", true);
                }
            }

            // Replaces the selected location's settlement object outright with ancient ruins,
            // overwriting the old one rather than ruining it. 'addAbyssalCity' does the same with
            // an abyssal city.
            if (command == "addAncientRuins") {
                GraphicalMap.selectedHex.location.settlement = new Set_AncientRuins(GraphicalMap.selectedHex.location);
            }

            if (command == "addAbyssalCity") {
                GraphicalMap.selectedHex.location.settlement = new Set_DeepOneAbyssalCity(GraphicalMap.selectedHex.location);
            }

            // Clears the overmind's hasTakenAction flag.
            if (command == "refresh") {
                World.staticMap.overmind.hasTakenAction = false;
            }

            if(command == "castMember") {
                GraphicalMap.selectedUnit.person.narrative_castMember_forced = true;
            }

            // Restarts the society's current action as gridlock, with progress reset to 0.
            if (command == "gridlock") {
                SocialGroup soc = GraphicalMap.selectedHex.location.soc;
                Society soc2 = soc as Society;
                if(soc2 != null) {
                    soc2.actionProgress = 0;
                    soc2.actionUnderway = new AN_Gridlock(map);
                }
            }

            // Lowers the selected society's relation to every neighbouring society by 0.35 and
            // clamps it at -1. A status of 0.5 becomes 0.15, while -0.8 would reach -1.15 and is
            // set to -1. The selected group must be a Society for the cast.
            if (command == "inflame") {
                Society soc = (Society)GraphicalMap.selectedHex.location.soc;
                foreach (SocialGroup s2 in soc.getNeighbours()) {
                    Society s3 = s2 as Society;
                    if (s3 != null) {
                        DipRel dr = soc.getRel(s3);
                        dr.status -= 0.35;
                        if (dr.status < -1) {
                            dr.status = -1;
                        }
                    }
                }
            }

            if(command == "volcanic") {
                Hex h = GraphicalMap.selectedHex;
                foreach (Hex[] arr in World.staticMap.grid) {
                    foreach (Hex h2 in arr) {
                        double dist = Math.Sqrt((h.x - h2.x) * (h.x - h2.x) + (h.y - h2.y) * (h.y - h2.y));
                        if (dist < 4 + Eleven.random.Next(2)) {
                            // Within the same 4-or-5 radius as 'snow', each hex gets volcanic
                            // damage equal to the base effect plus a random part minus distance
                            // times the distance factor, all taken from map parameters and
                            // truncated to int. Hexes at distance 3 or more become mountains two
                            // times in three, and any settlement on a hit hex is ruined. Terrain
                            // is recomputed at the end.
                            h2.volcanicDamage = (int)(map.param.mg_volcanicBaseEffect + Eleven.random.Next(map.param.mg_volcanicBaseRand) - dist*map.param.mg_volcanicBaseDist);
                            World.log("Volcanic effect applied "+h2.x+", "+h2.y);
                            if (dist >= 3 && Eleven.random.Next(3) != 0) {
                                h2.isMountain = true;
                            }
                            if(h2.location != null && h2.location.settlement != null) {
                                h2.location.settlement.fallIntoRuin("Destroyed by volcanic eruption",null);
                            }
                        }
                    }
                }
                GraphicalMap.map.assignTerrainFromClimate();
            }

            // Triggers a civil war in the selected hex's group when it is a Society.
            if(command == "civilWar") {
                SocialGroup soc = GraphicalMap.selectedHex.location.soc;
                Society soc2 = soc as Society;
                if (soc2 != null) {
                    soc2.triggerCivilWar();
                }
            }

            // Adds 1000 gold to the selected unit's person or, with no unit selected, to the
            // location's person when there is one.
            if(command == "rosebud") {
                if(GraphicalMap.selectedUnit != null) {
                    Person person = GraphicalMap.selectedUnit.person;
                    person.gold += 1000;
                }else {
                    if(GraphicalMap.selectedHex.location.person() != null) {
                        Person person = GraphicalMap.selectedHex.location.person();
                        person.gold += 1000;
                    }
                }
            }

            // 'midas' boosts the local person's gold preference five times, and 'wantgold' boosts
            // it once.
            if(command == "midas") {
                for (int k = 0; k < 5; k++) {
                    GraphicalMap.selectedHex.location.person().boostPreference(Tags.GOLD);
                }
            }

            if(command == "wantgold") {
                GraphicalMap.selectedHex.location.person().boostPreference(Tags.GOLD);
            }

            // purgeExisting runs first, and then a new tome goes to the selected unit's person or,
            // with no unit selected, to the location's person.
            if (command == "giveTome") {
                I_LaughingTome.purgeExisting(map);
                if (GraphicalMap.selectedUnit != null) {
                    GraphicalMap.selectedUnit.person.gainItem(new I_LaughingTome(map));
                }else {
                    GraphicalMap.selectedHex.location.person().gainItem(new I_LaughingTome(map));
                }
            }

            // Sets the shadow preference straight to -2 instead of lowering it step by step.
            if(command == "hateShadow") {
                if(GraphicalMap.selectedUnit != null) {
                    GraphicalMap.selectedUnit.person.setPreference(Tags.SHADOW,-2);
                }else {
                    GraphicalMap.selectedHex.location.person().setPreference(Tags.SHADOW, -2);
                }
            }

            // Spawns She Who Will Feast at the selected hex with 300 hp and 300 max hp, registered
            // in both unit lists.
            if (command == "bigsnake") {
                UM_SheWhoWillFeast be = new UM_SheWhoWillFeast(GraphicalMap.selectedHex.location, map.soc_dark);
                be.location.units.Add(be);
                be.hp = 300;
                be.maxHp = 300;
                map.units.Add(be);
            }

            // 'unrest n', 'famine n' and 'death n' each add n of that property at the selected
            // location with 'cheat' as the source, parsing the number inline.
            if (command.StartsWith("unrest ")) {
                Property.addToProperty("cheat",Property.standardProperties.UNREST, int.Parse(command.Split(' ')[1]),GraphicalMap.selectedHex.location);
            }

            if (command.StartsWith("famine ")) {
                Property.addToProperty("cheat", Property.standardProperties.FAMINE, int.Parse(command.Split(' ')[1]), GraphicalMap.selectedHex.location);
            }

            if (command.StartsWith("death ")) {
                Property.addToProperty("cheat", Property.standardProperties.DEATH, int.Parse(command.Split(' ')[1]), GraphicalMap.selectedHex.location);
            }

            // Adds an orc plunder property holding the given amount of gold.
            if (command.StartsWith("orcPlunder ")) {
                Pr_OrcPlunder pr = new Pr_OrcPlunder(GraphicalMap.selectedHex.location);
                pr.gold = int.Parse(command.Split(' ')[1]);
                GraphicalMap.selectedHex.location.properties.Add(pr);
            }

            //set all tomb of gods lures
            if (command.StartsWith("magicDuel")) {
                // Flips debugLure on every reforge-the-seals challenge in every tomb of gods, so
                // running it twice restores the previous state. StartsWith has no trailing space,
                // so any string beginning with 'magicDuel' matches.
                foreach (Location l in map.locations) {
                    Set_TombOfGods tombOfGods = l.settlement as Set_TombOfGods;
                    if (tombOfGods != null) {
                        foreach (Challenge c in tombOfGods.challenges) {
                            Ch_ReforgeTheSeals syborg = c as Ch_ReforgeTheSeals;
                            if (syborg != null) {
                                syborg.debugLure = !syborg.debugLure;
                            }
                        }
                    }
                }
            }

            //drop units personal item
            if (command.StartsWith("dropPersonal")) {
                // Each unit with a person at the selected location, and also the location's own
                // person, gets a separate item-cache property holding one personal item for that
                // person.
                foreach (Unit u in GraphicalMap.selectedHex.location.units) {
                    if (u.person != null) {
                        Pr_ItemCache pr = new Pr_ItemCache(GraphicalMap.selectedHex.location);
                        pr.items = new Item[] { new I_PersonalItem(map, u.person) };
                        GraphicalMap.selectedHex.location.properties.Add(pr);
                    }
                }
                if(GraphicalMap.selectedHex.location.person() != null) {
                    Pr_ItemCache pr = new Pr_ItemCache(GraphicalMap.selectedHex.location);
                    pr.items = new Item[] { new I_PersonalItem(map,GraphicalMap.selectedHex.location.person()) };
                    GraphicalMap.selectedHex.location.properties.Add(pr);
                }
            }

            // Adds a Vinerva gift-accepted property with the given charge.
            if(command.StartsWith("vingift ")) {
                PR_Vinerva_GiftAccepted pr = new PR_Vinerva_GiftAccepted(GraphicalMap.selectedHex.location);
                pr.charge = int.Parse(command.Split(' ')[1]);
                GraphicalMap.selectedHex.location.properties.Add(pr);
            }

            // Installs a Vinerva manifestation as the selected location's settlement and adds a
            // heart-of-forest subsettlement with menace 1024.
            if (command.StartsWith("vinMan")){
                Set_VinervaManifestation man = new Set_VinervaManifestation(GraphicalMap.selectedHex.location);
                GraphicalMap.selectedHex.location.settlement = man;
                Sub_Vinerva_HeartOfForest forest = new Sub_Vinerva_HeartOfForest(man);
                forest.menace = 1024;
                man.subs.Add(forest);
            }

            // The space in 'opha ' stops 'ophaDoubt n' and 'ophaNation' from matching here,
            // because their fifth character is a letter. Adds a faith property with the given
            // charge.
            if(command.StartsWith("opha ")) {
                Pr_Opha_Faith f = new Pr_Opha_Faith(GraphicalMap.selectedHex.location);
                f.charge = int.Parse(command.Split(' ')[1]);
                GraphicalMap.selectedHex.location.properties.Add(f);
            }

            // Marks the selected hex's group as Ophanim-controlled when it is a Society.
            if (command.StartsWith("ophaNation")) {
                SocialGroup soc = GraphicalMap.selectedHex.location.soc;
                Society soc2 = soc as Society;
                if (soc2 != null) {
                    soc2.isOphanimControlled = true;
                }
            }

            // Adds a doubt property with the given charge.
            if (command.StartsWith("ophaDoubt ")) {
                Pr_Opha_Doubt f = new Pr_Opha_Doubt(GraphicalMap.selectedHex.location);
                f.charge = int.Parse(command.Split(' ')[1]);
                GraphicalMap.selectedHex.location.properties.Add(f);
            }

            // Adds 50 menace to each subsettlement whose survivesRuin returns false, and logs each
            // one by name.
            if (command == "submenace") {
                foreach (Subsettlement s in GraphicalMap.selectedHex.location.settlement.subs) {
                    if (!s.survivesRuin()) {
                        s.menace += 50;
                        World.log("Adding menace to "+s.getName());
                    }
                }
            }

            // Every non-commandable UAG at the selected hex gets Task_Disrupted constructed with
            // 3.
            if (command == "mmm") { //might, might, might
                foreach (Unit u in GraphicalMap.selectedHex.location.units) {
                    if (u.isCommandable() == false && u is UAG) {
                        u.task = new Task_Disrupted(3);
                    }
                }
            }

            // For each ordered pair of distinct societies that both have a sovereign, two
            // independent coin flips decide whether the first sovereign's preference is boosted or
            // lowered. One flip uses the other sovereign's index plus 10000, and the other uses
            // the other society's index plus 20000.
            if (command == "international hate") {
                foreach (SocialGroup sg in map.socialGroups) {
                    foreach (SocialGroup sg2 in map.socialGroups) {
                        Society soc1 = sg as Society;
                        if (soc1 != null) {
                            Society soc2 = sg2 as Society;
                            if (soc2 != null) {
                                if (sg != sg2 && soc1.getSovreign() != null && soc2.getSovreign() != null) {
                                    if (Eleven.random.Next(2) == 0) {
                                        soc1.getSovreign().boostPreference(soc2.getSovreign().index + 10000);
                                    } else {
                                        soc1.getSovreign().decreasePreference(soc2.getSovreign().index + 10000);
                                    }
                                    if (Eleven.random.Next(2) == 0) {
                                        soc1.getSovreign().boostPreference(soc2.index + 20000);
                                    } else {
                                        soc1.getSovreign().decreasePreference(soc2.index + 20000);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //make the most powerful neighbour declare war on a nation
            if (command == "warVictim") {
                // Picks the neighbouring society with the highest current military and has it
                // declare war on the selected group. max starts at 0, so only a neighbour with
                // positive military qualifies, and on a tie the earlier one is kept. If no
                // neighbour qualifies, no war is declared.
                double max = 0;
                SocialGroup maxSoc = null;
                foreach (SocialGroup sg in GraphicalMap.selectedHex.location.soc.getNeighbours()) {
                    Society soc2 = sg as Society;
                    if (soc2 != null) {
                        if (sg.currentMilitary > max) {
                            max = sg.currentMilitary;
                            maxSoc = sg;
                        }
                    }
                }
                if (maxSoc != null) {
                    map.declareWar(maxSoc, GraphicalMap.selectedHex.location.soc, true);
                }
            }

            // Wipes all four preference lists of the local person, then adds combat and cruelty as
            // extreme likes. 'peaceful' makes those two extreme hates, and 'ambitious' leaves
            // ambition as the only extreme like.
            if (command == "warlike") {
                Person p = GraphicalMap.selectedHex.location.person();
                p.likes.Clear();
                p.hates.Clear();
                p.extremeHates.Clear();
                p.extremeLikes.Clear();
                p.extremeLikes.Add(Tags.COMBAT);
                p.extremeLikes.Add(Tags.CRUEL);
            }
            if (command == "peaceful") {
                Person p = GraphicalMap.selectedHex.location.person();
                p.likes.Clear();
                p.hates.Clear();
                p.extremeHates.Clear();
                p.extremeLikes.Clear();
                p.extremeHates.Add(Tags.COMBAT);
                p.extremeHates.Add(Tags.CRUEL);
            }
            if (command == "ambitious") {
                Person p = GraphicalMap.selectedHex.location.person();
                p.likes.Clear();
                p.hates.Clear();
                p.extremeHates.Clear();
                p.extremeLikes.Clear();
                p.extremeLikes.Add(Tags.AMBITION);
            }

            // Calls awaken and then sets awake to true explicitly.
            if (command == "awaken") {
                map.overmind.god.awaken();
                map.overmind.god.awake = true;
            }

            // 'deepFreeze' and 'meteors' toggle world-level static flags, while 'krorc' only ever
            // sets its flag to true.
            if (command == "deepFreeze") {
                World.deepFreeze = !World.deepFreeze;
            }

            // Adds 100 madness at the selected location through the single-shot helper.
            if (command == "madness") {
                Property.addToPropertySingleShot("cheats", Property.standardProperties.MADNESS, 100, GraphicalMap.selectedHex.location);
            }

            if (command == "krorc") {
                World.krorc = true;
            }

            // 'takeDmg 5' subtracts 5 from the selected unit's hp and kills it with a cheat
            // message once hp reaches 0 or below.
            if(command.StartsWith("takeDmg")) {
                int dmg = int.Parse(command.Split(' ')[1]);
                GraphicalMap.selectedUnit.hp -= dmg;
                if(GraphicalMap.selectedUnit.hp <= 0){
                    GraphicalMap.selectedUnit.die(map, "killed by cheat");
                }
            }

            if (command == "meteors") {
                World.meteors = !World.meteors;
            }

            // Ends the game in victory, or with 'defeat' in defeat, through the overmind with an
            // empty message.
            if (command == "victory") {
                World.staticMap.overmind.victory("");
            }

            if (command == "defeat") {
                World.staticMap.overmind.defeat("");
            }

            // Every non-commandable agent has its menace set to 60 and its profile to 100,
            // replacing the old values; false is passed as the second argument to both setters.
            if (command == "battleroyale") {
                foreach (Unit u in map.units) {
                    if (u is UA && !u.isCommandable()) {
                        u.setMenace(60,false);
                        u.setProfile(100,false);
                    }
                }
            }

            // Restores the selected agent's hp to maxHp and each present minion's hp to its
            // getMaxHP value.
            if (command == "heal") {
                Unit u = GraphicalMap.selectedUnit;
                UA ua = u as UA;
                if (ua != null) {
                    ua.hp = ua.maxHp;
                    foreach (Minion min in ua.minions) {
                        if (min != null) {
                            min.hp = min.getMaxHP();
                        }
                    }
                }
            }

            // Adds 10 hp and 10 max hp and 1000 menace and profile, then sets might and command to
            // 10 rather than adding. 'antagonist2' uses 200 menace and profile instead, and also
            // fills empty minion slots with sellswords before opening the dismiss popup.
            if (command == "antagonist") {
                    Unit u = GraphicalMap.selectedUnit;
                    UA ua = u as UA;
                    if (ua != null) {
                        ua.hp += 10;
                        ua.maxHp += 10;
                        ua.addMenace(1000);
                        ua.addProfile(1000);
                        ua.person.stat_might = 10;
                        ua.person.stat_command = 10;
                    }
            }

            if (command == "antagonist2") {
                Unit u = GraphicalMap.selectedUnit;
                UA ua = u as UA;
                if (ua != null) {
                    ua.hp += 10;
                    ua.maxHp += 10;
                    ua.addMenace(200);
                    ua.addProfile(200);
                    ua.person.stat_might = 10;
                    ua.person.stat_command = 10;
                    for (int k = 0; k < ua.minions.Length; k++) {
                        if (ua.minions[k] == null) {
                            ua.minions[k] = new M_Sellsword(map);
                        }
                    }
                    map.world.prefabStore.popMinionDismiss(ua, new M_Sellsword(map));
                }
            }

            // 'combatbuff' adds 1 hp, 1 max hp and 1 might; 'megabuff' adds 10 of each.
            if(command == "combatbuff") {
                Unit u = GraphicalMap.selectedUnit;
                UA ua = u as UA;
                if (ua != null) {
                    ua.hp += 1;
                    ua.maxHp += 1;
                    ua.person.stat_might++;
                }
            }

            // Gives the selected agent a call of the abyss trait; 'deepOneF' sets the trait's
            // strength to 10000 before handing it over.
            if (command == "deepOne") {
                Unit u = GraphicalMap.selectedUnit;
                UA ua = u as UA;
                if (ua != null) {
                    ua.person.receiveTrait(new T_CallOfTheAbyss());
                }
            }

            if (command == "deepOneF") {
                Unit u = GraphicalMap.selectedUnit;
                UA ua = u as UA;
                if (ua != null) {
                    T_CallOfTheAbyss call = new T_CallOfTheAbyss();
                    call.strength = 10000;
                    ua.person.receiveTrait(call);
                }
            }

            // 'deepCult n' adds a deep one cult property with charge n at the selected location.
            if (command.StartsWith("deepCult")) {
                int charge = int.Parse(command.Split(' ')[1]);
                Location loc = GraphicalMap.selectedHex.location;
                Pr_DeepOneCult pr = new Pr_DeepOneCult(loc);
                pr.charge = charge;
                loc.properties.Add(pr);
            }

            // Gives the hunger trait to the selected agent or, failing that, to the location's
            // person when one exists; 'hungerF' first sets the trait's strength to 10000.
            if(command == "hunger") {
                Unit u = GraphicalMap.selectedUnit;
                UA ua = u as UA;
                if (ua != null) {
                    T_TheHunger h = new T_TheHunger();
                    ua.person.receiveTrait(h);
                }else {
                    if (GraphicalMap.selectedHex.location.person() != null) {
                        T_TheHunger h = new T_TheHunger();
                        GraphicalMap.selectedHex.location.person().receiveTrait(h);
                    }
                }
            }

            if(command == "hungerF") {
                Unit u = GraphicalMap.selectedUnit;
                UA ua = u as UA;
                if (ua != null) {
                    T_TheHunger h = new T_TheHunger();
                    h.strength = 10000;
                    ua.person.receiveTrait(h);
                }else {
                    if (GraphicalMap.selectedHex.location.person() != null) {
                        T_TheHunger h = new T_TheHunger();
                        h.strength = 10000;
                        GraphicalMap.selectedHex.location.person().receiveTrait(h);
                    }
                }
            }

            // Each call adds 1 to the overmind's temporary panic change.
            if (command == "panic") {
                map.overmind.panicTemporaryChange += 1;
            }

            // Gives a new call of the abyss trait to every non-commandable agent.
            if (command == "deepOneAll") {
                foreach (Unit u in map.units) {
                    UA ua = u as UA;
                    if (ua != null && !ua.isCommandable()) {
                        ua.person.receiveTrait(new T_CallOfTheAbyss());
                    }
                }
            }

            if(command == "megabuff") {
                Unit u = GraphicalMap.selectedUnit;
                UA ua = u as UA;
                if (ua != null) {
                    ua.hp += 10;
                    ua.maxHp += 10;
                    ua.person.stat_might += 10;
                }
            }

            // Infiltrates every subsettlement that reports it can be infiltrated, and also sets an
            // orc camp's own isInfiltrated flag, which is separate from the subsettlement flags.
            if (command == "infiltrate") {
                foreach (Subsettlement s in GraphicalMap.selectedHex.location.settlement.subs) {
                    if (s.canBeInfiltrated()) {
                        s.infiltrated = true;
                    }
                }
                Settlement settlement = GraphicalMap.selectedHex.location.settlement;
                Set_OrcCamp camp = settlement as Set_OrcCamp;
                if (camp != null) {
                    camp.isInfiltrated = true;
                }
                World.log("Infiltrate");
            }

            // Refreshes UI data after the blocks above. Blocks that return early skip it, and
            // 'possess' below runs after it, so that command's trait change is not followed by
            // this refresh.
            map.world.ui.checkData();

            if (command == "possess") {
                // Gives the selected unit's person a possession trait lasting
                // map.param.mg_possessionDuration.
                T_Possessed possessed = new T_Possessed(map.param.mg_possessionDuration);
                GraphicalMap.selectedUnit.person.receiveTrait(possessed);
            }
        }
    }
}
