/*
 * Tracks a person's accumulated madness effects and carries them out. gainMadnessLevel raises the
 * level, builds a pool of effect ids the person is eligible for at that level, picks one, records
 * it in effectsReceived and then calls applyEffect for its one-time consequences. Each turn,
 * turnTick runs onTurnTick for every recorded effect and may also roll one random insane episode.
 * getMightChange, getLoreChange and getUtilityChanges sum per-effect modifiers over the same list.
 * getName and getDesc render the level and the recorded effects through getEffectName and
 * getEffecDesc.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// A trait whose level counts the madness steps taken and whose effectsReceived list is the
    /// state every other method here reads.
    /// </summary>
    public class T_Insane : Trait
    {
        /// <summary>
        /// Effect ids by tier: level-one effects use 0 to 8, level-two effects 10000 to 10006 and
        /// level-three effects 20000 to 20003. Every method in this class tells effects apart only
        /// by comparing against these values, so each value must stay distinct.
        /// </summary>
        public static int L1_TETRAMANIA=0;
        public static int L1_INVICIBILITY_COMPLEX=1;
        public static int L1_LONE_WOLF = 2;
        public static int L1_PARANOIA_COMRADES = 3;
        public static int L1_NIGHTMARES = 4;
        public static int L1_MILD_XENOPHOBIA = 5;
        public static int L1_KLEPTOMANIA = 6;
        public static int l1_CONCEITED = 7;
        public static int L1_VIOLENT_OUTBURST = 8;

        public static int L2_GOD_COMPLEX = 10000;
        public static int L2_THANATOPHOBIA = 10001;
        public static int L2_SHAKY_HANDS = 10002;
        public static int L2_WANDERING_MIND = 10003;
        public static int L2_CONFESSOR = 10004;
        public static int L2_TIRELESS = 10005;
        public static int L2_UNKNOWABLE_OBJECTIVES = 10006;

        public static int L3_CHARISMATIC_DOOMSAYER = 20000;
        public static int L3_DELUSIONS_OF_GRANDURE = 20001;
        public static int L3_PATRICIDAL = 20002;
        public static int L3_MATRICIDAL = 20003;


        /// <summary>
        /// Ids of the effects already gained, in the order they were gained. The pools in
        /// gainMadnessLevel leave out ids already in this list, so a random pick never repeats an
        /// effect. The stat, description, tick and utility methods all loop over this list.
        /// </summary>
        public List<int> effectsReceived=new List<int>();

        /// <summary>
        /// Starts with an empty effectsReceived. level and assignedTo are inherited from Trait.
        /// </summary>
        public T_Insane()
        {
           
        }
        public override string getName()
        {
            // Shows the current level; for example, level 2 gives "Insane (2)".
            return "Insane (" + this.level.ToString() + ")";
        }
        public override string getDesc()
        {
            // Reads the cap from World.staticMap rather than from the person's own map, which is
            // the same source getMaxLevel uses.
            string s="This character has been driven insane. A character may acquire a maximum of "+World.staticMap.param.person_maxMadnessLevels.ToString()+" effects. Effects acquired: ";
            for (int i=0; i < effectsReceived.Count; i++)
            {
                // Adds one line per received effect, in the order gained. An id unknown to both
                // lookup methods renders as "ERROR: ERROR".
                s += "\n -" + this.getEffectName(effectsReceived[i]) + ": " + this.getEffecDesc(effectsReceived[i]);
            }
            return s;
        }
        public override void turnTick(Person p)
        {
            // Units of type UAEN_DeepOne or UAE skip the whole tick, including base.turnTick, so
            // neither recorded effects nor random episodes act on them.
            if (p.unit is UAEN_DeepOne)
                return;
            if (p.unit is UAE)
                return;
            base.turnTick(p);
            // Gives each recorded effect its own tick. onTurnTick never adds to or removes from
            // effectsReceived, so the list does not change during this loop.
            foreach (int i in this.effectsReceived)
            {
                this.onTurnTick(i);
            }
            // Makes one roll per turn against person_insanityTriggerProbability. On success, one
            // of four episodes is drawn. If that episode's own condition fails, nothing happens
            // this turn, because there is no redraw. For example, with a probability of 0.2 and an
            // even draw, each episode is drawn in about 5% of turns.
            if (Eleven.random.NextDouble() < p.map.param.person_insanityTriggerProbability)
            {
                // Next(4) selects the episode; values 0 to 3 each map to one branch below.
                int j = Eleven.random.Next(4);
                if (j == 0)
                {
                    // The bribe episode needs a human settlement and at least ch_bribeCost gold.
                    // The cost is paid, and a Pr_BribedGuards property with charge
                    // ch_bribeDuration is attached to the current location.
                    if (p.getLocation().settlement is SettlementHuman && p.gold >= p.map.param.ch_bribeCost)
                    {
                        p.gold -= p.map.param.ch_bribeCost;
                        Pr_BribedGuards b = new Pr_BribedGuards(p.getLocation());
                        b.charge = p.map.param.ch_bribeDuration;
                        p.getLocation().properties.Add(b);
                        p.map.addUnifiedMessage(p, null, p.getName() + " Insanity", p.getName() + " has succumbed to their insanity, as their own mind sabotages them, and has bribed the guards of the " + p.getLocation().getName(true) + " to ignore all intruders. This will allow easier access to this location, as well as costing them valuable gold.", UnifiedMessage.messageType.INSANITY_EFFECT);
                    }
                }else if (j == 1)
                {
                    // The cache episode needs land and at least 20 gold. All of the person's gold
                    // moves into a new Pr_ItemCache at the location. For example, 57 gold leaves a
                    // cache of 57 and the person at 0.
                    if (p.getLocation().isOcean == false && p.gold >= 20)
                    {
                        Pr_ItemCache b = new Pr_ItemCache(p.getLocation());
                        // The gold is copied into the cache before p.gold is zeroed. Swapping
                        // these two lines would leave an empty cache.
                        b.gold = p.gold;
                        p.gold = 0;
                        p.getLocation().properties.Add(b);
                        p.map.addUnifiedMessage(p, null, p.getName() + " Insanity", p.getName() + " has acted according to some unknowable scheme concocted by their damaged mind, and has stored all their gold in an all-too-visible cache in " + p.getLocation().getName(true) + ", if an agent were to arrive before a hero can retrieve it it could be ours.", UnifiedMessage.messageType.INSANITY_EFFECT);
                    }
                }else if (j == 2)
                {
                    // The raving episode needs a human settlement. It adds
                    // person_insanityUnrestCaused to an UNREST property labelled with the person's
                    // name plus " ravings".
                    SettlementHuman b = p.getLocation().settlement as SettlementHuman;
                    if (b != null)
                    {
                        Property.addToProperty(p.getName()+ " ravings", Property.standardProperties.UNREST,p.map.param.person_insanityUnrestCaused,p.getLocation());
                        p.map.addUnifiedMessage(p, null, p.getName() + " Insanity", p.getName() + ", who was driven insane by the horrors of this world previously, has started raving about the end of the world to the citizens of " + p.getLocation().getName(true) + ", causing unrest to rise", UnifiedMessage.messageType.INSANITY_EFFECT);
                    }
                }else if (j == 3)
                {
                    // The disruption episode picks one qualifying unit at the location, if any,
                    // and interrupts it.
                    UA ua = null;
                    int count = 0;
                    foreach (Unit u in p.getLocation().units)
                    {
                        // Skips this person's own unit and any commandable unit. It counts only
                        // UAG units that are neither engaging nor engaged, so other unit types are
                        // never candidates.
                        if (u.person == p)
                            continue;
                        if (u.isCommandable())
                            continue;
                        UAG g = u as UAG;
                        if (g != null)
                        {
                            if (g.engagedBy != null)
                                continue;
                            if (g.engaging != null)
                                continue;
                            count++;
                            // One-pass random pick: the k-th qualifying unit replaces the current
                            // choice when Next(k) returns 0. For a uniform Next, this gives each
                            // of n candidates a chance of 1/n without building a list. For
                            // example, with three candidates, the third replaces the earlier
                            // choice with a chance of 1/3.
                            if (Eleven.random.Next(count) == 0)
                            {
                                ua = g;
                            }
                        }
                    }
                    if (ua != null)
                    {
                        // Replaces the target's current task. Next(5) + 1 passes a value from 1 to
                        // 5 when Next(5) draws from 0 to 4.
                        ua.task = new Task_Disrupted(Eleven.random.Next(5) + 1);
                        p.map.addUnifiedMessage(p, ua, p.getName() + " Insanity", p.getName() + " has embroiled " + ua.getName() + " in some insane conspiracy-theory-driven scheme, interrupting "+ua.getName()+" and disrupting them for a few turns", UnifiedMessage.messageType.INSANITY_EFFECT);
                    }
                }

            }
        }
        public override int getMaxLevel()
        {
            // Cap read from the parameter set of World.staticMap, which is the same value getDesc
            // prints.
            return World.staticMap.param.person_maxMadnessLevels;
        }
        public override int[] getTags()
        {
            // No tags: returns a new empty array on every call.
            return new int[0];
        }

        /// <summary>
        /// Raises the level by one and grants one effect. A forcedTrait of -1 means a random pick.
        /// Any other value is granted instead of the pick, but only when the pool for the new level
        /// is not empty. The pool depends on the level after the increment: level 1 uses level-one
        /// ids, other values below 4 use level-two ids, and 4 or above uses level-three ids.
        /// </summary>
        public void gainMadnessLevel(int forcedTrait)
        {
            // The map is reached through the person the trait is assigned to, so assignedTo must
            // be set before this method runs.
            Map map = this.assignedTo.map;

            // Incremented before the pool is built, so a trait at level 0 draws from the level-one
            // pool on this call.
            this.level++;


            bool parent_male = false;
            bool parent_female = false;
            bool spouse = false;
            // Scans the person's relations for a living male parent and a living female parent.
            // These make Patricidal and Matricidal eligible at level three. r.them is used
            // directly as an index into map.persons.
            foreach (RelObj r in this.assignedTo.relations.Values)
            {
                if (r.relation==RelObj.relType.PARENT && map.persons[r.them].isMale && map.persons[r.them].isDead==false)
                {
                    //special trait for patricidal
                    parent_male = true;
                }
                if (r.relation == RelObj.relType.PARENT && map.persons[r.them].isMale == false && map.persons[r.them].isDead == false)
                {
                    //special trait for matricide
                    parent_female = true;
                }
                if (r.relation == RelObj.relType.SPOUSE && map.persons[r.them].isDead==false)
                {
                    spouse = true;
                }
            }
            bool hasMinions = false;
            // hasMinions is true when any minion slot of a UA unit is non-null. Slots can hold
            // null, so the array length alone says nothing.
            UA ua1 = this.assignedTo.unit as UA;
            if (ua1 != null)
            {
                foreach (Minion m in ua1.minions)
                {
                    if (m != null)
                    {
                        hasMinions = true;
                    }
                }
            }


            //lots of specific requirements for different traits, first find an array of all eligible tags
            List<int> lst = new List<int>();
            // Level-one pool: Tetramania and Mild Xenophobia only need to be unreceived. Six of
            // the other seven need a UA unit, and Paranoia also needs a minion. Kleptomania and
            // Violent Outburst exclude the awareness manager's chosen one. Conceited needs rulerOf
            // other than -1.
            if (this.level == 1)
            {

                if (effectsReceived.Contains(L1_TETRAMANIA) == false)
                {
                    //Tetra Man
                    lst.Add(L1_TETRAMANIA);
                }

                // "unit as UA != null" parses as "(unit as UA) != null", because as binds tighter
                // than !=. It tests that the unit is a UA, and it is false when the unit is null.
                if (effectsReceived.Contains(L1_INVICIBILITY_COMPLEX) == false && this.assignedTo.unit as UA != null)
                {
                    //Invincibility complex
                    lst.Add(L1_INVICIBILITY_COMPLEX);
                }

                if (effectsReceived.Contains(L1_LONE_WOLF) == false && this.assignedTo.unit as UA != null)
                {
                    //Lone wolf
                    lst.Add(L1_LONE_WOLF);
                }

                if (effectsReceived.Contains(L1_PARANOIA_COMRADES) == false && this.assignedTo.unit as UA != null && hasMinions)
                {
                    //Paranoia (comrades)
                    lst.Add(L1_PARANOIA_COMRADES);
                }
                

                if (effectsReceived.Contains(L1_NIGHTMARES) == false && this.assignedTo.unit as UA != null)
                {
                    //Nightmares
                    lst.Add(L1_NIGHTMARES);
                }

                if (effectsReceived.Contains(L1_MILD_XENOPHOBIA) == false)
                {
                    //Mild Xenophobia
                    lst.Add(L1_MILD_XENOPHOBIA);
                }

                // getChosenOne is compared with the unit by reference. Kleptomania's tick in
                // onTurnTick repeats the same exclusion every turn.
                if (effectsReceived.Contains(L1_KLEPTOMANIA) == false && this.assignedTo.unit as UA != null && this.assignedTo.unit != map.awarenessManager.getChosenOne())
                {
                    //Kleptomania
                    lst.Add(L1_KLEPTOMANIA);
                }

                // A rulerOf of -1 means the person rules no location; elsewhere a value other than
                // -1 is used as an index into map.locations.
                if (effectsReceived.Contains(l1_CONCEITED) == false && this.assignedTo.rulerOf!=-1)
                {
                    //Conceited
                    lst.Add(l1_CONCEITED);
                }

                if (effectsReceived.Contains(L1_VIOLENT_OUTBURST) == false && this.assignedTo.unit as UA != null && this.assignedTo.unit != map.awarenessManager.getChosenOne())
                {
                    //Violent outburst
                    lst.Add(L1_VIOLENT_OUTBURST);
                }



            }else if (this.level<4)
            {
                //L2
                if (effectsReceived.Contains(L2_GOD_COMPLEX) == false)
                {
                    //God Complex  - Add pref for combat/danger/cruelty
                    lst.Add(L2_GOD_COMPLEX);
                }
                // God Complex and Thanatophobia only need to be unreceived. Every level-two effect
                // after them also needs a UA unit.
                if (effectsReceived.Contains(L2_THANATOPHOBIA) == false)
                {
                    //Thanatophobia - Dislike danger
                    lst.Add(L2_THANATOPHOBIA);
                }
                if (effectsReceived.Contains(L2_SHAKY_HANDS) == false && this.assignedTo.unit as UA !=null)
                {
                    //shaky hands - -2 might
                    lst.Add(L2_SHAKY_HANDS);
                }
                if (effectsReceived.Contains(L2_WANDERING_MIND) == false && this.assignedTo.unit as UA != null)
                {
                    //wandering mind - -2 lore
                    lst.Add(L2_WANDERING_MIND);
                }
                if (effectsReceived.Contains(L2_CONFESSOR) == false && this.assignedTo.unit as UA != null)
                {
                    //confessor - drains the sanity of heroes nearby while resting
                    lst.Add(L2_CONFESSOR);
                }
                if (effectsReceived.Contains(L2_TIRELESS) == false && this.assignedTo.unit as UA != null)
                {
                    //Tireless - strongly avoids resting and levelling up
                    lst.Add(L2_TIRELESS);
                }
                if (effectsReceived.Contains(L2_UNKNOWABLE_OBJECTIVES) == false && this.assignedTo.unit as UA != null)
                {
                    //Unknowable ojectives - quest utility gets a pseudo-random modifier
                    lst.Add(L2_UNKNOWABLE_OBJECTIVES);
                }
            }else
            {
                //l3
                if(effectsReceived.Contains(L3_CHARISMATIC_DOOMSAYER)==false)
                {
                    //charismatic doomsayer
                    lst.Add(L3_CHARISMATIC_DOOMSAYER);
                }
                // Needs the person to rule a location whose settlement is a Set_City and whose soc
                // is a Society that is neither a dark empire nor Ophanim-controlled. The && chain
                // short-circuits, so map.locations is only indexed after rulerOf is known not to
                // be -1.
                if (effectsReceived.Contains(L3_DELUSIONS_OF_GRANDURE) == false && this.assignedTo.rulerOf != -1 && map.locations[this.assignedTo.rulerOf].settlement as Set_City != null && map.locations[this.assignedTo.rulerOf].soc as Society != null && (map.locations[this.assignedTo.rulerOf].soc as Society).isDarkEmpire == false && (map.locations[this.assignedTo.rulerOf].soc as Society).isOphanimControlled == false)
                {
                    //delusions of grandeur
                    lst.Add(L3_DELUSIONS_OF_GRANDURE);
                }
                // Patricidal and Matricidal use the living-parent flags gathered earlier.
                // Charismatic Doomsayer only needs to be unreceived.
                if (effectsReceived.Contains(L3_PATRICIDAL) == false && parent_male == true)
                {
                    //Patricidal
                    lst.Add(L3_PATRICIDAL);
                }
                if (effectsReceived.Contains(L3_MATRICIDAL) == false && parent_female == true)
                {
                    //Matricidal
                    lst.Add(L3_MATRICIDAL);
                }
            }

            // With a non-empty pool, the new effect is recorded before applyEffect runs. With an
            // empty pool, madnessFallback(true) is called instead and no effect is recorded,
            // although the level has already risen.
            if (lst.Count > 0)
            {
                //OK, we have enough trait options to make this work
                int i1 = lst[Eleven.random.Next(lst.Count)];
                if (forcedTrait != -1)
                    i1 = forcedTrait;
                this.effectsReceived.Add(i1);
                World.log("Madness applying effect " + i1.ToString());
                this.applyEffect(i1);
            }
            else
            {
                this.assignedTo.madnessFallback(true);
            }
        }

        /// <summary>
        /// Carries out the one-time consequences of an effect id and posts its messages.
        /// Nightmares, Kleptomania, Shaky Hands, Wandering Mind, Confessor, Tireless, Unknowable
        /// Objectives and Charismatic Doomsayer only post messages here, because their work lives
        /// in other methods. The constants all differ, so an id matches at most one branch, and an
        /// unknown id does nothing.
        /// </summary>
        public void applyEffect(int effect)
        {
            Map map = this.assignedTo.map;
            if(effect == L1_TETRAMANIA)
            {
                
                // Sets a liking of 1 for ORC, DEEPONES and UNDEAD outright, overwriting whatever
                // level each had before.
                this.assignedTo.setPreference(Tags.ORC, 1);
                this.assignedTo.setPreference(Tags.DEEPONES, 1);
                this.assignedTo.setPreference(Tags.UNDEAD, 1);
                map.addMessage(this.assignedTo.getName() + " gains an obsession with monsters", 0.5, true, this.assignedTo.getLocation().hex);
                map.addUnifiedMessage(this.assignedTo, null, "Unknowable Objectives", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. "+this.assignedTo.getName()+" finds themselves obsessed with their supposed enemies. They are fascinated by the non-human, by the creatures which dwell outside or below civilisation, be they orc, undead, or worse.", UnifiedMessage.messageType.INSANITY_STARTS);
            }
            if (effect == L1_INVICIBILITY_COMPLEX)
            {
                // Raises DANGER to at least 1. A level below 1 jumps straight to 1 (for example,
                // -2 becomes 1), while a level already at 1 or more goes through boostPreference
                // instead.
                if (this.assignedTo.getPreferenceLevel(Tags.DANGER)<1)
                {
                    this.assignedTo.setPreference(Tags.DANGER, 1);
                }else
                {
                    this.assignedTo.boostPreference(Tags.DANGER);
                }
                map.addMessage(this.assignedTo.getName() + " gains an invincibility complex", 0.5, true, this.assignedTo.getLocation().hex);
                map.addUnifiedMessage(this.assignedTo, null, "Unknowable Objectives", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. " + this.assignedTo.getName() + " has faced danger, and survived the worst the world has to offer. They cannot imagine themselves not overcoming all future obstacles too. Their appetite for danger has increased.", UnifiedMessage.messageType.INSANITY_STARTS);
            }
            if (effect == L1_LONE_WOLF)
            {
                // Mirror of the danger rule. COOPERATION above -1 drops straight to -1 (for
                // example, 2 becomes -1), while a level at -1 or below is lowered further by
                // decreasePreference.
                if (this.assignedTo.getPreferenceLevel(Tags.COOPERATION) > -1)
                {
                    this.assignedTo.setPreference(Tags.COOPERATION, -1);
                }else
                {
                    this.assignedTo.decreasePreference(Tags.COOPERATION);
                }
                map.addMessage(this.assignedTo.getName() + " gains a lone wolf complex", 0.5, true, this.assignedTo.getLocation().hex);
                map.addUnifiedMessage(this.assignedTo, null, "Unknowable Objectives", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. " + this.assignedTo.getName() + " is losing faith in their fellow man. Humanity is just too weak for their purposes, and they know they can only rely on themselves. Their taste for co-operation wanes to all time lows.", UnifiedMessage.messageType.INSANITY_STARTS);
            }
            if (effect == L1_PARANOIA_COMRADES)
            {
                // Disbands every occupied minion slot and then nulls it, so the array keeps its
                // length with empty slots. With no UA unit or no minions, only the messages below
                // are posted.
                UA ua1 = this.assignedTo.unit as UA;
                if (ua1 != null)
                {
                    for (int i1 = 0; i1 < ua1.minions.Length; i1++)
                    {
                        if (ua1.minions[i1] != null)
                        {
                            // disband is called before the slot is cleared, while the minion is
                            // still reachable through the array.
                            ua1.minions[i1].disband("Dismissed out of paranoia");
                            ua1.minions[i1] = null;
                        }
                    }
                }
                map.addMessage(this.assignedTo.getName() + " dismisses their minions out of paranoia", 0.5, true, this.assignedTo.getLocation().hex);
                map.addUnifiedMessage(this.assignedTo, null, "Unknowable Objectives", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. " + this.assignedTo.getName() + " cannot trust their travelling companions any more. They have failed once too many times for simple co-incidence, and must be dismissed and new ones hired. They have rejected all their existing minions.", UnifiedMessage.messageType.INSANITY_STARTS);
            }
            // Only announces the effect. The sanity loss happens in onTurnTick while the unit
            // rests.
            if (effect == L1_NIGHTMARES)
            {
                map.addMessage(this.assignedTo.getName() + " suffers now from terrible nightmares", 0.5, true, this.assignedTo.getLocation().hex);
                map.addUnifiedMessage(this.assignedTo, null, "Nightmares", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. " + this.assignedTo.getName() + " suffers from terrifying nightmares, and their sleep is brief and fitful. Every moment asleep is its own assault on their sanity, their mind breaking under its own imagery.", UnifiedMessage.messageType.INSANITY_STARTS);
            }



            if (effect == L1_MILD_XENOPHOBIA)
            {
                // Finds the nearest Society other than the person's own, using map.getStepDist
                // from the person's location. A closer society always replaces the choice, and an
                // equal distance replaces it on a coin flip. With three tied societies, the
                // chances therefore come out as 1/4, 1/4 and 1/2 in checking order.
                SocialGroup cn = null;
                int ao = 0;
                foreach (SocialGroup s in map.socialGroups)
                {
                    if(s as Society!=null)
                    {
                        if (s == this.assignedTo.society)
                            continue;
                        int u = map.getStepDist(this.assignedTo.getLocation(), s);
                        if (cn == null || u < ao || (u == ao && Eleven.random.Next(2)==0))
                        {
                            ao = u;
                            cn = s;
                        }
                            
                    }
                }
                // With no other Society on the map, nothing happens, not even a message.
                if (cn != null)
                {
                    // The preference key is the chosen society's index plus 20000; for example,
                    // index 3 gives key 20003. The same lower-to-at-most -1 rule as Lone Wolf then
                    // applies to that key.
                    int loveboost = cn.index + 20000;
                    if (this.assignedTo.getPreferenceLevel(loveboost) > -1)
                    {
                        this.assignedTo.setPreference(loveboost, -1);
                    }else
                    {
                        this.assignedTo.decreasePreference(loveboost);
                    }
                    map.addMessage(this.assignedTo.getName() + " feels uncharitable towards the people of "+cn.getName() , 0.5, true, this.assignedTo.getLocation().hex);
                    map.addUnifiedMessage(this.assignedTo, null, "Mild Xenophobia", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. " + this.assignedTo.getName() + " has grown to dislike the people of "+cn.getName()+", and will meet them with suspicion and mistrust.", UnifiedMessage.messageType.INSANITY_STARTS);
                }
            }
            // Only announces the effect. The thefts happen in onTurnTick.
            if(effect == L1_KLEPTOMANIA)
            {
                map.addMessage(this.assignedTo.getName() + " has a habit of taking the possessions of others", 0.5, true, this.assignedTo.getLocation().hex);
                map.addUnifiedMessage(this.assignedTo, null, "Kleptomania", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. " + this.assignedTo.getName() + " will occasionally steal objects and money from human settlements they visit, raising their menace somewhat from time to time", UnifiedMessage.messageType.INSANITY_STARTS);
            }
            if(effect == l1_CONCEITED)
            {
                // Same raise-to-at-least-1 rule as Invincibility Complex, applied to AMBITION.
                if (this.assignedTo.getPreferenceLevel(Tags.AMBITION)<1)
                {
                    this.assignedTo.setPreference(Tags.AMBITION, 1);
                }else
                {
                    this.assignedTo.boostPreference(Tags.AMBITION);
                }
                map.addMessage(this.assignedTo.getName() + " becomes self-obsessed and ambitious", 0.5, true, this.assignedTo.getLocation().hex);
                map.addUnifiedMessage(this.assignedTo, null, "Conceited", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. " + this.assignedTo.getName() + " is becoming more and more ambitious, seeking constantly to increase their own station in society, to expand their power and feel the thrill of enforcing their will on others.", UnifiedMessage.messageType.INSANITY_STARTS);
            }
            if (effect == L1_VIOLENT_OUTBURST)
            {
                // Adds person_insanityOutburstMenace once, on acquisition. This needs
                // assignedTo.unit to be non-null; eligibility in gainMadnessLevel required a UA
                // unit.
                this.assignedTo.unit.addMenace(map.param.person_insanityOutburstMenace);
                map.addMessage(this.assignedTo.getName() + " lashes out, gaining menace", 0.5, true, this.assignedTo.getLocation().hex);
                map.addUnifiedMessage(this.assignedTo, null, "Violent Outburst", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. " + this.assignedTo.getName() + " has attacked a travelling companion, and word of their newfound violent temperament has spread, causing them to gain menace.", UnifiedMessage.messageType.INSANITY_STARTS);
            }




            if (effect == L2_GOD_COMPLEX)
            {
                // Picks one of DANGER, COMBAT and CRUEL and applies the raise-to-at-least-1 rule
                // to that tag only. Next(3) selects the tag, so exactly one branch runs.
                int e = Eleven.random.Next(3);
                if (e == 0)
                {
                    if (this.assignedTo.getPreferenceLevel(Tags.DANGER) < 1)
                    {
                        this.assignedTo.setPreference(Tags.DANGER, 1);
                    }
                    else
                    {
                        this.assignedTo.boostPreference(Tags.DANGER);
                    }
                }
                if (e == 1)
                {
                    if (this.assignedTo.getPreferenceLevel(Tags.COMBAT) < 1)
                    {
                        this.assignedTo.setPreference(Tags.COMBAT, 1);
                    }
                    else
                    {
                        this.assignedTo.boostPreference(Tags.COMBAT);
                    }
                }
                if (e == 2)
                {
                    if (this.assignedTo.getPreferenceLevel(Tags.CRUEL) < 1)
                    {
                        this.assignedTo.setPreference(Tags.CRUEL, 1);
                    }
                    else
                    {
                        this.assignedTo.boostPreference(Tags.CRUEL);
                    }
                }
                map.addMessage(this.assignedTo.getName() + " gains a god complex", 0.5, true, this.assignedTo.getLocation().hex);
                map.addUnifiedMessage(this.assignedTo, null, "Unknowable Objectives", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. " + this.assignedTo.getName() + " grows increasingly arrogant and confident in their own judgement. The opinions of others is becoming far less important, and they are increasingly thinking of themselves as a pure and righteous judge, jury and executioner in a sinful world. They will gain a fondess for combat, danger or cruelty.", UnifiedMessage.messageType.INSANITY_STARTS);
            }
            if (effect == L2_THANATOPHOBIA)
            {
                // Lowers both DANGER and COMBAT with the drop-to-at-most -1 rule. For example,
                // DANGER 1 becomes -1, while COMBAT already at -1 is passed to decreasePreference.
                if (this.assignedTo.getPreferenceLevel(Tags.DANGER) > -1)
                {
                    this.assignedTo.setPreference(Tags.DANGER, -1);
                }else
                {
                    this.assignedTo.decreasePreference(Tags.DANGER);
                }
                if (this.assignedTo.getPreferenceLevel(Tags.COMBAT) > -1)
                {
                    this.assignedTo.setPreference(Tags.COMBAT, -1);
                }
                else
                {
                    this.assignedTo.decreasePreference(Tags.COMBAT);
                }
                map.addMessage(this.assignedTo.getName() + " fears death above all", 0.5, true, this.assignedTo.getLocation().hex);
                map.addUnifiedMessage(this.assignedTo, null, "Unknowable Objectives", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. " + this.assignedTo.getName() + " finds themselves transfixed with terror at the thought of their own death. The present situation shakes their previous faith, and they find themselves dreading coming face to face with the next world, if indeed there is one. They will avoid combat and danger far more than before", UnifiedMessage.messageType.INSANITY_STARTS);
            }
            // The -2 might comes from getEffectMightChange, not from anything here.
            if (effect == L2_SHAKY_HANDS)
            {
                map.addMessage(this.assignedTo.getName() + "'s hands shake constantly", 0.5, true, this.assignedTo.getLocation().hex);
                map.addUnifiedMessage(this.assignedTo, null, "Unknowable Objectives", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. " + this.assignedTo.getName() + "'s command over their body is failing them, and they find it hard to maintain a steady grip on a sword any more", UnifiedMessage.messageType.INSANITY_STARTS);
            }
            // The -2 lore comes from getEffectLoreChange, not from anything here.
            if (effect == L2_WANDERING_MIND)
            {
                map.addMessage(this.assignedTo.getName() + "'s mind wanders", 0.5, true, this.assignedTo.getLocation().hex);
                map.addUnifiedMessage(this.assignedTo, null, "Unknowable Objectives", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. " + this.assignedTo.getName() + " finds their mind wandering. Any period of prolonged study will prove surprisingly difficult, as they get lost in daydreams, tangents and momentary obsessions.", UnifiedMessage.messageType.INSANITY_STARTS);
            }
            // Only announces the effect. The sanity drain on others happens in onTurnTick while
            // the unit rests.
            if (effect == L2_CONFESSOR)
            {
                map.addMessage(this.assignedTo.getName() + " tends to confess to horrors to anyone who will listen", 0.5, true, this.assignedTo.getLocation().hex);
                map.addUnifiedMessage(this.assignedTo, null, "Unknowable Objectives", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. " + this.assignedTo.getName() + " has taken up a habit of confessing to anyone they can convince to listen. They tell tales of horrific sins, both real and imagined, convinced of their own guilt and desperate to find someone to redeem them (or condemn them?). The sanity of the listeners will be impacted", UnifiedMessage.messageType.INSANITY_STARTS);
            }
            // Only announces the effect. The aversion is the -200 in effectUtilityChange.
            if (effect == L2_TIRELESS)
            {
                map.addMessage(this.assignedTo.getName() + " can't seem to get themselves to take a rest", 0.5, true, this.assignedTo.getLocation().hex);
                map.addUnifiedMessage(this.assignedTo, null, "Tireless", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. " + this.assignedTo.getName() + " cannot bring themselves to rest. They feel an extreme aversion to 'wasting time' and consider anything other than tending to the direst of injuries or sleeping after two days constant march to be wasted time. Spending time honing their skills especially repulses them.", UnifiedMessage.messageType.INSANITY_STARTS);
            }
            // Only announces the effect. The modifier itself is computed in effectUtilityChange
            // each time a challenge is scored.
            if (effect == L2_UNKNOWABLE_OBJECTIVES)
            {
                map.addMessage(this.assignedTo.getName() + "'s objectives follow patterns beyond human understanding", 0.5, true, this.assignedTo.getLocation().hex);
                map.addUnifiedMessage(this.assignedTo, null, "Unknowable Objectives", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. " + this.assignedTo.getName() + " has started following a plan beyond any mortal comprehension. While they'll mostly act normal, certain locations and actions will have unexplained attraction to them, and they will shun certain quests they would previously have taken", UnifiedMessage.messageType.INSANITY_STARTS);
            }
            // Only announces the effect. The MADNESS and UNREST gains happen in onTurnTick.
            if (effect == L3_CHARISMATIC_DOOMSAYER)
            {
                //unrest boost
                map.addMessage(this.assignedTo.getName() + " enthrals the crowds with tales of imminent apocalypses", 0.5, true, this.assignedTo.getLocation().hex);
                map.addUnifiedMessage(this.assignedTo, null, "Charismatic Doomsayer", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. " + this.assignedTo.getName() + " has begun preaching to the crowds about the imminent end of the world, the inevitable doom which will befall all of them. The crowd hang on their every word, terrified yet enthralled at the force of personality "+this.assignedTo.getName()+" exhibits. Madness and unrest are sure to follow wherever they go", UnifiedMessage.messageType.INSANITY_STARTS);
            }
            if (effect == L3_DELUSIONS_OF_GRANDURE)
            {
                // On the sovereign path, the person's society invades another. On the
                // non-sovereign path, a civil war is triggered from the location the person rules.
                if (this.assignedTo == this.assignedTo.society.getSovreign())
                {
                    // Scores every other Society that is not gone and with which the person's
                    // society has dipState none. The score is the military difference divided by 1
                    // plus the step distance. For example, own 100 against 40 at distance 5 scores
                    // 60/6 = 10, and against 20 at distance 9 scores 80/10 = 8, so the first is
                    // chosen. Ties keep the earlier society, and the first candidate is taken even
                    // with a negative score.
                    double max = 0;
                    SocialGroup sgsel = null;
                    foreach (SocialGroup s in map.socialGroups)
                    {
                        if (s as Society != null && s != this.assignedTo.society && s.isGone() == false)
                        {
                            if (this.assignedTo.society.getRel(s).state == DipRel.dipState.none)
                            {
                                // d is a double, so the division on the next line keeps fractions.
                                double d = (this.assignedTo.society.currentMilitary - s.currentMilitary);
                                // Adding 1 avoids dividing by zero when getStepDist returns 0.
                                d /= (1 + map.getStepDist(s, this.assignedTo.society));
                                if (sgsel == null || d > max)
                                {
                                    sgsel = s;
                                    max = d;
                                }
                            }
                        }
                    }
                    // If no society qualifies, nothing happens on this path, not even a message.
                    if (sgsel != null)
                    {
                        map.addUnifiedMessage(this.assignedTo, sgsel, "Invasion", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. " + this.assignedTo.getName() + " is overcome with delusions of grandeur, and dreams of empire. They have begun an invasion of " + sgsel.getName() +", despite the best advice of their generals and strategists", UnifiedMessage.messageType.INSANITY_STARTS);
                        // declareWar returns the War, whose attacker objective is then set to
                        // INVASION. The addMessage below passes !sgsel.isDark() as its third
                        // argument, where the other messages here pass true.
                        War w = map.declareWar(assignedTo.society, sgsel, true);
                        w.attackerObjective = War.warType.INVASION;
                        map.addMessage(this.assignedTo.getName() + " seeks to expand their lands", 1, !sgsel.isDark(), this.assignedTo.getLocation().hex);
                    }
                }
                else {
                    // rulerOf is used as an index into map.locations. This branch relies on it not
                    // being -1, which gainMadnessLevel checked before making the effect eligible.
                    Location l = map.locations[this.assignedTo.rulerOf];
                    Society s;
                    if (l.settlement as Set_City != null && (s=l.soc as Society) != null)
                    {
                        map.addUnifiedMessage(this.assignedTo, s, "Play for the throne", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. " + this.assignedTo.getName() + " has raised their banner in rebellion, and move to attack their former sovereign in what may well be a lethally poorly planned assault", UnifiedMessage.messageType.INSANITY_STARTS);
                        List<Location> l2 = new List<Location>();
                        l2.Add(l);
                        s.triggerCivilWar(l2);
                    }
                    // Posted even when the city check above fails and no civil war starts.
                    map.addMessage(this.assignedTo.getName() + " makes a play for the throne", 0.5, true, this.assignedTo.getLocation().hex);
                }
            }
            // Picks one parent relation whose person is male, using the same one-pass random pick
            // as the disruption episode. It then resolves in one of four ways: no father found,
            // father commandable, both with UA units, or an immediate kill.
            if (effect == L3_PATRICIDAL)
            {
                int count = 0;
                Person p=null;
                foreach (RelObj r in this.assignedTo.relations.Values)
                {
                    if (r.relation == RelObj.relType.PARENT && map.persons[r.them].isMale)
                    {
                        count++;
                        if (Eleven.random.Next(count) == 0)
                        {
                            p=map.persons[r.them];
                        }
                    }
                }
                // When no male parent is found, a person with a UA unit gains 20 menace.
                // Otherwise, shadow is set to 1.
                if (p == null)
                {
                    if (this.assignedTo.unit as UA != null)
                    {
                        this.assignedTo.unit.addMenace(20);
                        map.addUnifiedMessage(this.assignedTo, null, "Attacking Father", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. In their madness, " + this.assignedTo.getName() + " has killed their father, a common-born individual. While this murder is of lesser severity than killing a noble, it has added to their menace", UnifiedMessage.messageType.INSANITY_STARTS);
                    }
                    else
                    {
                        // Sets shadow to exactly 1 rather than adding to it, whatever its earlier
                        // value.
                        this.assignedTo.shadow = 1;
                        map.addUnifiedMessage(this.assignedTo, null, "Attacking Father", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. In their madness, " + this.assignedTo.getName() + " has killed their father, a common-born individual. While this murder is of lesser severity than killing a noble, corrupted their soul, and they are now 100% enshadowed", UnifiedMessage.messageType.INSANITY_STARTS);
                    }
                }
                else
                {
                    //he has a father
                    if (p.unit != null && p.unit.isCommandable() == true)
                    {
                        // When the father's unit is commandable, the attacker dies instead of the
                        // father, via die with the cause "Killed by own madness".
                        map.addUnifiedMessage(this.assignedTo, null, "Attacking Father", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. In their madness, " + this.assignedTo.getName() + " has attacked their father, your agent " + p.unit.getName() + ". Their clumsy assassination has proven to be their undoing, as their madness lead to their own death, instead of your agent.", UnifiedMessage.messageType.INSANITY_STARTS);
                        this.assignedTo.die("Killed by own madness", true, null, true);
                    }
                    else
                    {
                        // When both father and attacker have UA units, the attacker's current task
                        // is replaced by Task_AttackUnit against the father, and nobody dies yet.
                        UA ua=p.unit as UA;
                        UA ua2;
                        if (ua !=null&& (ua2 = this.assignedTo.unit as UA) != null)
                        {
                            ua2.task = new Task_AttackUnit(ua2, ua);
                            map.addUnifiedMessage(ua2, ua, "Attacking Father", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. " + ua2.getName() + " is moving to attack their father, "+ua.getName()+" due to the effects of insanity", UnifiedMessage.messageType.INSANITY_STARTS);
                        }
                        else
                        {
                            // Otherwise, the father dies at once: through his unit's die when he
                            // has a unit, or else through Person.die. The attacker is named as the
                            // killer in both cases.
                            if (p.unit != null)
                            {
                                p.unit.die(map, "Killed by " + this.assignedTo.getName(), this.assignedTo);
                            }
                            else
                            {
                                p.die("Killed by " + this.assignedTo.getName(), true, this.assignedTo, true);
                            }
                            map.addUnifiedMessage(this.assignedTo, p, "Patricide", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. In their madness, " + this.assignedTo.getName() + " has killed their father, "+p.getName(), UnifiedMessage.messageType.INSANITY_STARTS);
                        }
                    }
                }
            }
            // Same four-way resolution as Patricidal, but the parent filter is isMale == false.
            if (effect == L3_MATRICIDAL)
            {
                int count = 0;
                Person p = null;
                foreach (RelObj r in this.assignedTo.relations.Values)
                {
                    if (r.relation == RelObj.relType.PARENT && map.persons[r.them].isMale==false)
                    {
                        count++;
                        if (Eleven.random.Next(count) == 0)
                        {
                            p = map.persons[r.them];
                        }
                    }
                }
                if (p == null)
                {
                    if (this.assignedTo.unit as UA != null)
                    {
                        this.assignedTo.unit.addMenace(20);
                        map.addUnifiedMessage(this.assignedTo, null, "Attacking Mother", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. In their madness, " + this.assignedTo.getName() + " has killed their mother, a common-born individual. While this murder is of lesser severity than killing a noble, it has added to their menace", UnifiedMessage.messageType.INSANITY_STARTS);
                    }
                    else
                    {
                        this.assignedTo.shadow = 1;
                        map.addUnifiedMessage(this.assignedTo, null, "Attacking Mother", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. In their madness, " + this.assignedTo.getName() + " has killed their mother, a common-born individual. While this murder is of lesser severity than killing a noble, corrupted their soul, and they are now 100% enshadowed", UnifiedMessage.messageType.INSANITY_STARTS);
                    }
                }
                else
                {
                    //he has a Mother
                    if (p.unit != null && p.unit.isCommandable() == true)
                    {
                        map.addUnifiedMessage(this.assignedTo, null, "Attacking Mother", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. In their madness, " + this.assignedTo.getName() + " has attacked their mother, your agent " + p.unit.getName() + ". Their clumsy assassination has proven to be their undoing, as their madness lead to their own death, instead of your agent.", UnifiedMessage.messageType.INSANITY_STARTS);
                        this.assignedTo.die("Killed by own madness", true, null, true);
                    }
                    else
                    {
                        UA ua = p.unit as UA;
                        UA ua2;
                        if (ua != null && (ua2 = this.assignedTo.unit as UA) != null)
                        {
                            ua2.task = new Task_AttackUnit(ua2, ua);
                            map.addUnifiedMessage(ua2, ua, "Attacking Mother", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. " + ua2.getName() + " is moving to attack their mother, " + ua.getName() + " due to the effects of insanity", UnifiedMessage.messageType.INSANITY_STARTS);
                        }
                        else
                        {
                            if (p.unit != null)
                            {
                                p.unit.die(map, "Killed by " + this.assignedTo.getName(), this.assignedTo);
                            }
                            else
                            {
                                p.die("Killed by " + this.assignedTo.getName(), true, this.assignedTo, true);
                            }
                            map.addUnifiedMessage(this.assignedTo, p, "Matricide", this.assignedTo.getName() + " has reached 0 sanity, and their mind shatters. In their madness, " + this.assignedTo.getName() + " has killed their mother, " + p.getName(), UnifiedMessage.messageType.INSANITY_STARTS);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sums the per-effect might changes. For example, effects [L2_SHAKY_HANDS, L2_GOD_COMPLEX]
        /// give -2 + 0 = -2, and an empty list gives 0.
        /// </summary>
        public override int getMightChange()
        {
            int i3 = 0;
            foreach (int i in this.effectsReceived)
            {
                i3 += this.getEffectMightChange(i);
            }
            return i3;
        }
        public int getEffectMightChange(int effect)
        {
            // Only Shaky Hands changes might; every other id returns 0.
            if (effect == L2_SHAKY_HANDS)
            {
                return -2;
            }
            return 0;
        }
        public override int getLoreChange()
        {
            // Same summing as getMightChange. Only Wandering Mind contributes, at -2, so the total
            // is -2 or 0.
            int i3 = 0;
            foreach (int i in this.effectsReceived)
            {
                i3 += this.getEffectLoreChange(i);
            }
            return i3;
        }
        public int getEffectLoreChange(int effect)
        {
            if (effect == L2_WANDERING_MIND)
            {
                return -2;
            }
            return 0;
        }
        public string getEffectName(int effect)
        {
            // Maps an id to its display name. Ids other than the twenty defined return "ERROR".
            if (effect == L1_TETRAMANIA)
            {
                return "Tetramania";
            }
            else if (effect == L1_INVICIBILITY_COMPLEX)
            {
                return "Invincibility Complex";
            }
            else if (effect == L1_LONE_WOLF)
            {
                return "Lone Wolf";
            }
            else if (effect == L1_PARANOIA_COMRADES)
            {
                return "Paranoia (Comrades)";
            }
            else if (effect == L1_NIGHTMARES)
            {
                return "Nightmares";
            }
            else if (effect == L1_MILD_XENOPHOBIA)
            {
                return "Mild Xenophobia";
            }
            else if (effect == L1_KLEPTOMANIA)
            {
                return "Kleptomania";
            }
            else if (effect == l1_CONCEITED)
            {
                return "Conceited";
            }
            else if (effect == L1_VIOLENT_OUTBURST)
            {
                return "Violent Outburst";
            }
            else if (effect == L2_GOD_COMPLEX)
            {
                return "God Complex";
            }
            if (effect == L2_THANATOPHOBIA)
            {
                return "Thanatophobia";
            }
            if (effect == L2_SHAKY_HANDS)
            {
                return "Shaky Hands";
            }
            if (effect == L2_WANDERING_MIND)
            {
                return "Wandering Mind";
            }
            if (effect == L2_CONFESSOR)
            {
                return "Confessor";
            }
            if (effect == L2_TIRELESS)
            {
                return "Tireless";
            }
            if (effect == L2_UNKNOWABLE_OBJECTIVES)
            {
                return "Unknowable Objectives";
            }

            if (effect == L3_CHARISMATIC_DOOMSAYER)
            {
                return "Charismatic Doomsayer";
            }
            if (effect == L3_DELUSIONS_OF_GRANDURE)
            {
                return "Delusions of Grandeur";
            }
            if (effect == L3_PATRICIDAL)
            {
                return "Patricidal";
            }
            if (effect == L3_MATRICIDAL)
            {
                return "Matricidal";
            }
            return "ERROR";
        }
        public string getEffecDesc(int effect)
        {
            // Short description of each id, used by getDesc. Unknown ids return "ERROR".
            if (effect == L1_TETRAMANIA)
            {
                return "Gain liking towards Orcs, Deep Ones and Undead";
            }
            else if (effect == L1_INVICIBILITY_COMPLEX)
            {
                return "Gain liking for Danger";
            }
            else if (effect == L1_LONE_WOLF)
            {
                return "Gain dislike for co-operation";
            }
            else if (effect == L1_PARANOIA_COMRADES)
            {
                return "Immediately dismiss all minions";
            }
            else if (effect == L1_NIGHTMARES)
            {
                return "Lose sanity when resting";
            }
            else if (effect == L1_MILD_XENOPHOBIA)
            {
                return "Dislike a nearby nation";
            }
            else if (effect == L1_KLEPTOMANIA)
            {
                return "Occasionally steal from human settlements, raising menace";
            }
            else if (effect == l1_CONCEITED)
            {
                return "Gain preference for ambition";
            }
            else if (effect == L1_VIOLENT_OUTBURST)
            {
                return "Gain menace when first acquired";
            }
            else if (effect == L2_GOD_COMPLEX)
            {
                return "Gain liking for danger, cruelty or combat";
            }
            else if (effect == L2_THANATOPHOBIA)
            {
                return "Gain dislike for danger and combat";
            }
            else if (effect == L2_SHAKY_HANDS)
            {
                return "-2 Might";
            }
            else if (effect == L2_WANDERING_MIND)
            {
                return "-2 Lore";
            }
            else if (effect == L2_CONFESSOR)
            {
                return "Causes sanity damage to all heroes in location while resting";
            }
            else if (effect == L2_TIRELESS)
            {
                return "Extremely reduced motivation to rest or level up";
            }
            else if (effect == L2_UNKNOWABLE_OBJECTIVES)
            {
                return "Quest motivations have an additional random factor";
            }
            if (effect == L3_CHARISMATIC_DOOMSAYER)
            {
                return "Increases madness and unrest in their location";
            }
            else if (effect == L3_DELUSIONS_OF_GRANDURE)
            {
                return "Immediately start war of invasion or civil war";
            }
            else if (effect == L3_PATRICIDAL)
            {
                return "This character desires to murder their father";
            }
            else if (effect == L3_MATRICIDAL)
            {
                return "This character desires to murder their mother";
            }
            return "ERROR";
        }
        /// <summary>
        /// Per-turn work for one effect id, called by turnTick for each entry of effectsReceived.
        /// Only Nightmares, Kleptomania, Confessor and Charismatic Doomsayer act here; other ids do
        /// nothing.
        /// </summary>
        public void onTurnTick(int effect)
        {
            if (effect == L1_NIGHTMARES)
            {
                // Resting means the unit is a UA whose task is a Task_PerformChallenge on a
                // Ch_Rest. The sanity >= 1 check keeps the one-point loss from taking sanity below
                // 0. For example, sanity 1 goes to 0 and stays there on later rest turns.
                if (this.assignedTo.sanity >= 1 && this.assignedTo.unit as UA != null && (this.assignedTo.unit as UA).task as Task_PerformChallenge != null && ((this.assignedTo.unit as UA).task as Task_PerformChallenge).challenge as Ch_Rest != null)
                {
                    //ok, they are meant to be resting
                    this.assignedTo.sanity -= 1;
                    this.assignedTo.map.addMessage(this.assignedTo.getName() + " loses sanity to their nightmares",0.25,true, (this.assignedTo.unit as UA).location.hex);
                }
            }
            if (effect == L1_KLEPTOMANIA)
            {
                // A theft needs a unit that is not the chosen one, menace below 30, a human
                // settlement at the location, and then a 10% roll each turn. The menace check
                // stops further thefts once menace reaches 30; for example, menace 27 plus a
                // 5-point theft gives 32, and no more thefts follow.
                if (this.assignedTo.unit!=null && this.assignedTo.unit != this.assignedTo.map.awarenessManager.getChosenOne() && this.assignedTo.unit.menace<30 && this.assignedTo.unit.location.settlement as SettlementHuman != null)
                {
                    if (Eleven.random.NextDouble() < 0.1)
                    {
                        //try to steal!
                        foreach (Unit u in this.assignedTo.unit.location.units)
                        {
                            // Takes 10 gold from the first UAG unit here, other than the thief,
                            // that has at least 10 gold, and adds 5 menace. The return ensures
                            // only one theft happens per tick.
                            if (u as UAG != null && u != this.assignedTo.unit && u.person.gold >= 10)
                            {
                                this.assignedTo.unit.addMenace(5);
                                this.assignedTo.addGold(10);
                                u.person.addGold(-10);
                                this.assignedTo.map.addMessage(this.assignedTo.getName() + " steals gold from " + u.getName(), 0.25, true, this.assignedTo.unit.location.hex);
                                return;
                            }
                        }
                        // If no unit qualifies, the thief gains 10 gold and 4 menace, and no other
                        // holder's gold changes in this code.
                        this.assignedTo.unit.addMenace(4);
                        this.assignedTo.addGold(10);
                        this.assignedTo.map.addMessage(this.assignedTo.getName() + " steals gold from " + this.assignedTo.unit.location.getName(true), 0.25, true, this.assignedTo.unit.location.hex);
                    }
                }
            }
            if(effect == L2_CONFESSOR)
            {
                UA ua;
                // Uses the same resting test as Nightmares. Every UAG unit at the location with
                // sanity above 0 loses one point per resting turn. The > 0 check keeps sanity from
                // going negative.
                if ((ua = this.assignedTo.unit as UA) != null && ua.task as Task_PerformChallenge != null && (ua.task as Task_PerformChallenge).challenge as Ch_Rest != null)
                {
                    //resting!
                    foreach(Unit u in ua.location.units)
                    {
                        if (u as UAG != null && u.person.sanity > 0)
                        {
                            u.person.sanity--;
                        }
                    }
                }
            }
            if(effect == L3_CHARISMATIC_DOOMSAYER)
            {
                // At a human settlement, adds 5 MADNESS and 1 UNREST every turn through
                // Property.addToProperty, labelled with the person's name. Elsewhere, nothing
                // happens.
                Location l = this.assignedTo.getLocation();
                if (l.settlement as SettlementHuman != null)
                {
                    Property.addToProperty(this.assignedTo.getName(), Property.standardProperties.MADNESS,5, l);
                    Property.addToProperty(this.assignedTo.getName(), Property.standardProperties.UNREST, 1, l);
                }
            }
        }
        /// <summary>
        /// Sums the utility modifier of every received effect for challenge c. reasons may be null,
        /// in which case only the number is returned. For example, Tireless plus Unknowable
        /// Objectives on a Ch_Rest gives -200 plus the hash modifier.
        /// </summary>
        public override double getUtilityChanges(Challenge c, UA uA, List<ReasonMsg> reasons)
        {
            double d = 0;
            foreach (int i3 in this.effectsReceived)
            {
                d += effectUtilityChange(i3, c, uA, reasons);
            }
            
            return d;
        }
        public double effectUtilityChange(int effect, Challenge c, UA ua, List<ReasonMsg> reasons)
        {
            if (effect == L2_TIRELESS)
            {
                // Rest and level-up challenges get a flat -200. Other challenges fall through the
                // remaining checks and end at 0 for this effect.
                if (c as Ch_Rest != null || c as Ch_LevelUp != null)
                {
                    if (reasons != null)
                    {
                        // The reason entry records the same -200 that is returned, so the shown
                        // breakdown matches the total.
                        reasons.Add(new ReasonMsg("Insanity: Restless", -200));
                    }
                    return -200;
                }
            }
            if (effect == L2_UNKNOWABLE_OBJECTIVES)
            {
                // Deterministic modifier: the character codes of the challenge name, the person's
                // first name and the location's short name are summed. The sum is reduced mod 17
                // into 0..16, shifted to -8..8 and scaled by 7 to -56..56 in steps of 7. For
                // example, a sum of 500 gives 500 % 17 = 7, then -1, then -7. The same three
                // strings always give the same value.
                int count = 0;
                string s1 = c.getName();
                string s2 = ua.person.firstName;
                string s3 = c.location.shortName;
                for (int i1=0; i1 < s1.Length; i1++)
                {
                    count += s1[i1];
                }
                for (int i1 = 0; i1 < s2.Length; i1++)
                {
                    count += s2[i1];
                }
                for (int i1 = 0; i1 < s3.Length; i1++)
                {
                    count += s3[i1];
                }
                // The sum cannot be negative because character codes are not, so % 17 stays in
                // 0..16.
                count %= 17;
                count -= 8;
                count *= 7;
                if (reasons != null)
                {
                    // The reason entry carries the same value that is returned.
                    reasons.Add(new ReasonMsg("Unknowable Objectives", count));
                }
                return count;
            }
            return 0;
        }
    }

}
