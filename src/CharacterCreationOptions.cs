/*
 * Defines the game's core data and deity rules: an Evidence record, a GameOptions bag of new-game
 * settings, the abstract God base class, and one concrete god, Iastur (God_LaughingKing). A God is
 * given its Map through setup(), which registers its powers and their seal requirements. Each turn
 * turnTick_PowerGain() adds getPowerPerTurn() to the overmind's power, capped at seals broken plus
 * one. breakSeal() either grants power or, once the broken count reaches the length of
 * getSealLevels(), awakens the god. Iastur's regeneration runs at a higher rate only while an
 * unbound Laughing Tome is held by a ruler or non-commandable unit, or lies as a property at a
 * location.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Code
{
    /// <summary>
    /// Record of one piece of evidence; the constructor sets only the drop turn and every other
    /// field keeps its default until game code fills it in.
    /// </summary>
    public class Evidence
    {
        public Unit pointsTo;
        /// <summary>
        /// Starts at -1 rather than 0, so an index of 0 can be told apart from an unset value.
        /// </summary>
        public int pointsToPerson = -1;
        public Unit assignedInvestigator;

        public double weight;
        public int turnDropped = 0;
        public int rumourCounter;

        public bool reportedToSociety = false;
        public int turnSubmitted=0;
        public int locationFound = 0;
        public bool instaDiscover = false;

        /// <summary>
        /// Stores the turn on which the evidence was created in turnDropped.
        /// </summary>
        public Evidence(int turn)
        {
            turnDropped = turn;
        }
    }

    /// <summary>
    /// Settings chosen for a new game; most flags default to false and both event flags default to
    /// true.
    /// </summary>
    public class GameOptions
    {
        public int sizeX;
        public int sizeY;
        public int seed = 0;
        public int difficulty = 0;
        public bool turnLimit = false;
        public bool noOrcs = false;

        public int alliance = 0;

        public bool eventsMidChallenge = true;
        public bool eventsMain = true;

        public bool opt_shuffleInitialSeed = false;

        public bool noDeepOnes = false;

        public bool pangea = false;

        public bool conclaves = false;

        /// <summary>
        /// Takes the default map size from the static map's parameters; if World.staticMap is null,
        /// sizeX and sizeY stay at 0.
        /// </summary>
        public GameOptions()
        {
            if (World.staticMap!=null)
            {
                sizeX = World.staticMap.param.mapGen_sizeX;
                sizeY = World.staticMap.param.mapGen_sizeY;

                // This check comes after the normal sizes are read, so a tutorial map replaces
                // them with the simple sizes.
                if (World.staticMap.tutorial)
                {
                    sizeX = World.staticMap.param.mapGen_simpleSizeX;
                    sizeY = World.staticMap.param.mapGen_simpleSizeY;
                }

                World.log("Game opts default values " + sizeX + "," + sizeY);
            }
        }
    }


    /// <summary>
    /// Base for every selectable deity; subclasses supply names, texts, seal thresholds, agent caps
    /// and powers, and may override the power economy.
    /// </summary>
    public abstract class God
    {
        public abstract string getName();
        public abstract string getDescMechanics();
        public abstract string getDescFlavour();

        public abstract List<Power> getPowers();
        public abstract int getMaxTurns();

        /// <summary>
        /// The array's length is the number of seals; breakSeal awakens the god once the broken
        /// count reaches that length.
        /// </summary>
        public abstract int[] getSealLevels();

        public abstract int[] getAgentCaps();

        public abstract string getAwakenMessage();

        /// <summary>
        /// powers and powerLevelReqs are parallel lists: entry i of powerLevelReqs is the seal
        /// count needed for powers[i], so every Add to one list must be matched by an Add to the
        /// other.
        /// </summary>
        public List<Power> powers = new List<Power>();
        public List<int> powerLevelReqs = new List<int>();

        public Map map;

        public bool awake = false;

        public God()
        {
            

        }

        /// <summary>
        /// Must run before any method that reads map; subclass overrides call this first so the
        /// powers they build already see this.map.
        /// </summary>
        public virtual void setup( Map map)
        {
            this.map = map;


        }

        public virtual bool hasSupplicantStartingTraits()
        {
            return false;
        }

        public abstract double getWorldPanicOnAwake();

        public virtual List<Trait> getSupplicantStartingTraits()
        {
            return null;
        }

        public virtual string getDetailedMechanics()
        {
            return "This God has no special mechanics";
        }

        public virtual string lockMessage()
        {
            return "Coming Soon...";
        }

        /// <summary>
        /// Places the tomb and shows the basics hint; overrides call this before adding their own
        /// start-of-game setup.
        /// </summary>
        public virtual void onStart(Map map)
        {
            map.placeTomb();
            map.hintSystem.popHint(HintSystem.hintType.BASICS);
        }

        public virtual Sprite getSupplicant()
        {
            return map.world.textureStore.agent_supplicant;
        }

        /// <summary>
        /// Default regeneration scales with max power, so with 2 seals broken (max 3) a turn yields
        /// 3 × overmind_powerRegen × the difficulty multiplier.
        /// </summary>
        public virtual double getPowerPerTurn()
        {
            double gain = map.param.overmind_powerRegen * map.overmind.god.getMaxPower() * map.difficultyMult_shrinkWithDifficulty;
            return gain;
        }

        /// <summary>
        /// Adds one turn of regeneration and then clamps, so power can never stay above
        /// getMaxPower().
        /// </summary>
        public virtual void turnTick_PowerGain()
        {
            map.overmind.power += getPowerPerTurn();
            if (map.overmind.power > map.overmind.god.getMaxPower())
            {
                map.overmind.power = map.overmind.god.getMaxPower();
            }

        }

        public virtual Sprite getGodPortrait( World world)
        {
            return world.textureStore.clear;
        }

        public virtual void turnTick()
        {
            
        }
        public virtual Sprite getGodBackground(World world)
        {
            return null;
        }

        public virtual string getCredits()
        {
            return "";
        }

        public virtual bool selectable()
        {
            return false;
        }

        public virtual string powerIncreaseText()
        {
            return "Your maximum Power increases";
        }

        /// <summary>
        /// When sealsBroken reaches the number of seal levels the god awakens; any earlier seal
        /// only grants one point of power and shows the seal message.
        /// </summary>
        public virtual void breakSeal(int sealsBroken)
        {
            if (sealsBroken >= getSealLevels().Length)
            {
                awake = true;
                awaken();
            }
            else
            {
                map.overmind.power += 1;
                map.world.prefabStore.popMsgSeal();
            }
        }

        /// <summary>
        /// Matches the requirement exactly, so this lists only the powers that become available at
        /// that seal, not all powers up to it.
        /// </summary>
        public List<Power> getPowersUnlocked(int seal)
        {
            List<Power> toRet = new List<Power>();

            for(int i=0; i<powers.Count; i++)
            {
                if ( powerLevelReqs[i]==seal)
                {
                    toRet.Add(powers[i]);
                }
            }

            return toRet;
        }

        public virtual string getSealUITextUpper()
        {
            return "";
        }

        public virtual string getSealUITextLower()
        {
            return "";
        }

        public virtual void awaken()
        {
            awake = true;

            map.world.prefabStore.popMsgGodAwakens();
        }

        public virtual bool usesConventionalSeals()
        {
            return true;
        }

        /// <summary>
        /// One point of maximum power per broken seal plus one to start: 0 seals gives 1, 4 seals
        /// gives 5.
        /// </summary>
        public virtual int getMaxPower()
        {
            int powerMax = map.overmind.sealsBroken + 1;

            return powerMax;

        }
        public virtual string getPowerDesc()
        {
            return "Power is how your God casts their powers, and regenerates over time faster as more of the seals holding back your God are broken. Powers can be cast on either locations or units, and have a range of effects unique to the particular God you have chosen. New powers are unlocked as seals are broken and your God regains their true majesty.";
        }
        public virtual string getSealDesc()
        {
            return "Seals hold your God back from Awakening and employing their full power. Now that the stars are right, the seals will break, until the God returns. For each broken seal your maximum power increases by 1, and you may gain new abilities and agent capacity.";
        }


    }

    /// <summary>
    /// Iastur, whose power regenerates quickly only while the Laughing Tome is out in the world,
    /// and whose awakening places a soul property at the Elder Tomb.
    /// </summary>
    public class God_LaughingKing : God
    {
        public God_LaughingKing()
        {



        }

        /// <summary>
        /// Registers ten powers, each paired with its unlock seal count, most of them read from
        /// map.param.
        /// </summary>
        public override void setup(Map map)
        {
            base.setup(map);

            this.powers.Add((new P_WhatTheGameBrings(this.map)));
            this.powerLevelReqs.Add(0);

            this.powers.Add((new P_DevilMakesWork(this.map)));
            this.powerLevelReqs.Add(map.param.power_devilMakesWorkUnlock);

            this.powers.Add(new P_ForIdleHands(this.map));
            this.powerLevelReqs.Add(map.param.power_IdleHandsUnlock);

            this.powers.Add(new P_StoriesToldInDreams(this.map));
            this.powerLevelReqs.Add(map.param.power_storiesInDreamsUnlock);

            this.powers.Add(new P_ItsJustAGame(this.map));
            this.powerLevelReqs.Add(map.param.power_itsAllAGameUnlock);

            this.powers.Add(new P_Fascinate(this.map));
            this.powerLevelReqs.Add(map.param.power_fascinateReq);

            this.powers.Add(new P_HystericalTome(this.map));
            this.powerLevelReqs.Add(7);

            this.powers.Add(new P_PSV_EveryoneShallPlay(this.map));
            this.powerLevelReqs.Add(map.param.power_everyoneShallPlayLevel);

            this.powers.Add(new P_IncoherentThoughts(this.map));
            this.powerLevelReqs.Add(6);

            this.powers.Add( new P_WarpReality( this.map) );
            // getAgentCaps() has 10 entries, so this power needs 9 seals, the same as the number
            // of seal levels in getSealLevels().
            this.powerLevelReqs.Add( this.getAgentCaps().Length-1);

        }

        public override string getDescFlavour()
        {
            return "A certain cursed scripture, lost to the ages aeons ago, tells a tale of The Laughing King. Both incredulous occult circles and respected divination schools claim that once every millennia this same Tome resurfaces, driving it's readers insane and spreading a terrible darkness across the world.\n\nReaders of The Laughing King know the truth of this world, the worlds to come and the worlds that preceded this one.";
        }

        public override string getDescMechanics()
        {
            return "The Laughing King's mechanics revolve around a carried item, a Tome which causes insanity and obsession in all who possess it. It can be given and taken from agents, heroes and rulers, and serves as the focal point of this Elder God's powers.\nIastur is designed to be an Elder themed around madness, deception and the act of playing games. The Elder itself is a part of a game that it cannot comprehend, and whilst it no longer remembers itself, it retains its capering disposition and alien nature. It is designed to be a forgiving Elder that offers an easier game, with a number of abilities that should mitigate potential mistakes a new player might make.";
        }

        public override string getName()
        {
            return "Iastur, The Laughing King";
        }

        /// <summary>
        /// Never selectable in the demo; otherwise it depends on the World.victory_snake flag.
        /// </summary>
        public override bool selectable()
        {
            if (World.demo)
            {
                return false;
            }
            return World.victory_snake;
        }

        public override string lockMessage()
        {
            if (World.demo)
            {
                return "Unavailable in demo";
            }
            return "Win a victory with She Who Will Feast to unlock";
        }

        public override string getCredits()
        {
            return "Contributing Designer: Jordan Vale";
        }

        public override string getDetailedMechanics()
        {
            string s = "";

            s += "Iastur's mechanics revolve around <b>The Laughing Tome</b>. This will first be held by The Supplicant, Iastur's first worshipper, beneficiary and victim. The book turns any person, be they ruler or hero, insane as they read its pages, other than agents already under your control.";
            s += "\n\n<b>The Book</b>";
            s += "\nThe Tome passes between agent and hero, harming both you and they in turn. First it must be either placed in a location, to drive the population and ruler insane by increasing the <b>madness</b> modifier of the location, or directly given to a character, by either raiding a ruler's vault or by gaining access to a hero's personal items. Once sent out it will increase the insanity until a hero is able to bind it. Once bound, the hero can use it against Iastur at any library. Kill them, steal it back, or endure their attack. After this, it will become available to you once again.";

            s += "\n\n<b>Powers</b>";
            s += "\nIastur regains power far more quickly while the book is being read by mortal eyes, and so deploying it as frequently as possible is highly useful. Iasturs powers revolve around mind-games, and has the ability to alter AI preferences. This can be useful to reduce the aggression of a hero to avoid them attacking your forces, or to make them sufficiently aggressive to act on the paranoid thoughts the insanity has inflicted on them.";

            s += "\n\n<b>Victory And Defeat</b>";
            s += "\nAs Iastur awakens his soul will be exposed to the world. Your agents can use The Tome to strengthen it, and if it reaches 300% Iastur will win his unique victory. The heroes can act against it, however, if they can seize the tome, and use it to kill Iastur by using his book against him.";


            return s;
        }

        public override Sprite getSupplicant()
        {
            return map.world.textureStore.agent_supplicantIastur;
        }

        /// <summary>
        /// Nine thresholds, so breakSeal awakens Iastur when the ninth seal breaks.
        /// </summary>
        public override int[] getSealLevels()
        {
            int[] seals = {12, 24, 44, 72, 108, 152, 204, 264, 360 };
       
            return seals;
        }

        /// <summary>
        /// Ten entries, one for each count of broken seals from 0 to 9.
        /// </summary>
        public override int[] getAgentCaps()
        {
            int[] agents = { 2, 2, 3, 3, 4, 4, 4, 5, 5, 6 };
         
            return agents;
        }
        public override int getMaxTurns()
        {
            return 500;
        }

        public override Sprite getGodBackground( World world)
        {
            return world.textureStore.god_laughing;
        }

        /// <summary>
        /// Hides passive-only powers and any power whose seal requirement is above the current
        /// sealsBroken, so the list grows as seals break.
        /// </summary>
        public override List<Power> getPowers()
        {
            List<Power> powersNow = new List<global::Assets.Code.Power>();

            for (int i=0; i<this.powers.Count; i++)
            {
                if (powers[i].isPassiveOnly())
                {
                    continue;
                }
                if (this.powerLevelReqs[i] > this.map.overmind.sealsBroken)
                {
                    continue;
                }
                powersNow.Add(this.powers[i]);
            }

            return powersNow;
        }

        public override double getWorldPanicOnAwake()
        {
            return 0.75;
        }

        /// <summary>
        /// Only the first location with a Set_TombOfGods settlement gets the soul property; the
        /// break stops a second one being added.
        /// </summary>
        public override void awaken()
        {
            base.awaken();
            //make soul

            foreach( Location l in map.locations)
            {
                if ( l.settlement is Set_TombOfGods)
                {
                    Pr_Iastur i = new Pr_Iastur(l);
                    i.charge = 100;
                    l.properties.Add(i);

                    break;
                }
            }

        }

        public override string getAwakenMessage()
        {
            return "Iastur's Soul is now laid bare, taking up residence in the Elder Tomb. Agents and Heroes alike can now interact with it.\n\nIf the Iastur's Soul modifier reaches 0% Iastur will die, as he has many times before, and you will lose. If it reaches 300% you will win the game.";
        }

        public override bool hasSupplicantStartingTraits()
        {
            return true;
        }

        /// <summary>
        /// Reports the regeneration rate the Tome state allows right now: the first loop looks for
        /// an unbound Tome among people's items, the second for a Tome property at a location.
        /// </summary>
        public override double getPowerPerTurn()
        {
            bool anySet = false;

            foreach(Person p in map.persons)
            {
                if (anySet)
                {
                    break;
                }
                // Only rulers (rulerOf not -1) and people whose unit is not commandable count, so
                // a Tome carried by the player's own agents does not raise the rate.
                if (p.rulerOf!=-1 || ( p.unit!=null && !p.unit.isCommandable()))
                {
                    foreach( Item i in p.items)
                    {
                        if ( i as I_LaughingTome != null)
                        {
                            if (!(i as I_LaughingTome).bound)
                            {
                                anySet = true;
                                break;
                            }
                        }
                    }
                    
                }
            }
            
            if (!anySet)
            {
                foreach (Location l in map.locations)
                {
                    if (anySet)
                    {
                        break;

                    }

                    // Location properties count here only at human settlements that have a
                    // Society.
                    if( l.settlement as SettlementHuman !=null && l.soc as Society != null)
                    {
                        foreach ( Property p in l.properties)
                        {
                            if ( p as Pr_LaughingTome != null)
                            {
                                anySet = true;
                                break;
                            }
                        }
                    }
                }
            }

            // With 2 seals broken, a Tome in play gives 3 × 1.5 = 4.5 × overmind_powerRegen per
            // turn, and none gives 3 × 0.5 = 1.5 × overmind_powerRegen.
            if ( anySet)
            {
                return map.param.overmind_powerRegen * (map.overmind.sealsBroken + 1) * 1.5;

            }
            else
            {
                return map.param.overmind_powerRegen * (map.overmind.sealsBroken + 1 ) * 0.5;
            }



        }

        /// <summary>
        /// Repeats the Tome search and adds power only when a Tome is found; with no Tome out,
        /// power does not grow at all this turn.
        /// </summary>
        public override void turnTick_PowerGain()
        {

            bool anySet = false;

            foreach (Person p in map.persons)
            {
                if (anySet)
                {
                    break;
                }
                if (p.rulerOf != -1 || (p.unit != null && !p.unit.isCommandable()))
                {
                    foreach (Item i in p.items)
                    {
                        if (i as I_LaughingTome != null)
                        {
                            if (!(i as I_LaughingTome).bound)
                            {
                                anySet = true;
                                break;
                            }
                        }
                    }

                }
            }
            if (!anySet)
            {
                foreach( Location l in map.locations)
                {
                    if (anySet)
                    {
                        break;
                    }
                    // This pass checks every location's properties without a settlement test.
                    foreach( Property p in l.properties)
                    {
                        if ( p as Pr_LaughingTome != null)
                        {
                            anySet = true;
                            break;
                        }
                    }
                }
            }

            if (anySet)
            {

                // Either way getPowerPerTurn runs its own search again; since anySet is true here,
                // the result is the 1.5 rate whenever its own search also finds a Tome.
                double gain = getPowerPerTurn();
                map.overmind.power += gain;

                // Clamps to sealsBroken + 1, the same cap getMaxPower gives.
                if (map.overmind.power > map.overmind.sealsBroken + 1 )
                {
                    map.overmind.power = map.overmind.sealsBroken + 1;
                }
            }
            else
            {
                // With no Tome out and power below the cap, the regeneration hint is shown once
                // burn-in has finished, so the player learns why power is not refilling.
                if ( map.overmind.power < map.overmind.sealsBroken+1 && map.burnInComplete)
                {
                    map.hintSystem.popHint(HintSystem.hintType.IASTUR_REGEN);


                }
            }
        }

        /// <summary>
        /// Builds a fresh list of three traits on each call.
        /// </summary>
        public override List<Trait> getSupplicantStartingTraits()
        {
            List<Trait> traits=new List<Trait>();
            traits.Add(new T_Iastur_ProtectorOfTome());
            traits.Add(new T_Iastur_MaddeningTongues());
            traits.Add(new T_Iastur_FavouriteToy());

            return traits;
        }

        public override Sprite getGodPortrait( World world)
        {
            return world.textureStore.god_laughing_portrait;
        }

        /// <summary>
        /// After the base setup, gives the Supplicant the Tome and adds the Tome-summoning
        /// challenge to the Elder Tomb.
        /// </summary>
        public override void onStart(Map map)
        {
            base.onStart(map);

            foreach( Unit u in map.units)
            {
                // Replaces whatever sits in the first item slot of each Supplicant's person, so
                // that person must already have at least one item slot.
                if ( u as UAE_Supplicant!=null)
                {
                    (u as UAE_Supplicant).person.items[0] = new I_LaughingTome(map);
                }
            }

            foreach ( Location l in map.locations)
            {
                // Every tomb settlement gets its own summoning challenge.
                if ( l.settlement as Set_TombOfGods != null)
                {
                    (l.settlement as Set_TombOfGods).challenges.Add(new Ch_SummonLaughingTome(l));
                }
            }

            // Set after base.onStart so the game starts at exactly 1 power, the cap while no seal
            // is broken.
            map.overmind.power = 1;
            map.hintSystem.popHint(HintSystem.hintType.TAGS);
        }
    }
}
