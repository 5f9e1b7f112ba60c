/*
 * Shows one-time help pop-ups. Each is picked by a hintType value and displayed through
 * map.world.prefabStore.popMsgHint. popHint is the entry point: it returns at once while disabled,
 * and hands over to popHintSimplified while map.tutorial is set. Otherwise it checks and sets the
 * hint's hasShown flag before an if-else chain picks the body and title. Both methods share
 * hasShown, indexed by the enum's integer value, so a hint marked on either path is not shown
 * again while its flag stays set. Only the TAGS and OPHANIM_FAITH texts read game parameters;
 * every other body is a fixed string.
 */
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// a class which manages popping pop-up windows with hints and help
    /// </summary>
    public class HintSystem
    {
        /// <summary>
        /// Each member's integer value is its slot in hasShown, so the declaration order fixes the
        /// slots. The 32 members take values 0 to 31, and inserting one mid-list moves every later
        /// hint to a different slot. Every member has its own branch in popHint.
        /// </summary>
        public enum hintType { INIT, INFILTRATION, AGENT_BASICS, MAP_VIEWS, MID_CHALLENGE_EVENTS, POLITICS, HIGH_SEC, LOW_MAGIC, IASTUR_REGEN,
            INCOME, DISRUPTING_SKIRMISH, CHOSEN_ONE_FUNDING, VINERVA_SEED, AWARENESS, WORLD_PANIC, VINERVA_MENACE, SOCIALGROUP_MENACE, BASICS,
            ALLIANCE_REDEEM, ALLIANCE_STRONG, ALLIANCE_WEAK, SHADOW_DEAD_PARENT, AGENT_RECRUITMENT, TUTORIAL, DARK_EMPIRE, DEEP_ONES, TAGS,
            OPHANIM_FAITH, MAGIC, MAGICAL_MASTERY, SCENARIO_DARK_EMPIRE, ORC_PLUNDER};

        /// <summary>
        /// One flag per hint, set the first time that hint is handled. With 64 slots, any hintType
        /// whose integer value is 0 to 63 is a valid index. A value outside that range makes
        /// popHint or popHintSimplified throw IndexOutOfRangeException before anything is shown.
        /// </summary>
        public bool[] hasShown;

        /// <summary>
        /// Source of the tutorial flag that picks the display path, of the parameters written into
        /// the TAGS text, and of the world whose prefabStore displays each message.
        /// </summary>
        public Map map;

        /// <summary>
        /// While true, both popHint and popHintSimplified return before reading or writing
        /// hasShown. Hints requested in the meantime are therefore not used up and can still appear
        /// once this is cleared.
        /// </summary>
        public bool disabled = false;

        public HintSystem(Map map)
        {
            // Every flag starts false, so each hint can appear at most once per instance; map is
            // first read only when popHint gets past the disabled check.
            hasShown = new bool[64];
            this.map = map;
        }

        /// <summary>
        /// Checks run in this order: disabled, then the tutorial flag, then hasShown. In tutorial
        /// mode the whole decision moves to popHintSimplified, which only has text for TUTORIAL and
        /// SCENARIO_DARK_EMPIRE. Any other hint popped then is still marked shown with nothing
        /// displayed, so later calls for it return early even once map.tutorial is false.
        /// </summary>
        public void popHint(hintType hint)
        {
            if (disabled) return;
            else{
                if (map.tutorial){
                    // No flag is set on this path because popHintSimplified does its own hasShown
                    // check and marking; setting it here first would make that method return at
                    // its check and show nothing.
                    popHintSimplified(hint);
                }
                else
                {
                    // A repeat request stops here; e.g. a second popHint(hintType.INFILTRATION)
                    // after the first returns with no pop-up.
                    if (hasShown[(int)hint]) return;

                    // The flag is set before the body is built or displayed, so if building it or
                    // popMsgHint throws, the hint still counts as shown and is not retried.
                    hasShown[(int)hint] = true;

                    // Each branch builds a body and a title and passes false as popMsgHint's third
                    // argument. Because hint holds a single value and the chain is else-if,
                    // exactly one branch runs, with the final else as the fallback.
                    if (hint == hintType.INIT)
                    {
                        string body = "Shadows of Forbidden Gods is a game of infiltration and secret plans. Your agents serve your God, and are its primary tools to weaken and undermine the human societies.\n\nYour God will wake slowly, and as it does it will unlock more powers to use, be able to recruit more agents, and gain power faster.\n\nWhile it wakes, your agents will be undermining the human societies, and strengthening their enemies, such as the orcs. The heroes will oppose your agents, and try to fix the damage they are doing, or even kill your agents, if your agents become too obvious.";
                        // Titled with the game's name instead of a "Hint:" label.
                        map.world.prefabStore.popMsgHint(body, "Shadows of Forbidden Gods", false);
                    }

                    else if (hint == hintType.INFILTRATION)
                    {
                        // The body is four literals joined with +. The + adds no separator, so any
                        // space or line break between sentences has to sit inside the quotes
                        // themselves.
                        string body = "Infiltration is a core element of gameplay and is a good place to start your work, as it enables many challenges which can prove useful throughout the course of the game."+
                             "It represents your cultists, embedded in human society, working their way into all levels, from the servants to the guards to the advisors. " +
                             "It can be seen on the location information, or by dark tendrils reaching into infiltrated locations' map icons.\n\n" +
                             "Infiltrating takes longer the higher the security of a location is. Decrease security first by causing unrest, or by infiltrating surrounding locations. Unrest can be caused by a number of means, one of which is causing a famine by cutting off food from surrounding villages.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Infiltration", false);
                    }

                    else if (hint == hintType.HIGH_SEC)
                    {
                        // Has its own flag apart from INFILTRATION, so a player can get both
                        // pop-ups; this body repeats the unrest and neighbour-infiltration advice
                        // and adds rulers and hovering as further points.
                        string body = "You are infiltrating a location with high security. The higher the security in the settlement, the harder it is to infiltrate. Cities have higher security than smaller settlements, and capitals have especially high security.\n\nSecurity can be reduced by causing unrest, say by starting a famine by cutting off food supply from surrounding locations by raiding them, or by infiltrating the surrounding locations first. Enshadowed rulers will also reduce security, as they welcome the cult in.\n\nInfiltrating cities often requires preparation beforehand, and you should check the security situation by hovering over it on the left-hand-side to evaluate by the security is as high as it is, and which factors you are using to reduce it.";
                        map.world.prefabStore.popMsgHint(body, "Hint: High-Security Infiltration", false);
                    }

                    else if (hint == hintType.AGENT_BASICS)
                    {
                        string body = "Agents primarily win the game by completing challenges. Right click to move to a location, then select a challenge from the right-hand side to begin it. The agent will take time depending on its skill and the task's complexity.\n\n" +
                             "As they accomplish challenges, agents will gain profile and menace. Profile indicates how far away they will be detected by heroes, and menace indicates how much of a threat those heroes will consider them. Agents who build up high menace will be attacked by heroes, so beware.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Agent Basics", false);
                    }

                    else if (hint == hintType.MAP_VIEWS)
                    {
                        string body = "Using the number keys you can access various map views. These allow you to more easily identify which settlements belong to which nations, to find modifiers or points of interest or to assess international relationships. \n\nSome views are relative to your currently selected location (such as international relationship view) while some require you to select a particular thing to look for in the right-hand side.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Map Views", false);
                    }

                    else if (hint == hintType.MID_CHALLENGE_EVENTS)
                    {
                        // The ten-turn interval is literal text, not read from map.param, so it
                        // has to be edited by hand if the event timing is changed.
                        string body = "If your agents take too long to complete challenges they will begin to draw attention to themselves. Every ten turns, a random event (usually negative) will occur, which your agent must deal with if they wish to proceed with the challenge. It governs a set of behaviours which will unlock as world panic grows, such as allowing heroes to explore ruins and to progress to higher levels as they train to face the new threats.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Mid Challenge Events", false);
                    }

                    else if (hint == hintType.POLITICS)
                    {
                        string body = "Once you have infiltrated city (especially the capital) you can use heirophants to influence the ruler's opinions. Wars can be started by first causing a ruler to become obsessed with combat and ambition, then degrading international relationships. Wars cause very long lasting devastation, which can be very useful in weakening human nations.\n\nAlternatively, civil wars are started when city rulers disagree with their sovereign, which you can cause by influencing the sovereign in one way and the dukes and duchesses in the other. Ambitious dukes are especially prone to starting civil wars as they try to form independent nations.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Politics", false);
                    }

                    else if (hint == hintType.LOW_MAGIC)
                    {
                        // Nothing here checks the location's Death. The body states it is below
                        // 50%, so only the caller's choice of when to pop LOW_MAGIC makes that
                        // true, and the 50% is fixed text.
                        string body = "The challenge 'Release from Death' scales in response to the amount of death which is present in the location (as can be seen in the modifier view of the location on the right-hand side). This location has a low amount of Death (<50%), and as a result the army generated will be weaker than optimal. Death magic benefits strongly from set-up, by deliberately creating death (through plagues, famines, war or natural disasters) and then exploiting it.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Low Magic", false);
                    }

                    else if (hint == hintType.IASTUR_REGEN)
                    {
                        // The 50% rate is part of the fixed text rather than a parameter read.
                        string body = "Iastur regains power at 50% faster rates than usual, but cannot regenerate power while the Laughing Tome is not being read. It must either be in a person's inventory in its normal (non-bound) state, or in a location in the form of the 'Laughing King's Tome' modifier for Iastur's power to return.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Iastur's Power Regeneration", false);
                    }

                    else if (hint == hintType.INCOME)
                    {
                        // The title, "Gold from Rulers", differs from the enum name. The body
                        // speaks as if world panic has already risen, which popHint does not
                        // check.
                        string body = "Heroes and agents can gain gold by a number of ways, but now that world panic has risen sufficiently, heroes will start receiving funding from their home cities. Rulers will occasionally donate gold from their treasuries to the heroes of the world. Your agents can benefit too. An agent created in a human settlement will have that place as their home location. If the ruler of that place falls into shadow, they will start funding your agent periodically. Hover over the local-action 'fund hero' in the right hand side to see motivation breakdown for this funding.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Gold from Rulers", false);
                    }

                    else if (hint == hintType.DISRUPTING_SKIRMISH)
                    {
                        string body = "When attacked, heroes stop the action they are doing, and may well go heal before they start another quest. You can use this to your advantage, by attacking heroes and retreating, to stop them from chasing another agent of yours, or to stop them from completing a quest which could interfere with your plans. The Cursed is well suited to this, as she reduces the damage a hero deals in combat, allow you to survive the combat reliably, long enough for you to slip away.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Disrupting Skirmish", false);
                    }

                    else if (hint == hintType.CHOSEN_ONE_FUNDING)
                    {
                        string body = "Nobles with high awareness, as long as they do not fall into shadow, will try to fund the Chosen One to serve as their champion against the coming darkness. The Chosen One as a result will almost always have wealth to spend, and can afford the best minions and items which humanity can provide, letting them oppose you with lethal effectiveness.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Chosen One Funding", false);
                    }

                    else if (hint == hintType.VINERVA_SEED)
                    {
                        string body = "Vinerva Seeds allow you to expand to new locations, often those unreachable by normal growth, such as across the ocean or great deserts. To use, simply use Vinerva's Heart of the Forest power on the location where the agent carrying the seed is situated.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Vinerva Seed", false);
                    }

                    else if (hint == hintType.WORLD_PANIC)
                    {
                        // Like AWARENESS below, this text announces a rise without reading any
                        // panic value; when it appears is decided entirely by the call site.
                        string body = "World Panic is growing. This value, visible in the top right, indicates how visible your actions are in the world, and how much the average citizen of the world is afraid of these changing times. They may not know WHY the world is falling apart, but they are beginning to realise it is. This will affect their behaviour, and they will begin to gain awareness of the true threat, in time.";
                        map.world.prefabStore.popMsgHint(body, "Hint: World Panic", false);
                    }

                    else if (hint == hintType.AWARENESS)
                    {
                        string body = "Awareness is growing. Visible via a map view, this represents the humans who know not just that the world is in trouble, but also why. These people know the truth about your return (to some degree, at least), and will take steps to prevent it and stop you. They are more likely to take pre-emptive action against the shadow, and to fund the Chosen One, as they begin to form an alliance to stop you.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Awareness", false);
                    }

                    else if (hint == hintType.VINERVA_MENACE)
                    {
                        string body = "As you use harmful powers around your Hearts of the Forest, humanity will take note and begin to consider sending their armies to burn your trees to the ground. Hover over any Heart of the Forest point of interest in the left-hand-side to get a view of its menace and the greatest threat against it. Human societies will use national actions to deploy their armies if they feel the menace is high enough.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Vinerva Menace", false);
                    }

                    else if (hint == hintType.SOCIALGROUP_MENACE)
                    {
                        // The body reports a razing as already done. Nothing here checks it, so
                        // the call site decides when the statement holds.
                        string body = "A non-human social group (such as an orcish horde) or one outsides the bounds of normal humanity (such as the Dark Empire) has razed a human settlement. This will increase their menace, and in a similar way to how agent menace increases the chance of a hero attacking an agent, this will increase the chance of a human nation attacking this threat, now they see the danger it poses.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Non-human Social Group Menace", false);
                    }

                    else if (hint == hintType.BASICS)
                    {
                        // Shares the title "Hint: Basics" with TUTORIAL but has its own flag, so a
                        // player can see two pop-ups with the same title. TUTORIAL's body adds
                        // click-cycling and a first move.
                        string body = "Select agents and other units by left-clicking. Right click to move.\n\nOnce your agents are in the various locations (primarily human ones) you can select a challenge to perform by left-clicking on those presented in the right-hand panel.\n\nNew agents can be recruited and god-powers employed using the buttons down the lower-left of the UI";
                        map.world.prefabStore.popMsgHint(body, "Hint: Basics", false);
                    }

                    else if (hint == hintType.ALLIANCE_REDEEM)
                    {
                        string body = "The Alliance is able to redeem rulers within their territory. Through a lore-type challenge, heroes can remove half the shadow from any location's ruler under The Alliance's control. During Crusades, however, due to the necessity to save the cities and villages they occupy they will simply execute any ruler they regard as too far lost to the shadow, to replace them rapidly with a new ruler rather than spend the time to redeem them.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Ruler Redeemed", false);
                    }

                    else if (hint == hintType.ALLIANCE_STRONG)
                    {
                        // ALLIANCE_STRONG and ALLIANCE_WEAK share this title and the first
                        // paragraph word for word. Only the second paragraph differs: this one
                        // says the Alliance is immune to shadow, while the WEAK text says it can
                        // be infiltrated. The caller decides which pops, and each has its own
                        // flag, so both can appear.
                        string body = "The Alliance is humanity's last stand against the darkness. Finally aware to the threat the world faces, and politically united, they will form a shieldwall around the remaining cities of humankind, and resist your efforts, while striking out with deadly crusades to reclaim lost lands and eradicate threats.\n\nThis Alliance is immune to shadow and infiltration, and these strategies will not work against them. This option can be changed in advanced options when generating a new game, to allow you to play with the possibility of infiltrating, subverting or corrupting The Alliance (although they will be prepared for this and attempt to counter it)";
                        map.world.prefabStore.popMsgHint(body, "Hint: Alliance against the Dark", false);
                    }

                    else if (hint == hintType.ALLIANCE_WEAK)
                    {
                        // The first paragraph must be kept in step with ALLIANCE_STRONG's when
                        // either is edited.
                        string body = "The Alliance is humanity's last stand against the darkness. Finally aware to the threat the world faces, and politically united, they will form a shieldwall around the remaining cities of humankind, and resist your efforts, while striking out with deadly crusades to reclaim lost lands and eradicate threats.\n\nThe Alliance has stronger armies, and access to powerful quests to redeem their rulers, but are still mortal, and can still be infiltrated or enshadowed, if you can get around their additional security precautions.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Alliance against the Dark", false);
                    }

                    else if (hint == hintType.SHADOW_DEAD_PARENT)
                    {
                        string body = "The parent hero of your shadow is dead. This does not need to prevent the shadow from existing, however. It is now bound to that location (unless it can slip into the shadows and roam free) as it will not lose HP while standing on the location where it's parent hero died.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Shadow's Parent Killed", false);
                    }

                    else if (hint == hintType.AGENT_RECRUITMENT)
                    {
                        string body = "You require two things to summon an agent: A space in your roster and a recruitment point. You gain recruitment points over time, and your roster capacity will increase as your God breaks seals.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Agent Recruitment", false);
                    }

                    else if (hint == hintType.TUTORIAL)
                    {
                        // This body and title are repeated verbatim in popHintSimplified, which is
                        // the copy shown in tutorial mode. Editing only this one changes just the
                        // non-tutorial pop-up.
                        string body = "Select agents and other units by left-clicking on their location, clicking multiple times to cycle through or select the location itself. Right click to move.\n\nOnce in the various locations (primarily human ones) you can select a challenge to perform by left-clicking on those presented in the right-hand panel.\n\nBegin by moving to the city to the South-East";
                        map.world.prefabStore.popMsgHint(body, "Hint: Basics", false);
                    }

                    else if (hint == hintType.DARK_EMPIRE)
                    {
                        string body = "The Dark Empire is your shadow's main military force. You can use your Dark Empire's leader, initially the Monarch, to start Dark Crusades to spread your shadow to new lands.\n\nIf The Monarch is killed, a new agent can be crowned leader of the Dark Empire at its capital city, using the 'Dark Coronation' challenge";
                        map.world.prefabStore.popMsgHint(body, "Hint: Dark Empire", false);
                    }

                    else if (hint == hintType.DEEP_ONES)
                    {
                        // The 100% and 300% cult charge thresholds are literal text, not read from
                        // map.param.
                        string body = "Deep Ones are a minor race with whom you can build an ad-hoc alliance. Nurturing their cults, by keeping them hidden from heroes, will allow you to curse human families, changing them into Deep Ones who can assist you. \n\nWhen past 100% charge, the cult will cause shadow and madness in the affected location, and if the cult reaches 300% it will assume control of the location, and allow you to transform nearby human populations into yet more Deep Ones, counting towards victory.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Deep Ones", false);
                    }

                    else if (hint == hintType.TAGS)
                    {
                        // Both values are read from map.param when this hint first pops, so the
                        // text reflects the settings at that moment. The liking value appears
                        // twice, once as a + bonus. E.g. with utility_person_FromLiking at 10 and
                        // utility_person_FromExtremeLiking at 20, the text says "add or subtract
                        // 10", "alter it by 20" and "+10 motivation".
                        string body = "Tags are concepts an NPC's AI can have personal opinions on. Seen in their likes/dislikes section, these add or remove motivation for performing individual tasks. If a hero or ruler has a liking/disliking towards a particular tag, they will add or subtract " + map.param.utility_person_FromLiking.ToString() +
                             " from their motivation, while an extreme liking or dislike will alter it by " + map.param.utility_person_FromExtremeLiking.ToString() + ". Other calculations remain the same.\n\n"+
                             "Quests and actions' tags can be seen by hovering over them, and can have both a positive and a negative set of tags. Negative tags apply the negative of their motivation. " +
                             "For example, a cure disease quest will have 'disease' as a negative tag, so that a hero who dislikes disease will gain a +"+map.param.utility_person_FromLiking.ToString()+" motivation for accomplishing that quest.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Tags", false);
                    }


                    else if (hint == hintType.OPHANIM_FAITH)
                    {
                        // Reads World.staticMap.param rather than this instance's map.param. Each
                        // proportion is scaled by 100 and cast to int, which truncates: 0.256
                        // becomes 25.6 and then 25, and 0.999 shows as 99. The
                        // neighbouring-location 25% is literal text, not a parameter.
                        string body = "Ophanim's Faith grows based on a number of factors, primarily the fear of shadow. People are driven to joining it if they see shadow in the world, nearby or in their very city.\n\nIf the world is more than " + ((int)(100.0*World.staticMap.param.prop_opha_faithWorldShadowReq)).ToString() + "% enshadowed, if they are neighbouring a location with at least 25% shadow, or if they are in a location with at least "+ ((int)(100.0 * World.staticMap.param.prop_opha_faithOwnShadowReq)).ToString() + "% shadow. It is fastest if the shadow is in the location itself, and slowest for world shadow.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Ophanim Faith", false);
                    }

                    else if (hint == hintType.MAGIC)
                    {
                        // The body carries <b>…</b> Unity rich-text tags. They render as bold only
                        // if the message display interprets rich text; otherwise they show as
                        // typed.
                        string body = "Magic is mostly optional. While you do not undertake magical research or unlock agents with magical talents, the mages of the world will not risk the dangers of arcane study, and instead remain low-level, content with weak magics. \n\n" +
                        "Once they detect that new powers are gaining magical power, however, they will begin a <b>magical arms race</b>, where they will have high motivation to uncover as many <b>arcane secrets</b> as possible, to deny you access to them and to increase their own power." +
                        "\n\nMagical power is mastered, in various schools, by finding and studying <b>Arcane Secrets</b>, which are uncovered occasionally in libraries, but can also be researched at the cost of gold in these, produced by The Plague Doctor as he performs gruesome medical research on plague victims, or by studying the soul of heroes as it departs this world.";
                        map.world.prefabStore.popMsgHint(body, "Hint: Magic", false);
                    }

                    else if (hint == hintType.MAGICAL_MASTERY)
                    {
                        // Shares the title "Hint: Magic" with MAGIC. Its four paragraphs are
                        // joined with +, each after the first starting with a blank line.
                        string body = "As you gain magical talent, you can master magical schools. These allow different sources of magic in the world to be exploited. Geomancy requires geomantic loci, death magic requires locations with recent death, while blood magic requires personal items or human souls." +
                        "\n\nMany magical challenges involve 'channelling', in which spells are cast over many turns and can be detected at a distance. These will give the menace and profile penalties at the start of casting, instead of the end, so early interruption does not prevent your agent gaining menace and profile." +
                        "\n\nHostile mages can employ geomantic loci to attack your casters while they channel, but in return your casters can create arcane fortresses, expending some of the power at the magical source in exchange for defence against magical assault by heroic mages." +
                        "\n\nNote that since your channelled spell drains its source of power over time, and depends on it for the strength of its effects, it may be best to cease cancelling if the source of power (such as the geomantic locus) becomes depleted, and move on to another";
                        map.world.prefabStore.popMsgHint(body, "Hint: Magic", false);
                    }

                    else if (hint == hintType.SCENARIO_DARK_EMPIRE)
                    {
                        // This text is duplicated in popHintSimplified, and tutorial mode shows
                        // that copy, so both must be edited together to stay the same.
                        string body = "This tutorial scenario allows you to try out various strategies for taking an enshadowed nation from minor power to world-ruling empire. It does not feature heroes or ruler responses, to allow you to view the mechanics in isolation" +
                         "\n\nA good start would be to recruit 'The Monarch', a unique agent. She can transform the enshadowed kingdom into a Dark Empire, and can then use 'Dark Crusade' to order it to invade its larger neighbour" +
                         "\n\nBy default, the Dark Empire will lose, as it is weaker, however your agents (including potential new recruits) can turn the tables. Various strategies to weaken your enemy before invading are:" +
                         "\n\n-Start a plague, in the infiltrated sewer system in the light kingdom. Wait for the plague to decrease their military capabilty, and invade when they are weak" +
                         "\n\n-Raid their farmland to start famines, their military will be crippled by lack of food after a few turns" +
                         "\n\n-Simply spread shadow via wells of shadow, until you can employ 'Welcome Defeat' on The Monarch";
                        map.world.prefabStore.popMsgHint(body, "Scenario: Dark Empire", false);
                    }

                    else if (hint == hintType.ORC_PLUNDER)
                    {
                        string body = "Whenever an orc army or an orc raiding party (formed by a Warlord) performs a 'raze settlement' action, they take a portion of its wealth back to their home fortress as plunder. This will be accessible to any agent when you have infiltrated the fortress' location. Gold gained is based on population and prosperity. Orc Raiders under a warlord gain more per turn than an army does.";
                        // Titled "Orc Plunder", without the "Hint:" prefix most branches use.
                        map.world.prefabStore.popMsgHint(body, "Orc Plunder", false);
                    }


                    else
                    {
                        // Every declared member has a branch above, so this runs only for a value
                        // cast to hintType that names no member, such as (hintType)40. Enum
                        // ToString then gives the number, so the body reads "Unhandled hint: 40".
                        // The flag for that slot has already been set.
                        string body = "Unhandled hint: " + hint.ToString();
                        map.world.prefabStore.popMsgHint(body, "Hint: Message missing", false);
                    }
                }
            }
        }

        /// <summary>
        /// Tutorial-mode counterpart of popHint with the same disabled and hasShown checks; popHint
        /// calls it when map.tutorial is set, and it does not read map.tutorial itself. It has text
        /// only for TUTORIAL and SCENARIO_DARK_EMPIRE; every other hint passed in is marked shown
        /// without a pop-up.
        /// </summary>
        public void popHintSimplified(hintType hint)
        {

            // Repeats popHint's check so that a direct call also respects disabled.
            if (disabled) return;
            else
            {
                if (hasShown[(int)hint]) return;

                // The flag is set before the type tests, so a hint with no text here uses up its
                // flag. E.g. popHintSimplified(hintType.MAGIC) shows nothing, and a later
                // popHint(hintType.MAGIC) outside tutorial mode returns at the hasShown check.
                hasShown[(int)hint] = true;

                // Same body and title as the TUTORIAL branch in popHint; the two copies must
                // change together.
                if (hint == hintType.TUTORIAL)
                {
                    string body = "Select agents and other units by left-clicking on their location, clicking multiple times to cycle through or select the location itself. Right click to move.\n\nOnce in the various locations (primarily human ones) you can select a challenge to perform by left-clicking on those presented in the right-hand panel.\n\nBegin by moving to the city to the South-East";
                    map.world.prefabStore.popMsgHint(body, "Hint: Basics", false);
                }

                // A plain if rather than else-if; since hint holds one value, at most one of the
                // two blocks runs either way.
                if (hint == hintType.SCENARIO_DARK_EMPIRE)
                {
                    string body = "This tutorial scenario allows you to try out various strategies for taking an enshadowed nation from minor power to world-ruling empire. It does not feature heroes or ruler responses, to allow you to view the mechanics in isolation" +
                         "\n\nA good start would be to recruit 'The Monarch', a unique agent. She can transform the enshadowed kingdom into a Dark Empire, and can then use 'Dark Crusade' to order it to invade its larger neighbour" +
                         "\n\nBy default, the Dark Empire will lose, as it is weaker, however your agents (including potential new recruits) can turn the tables. Various strategies to weaken your enemy before invading are:" +
                         "\n\n-Start a plague, in the infiltrated sewer system in the light kingdom. Wait for the plague to decrease their military capabilty, and invade when they are weak" +
                         "\n\n-Raid their farmland to start famines, their military will be crippled by lack of food after a few turns" +
                         "\n\n-Simply spread shadow via wells of shadow, until you can employ 'Welcome Defeat' on The Monarch";
                    map.world.prefabStore.popMsgHint(body, "Scenario: Dark Empire", false);
                }
            }
        }
    }
}
