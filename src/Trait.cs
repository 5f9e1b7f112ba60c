/*
 * An abstract base for character traits. Subclasses must supply a name, a description, a maximum
 * level and tags. Every other hook has a neutral default: it returns zero, false, null or an empty
 * list, or it does nothing, covering stat changes, turn ticks, combat, death, movement and
 * challenges. The static getAvailableTraits builds the traits a UA may take next. Each one is a
 * new instance whose level is set one above the level already held.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public abstract class Trait
    {
        public int groupCode;
        public Person assignedTo;


        public abstract string getName();
        public abstract string getDesc();
        public abstract int getMaxLevel();
        public abstract int[] getTags();

        public virtual bool preventDeathFromAge()
        {
            return false;
        }

        public virtual void turnTick(Person p)
        {

        }

        /// <summary>
        /// A new trait starts at level 1. getAvailableTraits overwrites this with the next level it
        /// offers.
        /// </summary>
        public int level = 1;

        public virtual int getMightChange()
        {
            return 0;
        }

        public virtual int getLoreChange()
        {
            return 0;
        }

        public virtual int getIntrigueChange()
        {
            return 0;
        }

        public virtual int getCommandChange()
        {
            return 0;
        }

        public virtual int getAttackChange()
        {
            return 0;
        }

        public virtual int getDefenceChange()
        {
            return 0;
        }

        public static void assignStartingTraits(Person p)
        {
            if (Eleven.random.NextDouble()<0.5)
            {
            }
        }

        public static List<Trait> getAvailableTraits(UA ua)
        {
           
            var available = new List<Trait>();
            // Once an earlier call has found nothing to offer, this flag makes every later call
            // return an empty list straight away. This method sets the flag but never clears it.
            if(ua.person.cachedOutOfTraits)
            {
                return available;
            }
            // Before the starting traits have been assigned, a non-null list from
            // getStartingTraits is returned as it is and replaces the normal offers.
            if (ua.hasStartingTraits() && !ua.hasAssignedStartingTraits)
            {
                List<Trait> varyingTraits = ua.getStartingTraits();
                if(varyingTraits != null)
                {
                    return varyingTraits;
                }
            }
            // Slots 0 to 5 hold the levels already held for command, might, intrigue, lore,
            // Infamous and Stealthy. A slot left at 0 means the trait is not held, so its offer
            // starts at level 1.
            int[] levelsOfTraitsWeHave = new int[10];

            foreach(var t in ua.person.traits)
            {
                if(t is T_StatCommand)
                {
                    levelsOfTraitsWeHave[0] = t.level;
                }
                if (t is T_StatMight)
                {
                    levelsOfTraitsWeHave[1] = t.level;
                }
                if (t is T_StatIntrigue)
                {
                    levelsOfTraitsWeHave[2] = t.level;
                }
                if (t is T_StatLore)
                {
                    levelsOfTraitsWeHave[3] = t.level;
                }
                if(t is T_Infamous)
                {
                    levelsOfTraitsWeHave[4] = t.level;
                }
                if(t is T_Stealthy)
                {
                    levelsOfTraitsWeHave[5] = t.level;
                }
            }



            {
                // Each stat trait is offered at one level above the held level while the held
                // level is below the maximum. For example, if getMaxLevel returned 3, held might 2
                // gives an offer at level 3, and held might 3 gives no might offer.
                var t = new T_StatCommand();
                if (levelsOfTraitsWeHave[0] < t.getMaxLevel())
                {
                    t.level = levelsOfTraitsWeHave[0] + 1;
                    {
                        available.Add(t);
                    }
                }
            }
            {

                var t = new T_StatMight();
                if (levelsOfTraitsWeHave[1] < t.getMaxLevel())
                {
                    t.level = levelsOfTraitsWeHave[1] + 1;
                    {
                        available.Add(t);
                    }
                }
            }
            {

                var t = new T_StatIntrigue();
                if (levelsOfTraitsWeHave[2] < t.getMaxLevel())
                {
                    t.level = levelsOfTraitsWeHave[2] + 1;
                    {
                        available.Add(t);
                    }
                }
            }
            {

                var t = new T_StatLore();
                if (levelsOfTraitsWeHave[3] < t.getMaxLevel())
                {
                    t.level = levelsOfTraitsWeHave[3] + 1;
                    {
                        available.Add(t);
                    }
                }
            }
            // UAG units also get one T_ChallengeBooster per enemy tag. Held traits that
            // isSameProgression matches supply the current level, and if several match, the last
            // one wins.
            if (ua is UAG)
            {
                foreach (var tag in Tags.getAllEnemyTags())
                {
                    var ch = new T_ChallengeBooster(tag);
                    int l = 0;
                    foreach (var by in ua.person.traits)
                    {
                        if (ch.isSameProgression(by))
                        {
                            l = by.level;
                        }
                    }
                    if (l < ch.getMaxLevel())
                    {
                        ch.level = l + 1;
                        available.Add(ch);
                    }
                }
            }

            // Infamous and Stealthy are never offered on a tutorial map. They are offered only
            // after the starting traits are assigned and only to a commandable unit.
            if (!ua.map.tutorial)
            {
                if (ua.hasAssignedStartingTraits && ua.isCommandable())
                {

                    // Infamous needs both menace and profile to be at or above their map
                    // thresholds.
                    if (ua.menace >= ua.map.param.trait_infamousMenaceThreshold)
                    {
                        if (ua.profile >= ua.map.param.trait_infamousProfileThreshold)
                        {
                            var t = new T_Infamous();
                            if (levelsOfTraitsWeHave[4] < t.getMaxLevel())
                            {
                                t.level = levelsOfTraitsWeHave[4] + 1;
                                available.Add(t);
                            }
                        }
                    }
                    // Stealthy is offered once, at its default level 1, only when it is not
                    // already held and intrigue is above 2.
                    if (levelsOfTraitsWeHave[5] < 1 && ua.getStatIntrigue() > 2)
                    {



                        available.Add(new T_Stealthy());


                    }
                }
            }
            
            // An empty result is cached on the person, so the early return at the top answers all
            // later calls.
            if(available.Count == 0)
            {
                ua.person.cachedOutOfTraits = true;
            }



            return available;

        }

        public virtual List<Action> getActions()
        {
            return new List<Action>();
        }

        public virtual void onAcquire(Person person)
        {

        }

        public virtual void combatStart(UA ua, BattleAgents battleAgents)
        {

        }

        public virtual bool definesCombatDeathEvent(bool isAttacker)
        {
            return false;
        }

        public virtual string combatDeathEvent(bool isAttacker)
        {
            return null;
        }

        /// <summary>
        /// Two traits count as the same progression only when their runtime types match exactly, so
        /// a subclass instance does not match its base type.
        /// </summary>
        public virtual bool isSameProgression(Trait chosen)
        {
            var type = chosen.GetType();
            return this.GetType() == type;
        }





        public virtual string getTitle(Person p) { return null; }





        public virtual int getSecurityChange(Unit u, SettlementHuman settlementHuman)
        {
            return 0;
        }

        public virtual int getSecurityChangeFromRuler(SettlementHuman settlementHuman, Person ruler)
        {
            return 0;
        }

        public virtual void onKill(Person victim)
        {

        }

        public virtual int getDangerousFoeChange()
        {
            return 0;
        }

        public virtual void onDeath(Unit unit, Person killer)
        {

        }

        public virtual void onMove(Location current, Location dest)
        {

        }

        public virtual void completeChallenge(Challenge challenge)
        {

        }

        public virtual bool grantsCommand()
        {
            return false;
        }







        public virtual double getProfileChange(double reply)
        {
            return 0;
        }

        public virtual double getMenaceChange(double reply)
        {
            return 0;
        }

        public virtual double getUtilityChanges(Challenge c, UA uA, List<ReasonMsg> reasons)
        {
            return 0;
        }
    }

}
