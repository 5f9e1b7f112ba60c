/*
 * Family curses: an abstract base gives a name, a description and a per-tick effect on one Person,
 * and five concrete curses implement it. Two curses grant a trait, skipping people who already
 * hold it or who are exempted by unit type or trait. One lowers maximum sanity, one randomly
 * wounds heroes or gridlocks the settlement a person rules, and one drains XP. Chances and drain
 * amounts are read from the map's param object, and rolls use Eleven.random.
 */
using System;

namespace Assets.Code
{
    public abstract class Curse
    {
        public abstract String getName();

        public abstract String getDesc();

        /// <summary>
        /// Implementations change the given person, their unit or their settlement directly and
        /// return nothing.
        /// </summary>
        public abstract void turnTick(Person p);
    }





    public class Curse_DeepOne : Curse
    {

        public override string getDesc()
        {
            return "This family is drawn to the ocean, slowly feeling their humanity slipping away as their dreams turn towards the welcoming abyss.";
        }

        public override string getName()
        {
            return "Call of the Deep";
        }

        public override void turnTick(Person p)
        {
            // These four unit types are exempt and never receive the trait; each check simply
            // returns, so their order does not matter.
            if(p.unit is UAE_Shadow)
            {
                return;
            }
            if(p.unit is UAE_Baroness)
            {
                return;
            }
            if (p.unit is UAE_Harvester)
            {
                return;
            }
            if (p.unit is UAE_Monarch)
            {
                return;
            }
            // Holding T_ChosenOne also exempts the person, and an existing T_CallOfTheAbyss stops
            // a second copy being added on later ticks.
            foreach(Trait t in p.traits)
            {
                if (t is T_ChosenOne)
                    return;
                if (t is T_CallOfTheAbyss)
                    return;
            }
            p.receiveTrait(new T_CallOfTheAbyss());
        }
    }



    public class Curse_ForeverDying : Curse
    {
        public override string getDesc()
        {
            return "This is family suffers from debilitating pain, as their bodies constantly rot away slowly. While they can treat this ailment, and it never proves fatal in itself, it requires heroes to rest often and disrupts rulers periodically.";
        }

        public override string getName()
        {
            return "Forever Dying";
        }

        public override void turnTick(Person p)
        {
            if(p.unit != null)//if hero
            {
                // The hp > 1 guard means the decrement never takes hp below 1, so this curse
                // cannot kill. For example, hp 2 drops to 1, and after that the hero takes no
                // further loss.
                if (p.unit is UA && p.unit.hp > 1)
                {
                    // NextDouble is in [0,1), so a parameter of 0.1 procs on roughly one tick in
                    // ten, and 0 never procs.
                    if (global::Eleven.random.NextDouble() < p.map.param.person_curse_pForeverDyingProcUnit)
                    {
                        p.unit.hp--;
                        p.map.addMessage(p.getName() + " suffers from Forever Dying", 0.5, true, p.getLocation().hex);
                    }
                }
            }

            // A rulerOf value of -1 marks a non-ruler. The effect also requires the person's
            // current location to hold a SettlementHuman whose ruler is this person.
            if(p.rulerOf != -1)//if current ruler
            {
                SettlementHuman s = p.getLocation().settlement as SettlementHuman;
                if(s != null)
                {
                    if(s.ruler == p)
                    {
                        if (global::Eleven.random.NextDouble() < p.map.param.person_curse_pForeverDyingProcRuler)
                        {
                            // Overwrites whatever action the settlement already had underway.
                            s.actionUnderway = new Act_Gridlock(s.location);
                            p.map.addMessage(p.getName() + " suffers from Forever Dying", 0.5, true, p.getLocation().hex);
                        }
                    }
                }
            }
        }
    }


    public class Curse_TheHowling : Curse
    {
        public override string getDesc()
        {
            return "This family is stalked by a ghostly horseman, and are never free of his far-off howling, or his ceaseless gaze, red eyes staring into their soul, no matter how far they run. Their sanity suffers, and can never exceed 4, making them prone to madness.";
        }

        public override string getName()
        {
            return "The Howling";
        }

        public override void turnTick(Person p)
        {
            // Only lowers the cap: a maxSanity already at or below 4 is left as is, and current
            // sanity is not touched here.
            if(p.maxSanity > 4)//cap at 4
            {
                p.maxSanity = 4;
            }
        }
    }


    public class Curse_ThroughTheirEyes : Curse
    {
        public override string getDesc()
        {
            return "You have infiltrated the minds of this family, and can see through their eyes, undermining their efforts to catch your spies and giving away their secrets";
        }

        public override string getName()
        {
            return "See Through Their Eyes";
        }

        public override void turnTick(Person p)
        {

            //skip commandable units
            if (p.unit != null && p.unit.isCommandable())
                return;

            //if we already have it, dont repeat
            bool got = false;
            // The scan stops at the first match, and the trait is granted only when none is found.
            foreach(Trait t in p.traits)
            {
                if(t is T_ThroughTheirEyes)
                {
                    got = true;
                    break;
                }
            }
            if (got)
                return;

            //give it to em
            p.receiveTrait(new T_ThroughTheirEyes());
        }
    }


    public class Curse_WastingSouls : Curse
    {
        public override string getDesc()
        {
            // The text is built on each call from World.staticMap's parameter, so it shows the
            // current drain value.
            return "This is family's souls are slowly decaying away, being lost to the void, weakening their life essence. They will lose "+World.staticMap.param.mg_wastingSoulXPDrain.ToString()+" XP every turn.";
        }

        public override string getName()
        {
            return "Wasting Souls";
        }

        public override void turnTick(Person p)
        {
            // Only a UA that is not the awareness manager's chosen one loses XP in this branch.
            // People with no unit or a non-UA unit always lose it through the else branch.
            if (p.unit != null && p.unit is UA ua)
            {
                //chosen one is immune
                if(ua != p.map.awarenessManager.chosenOne)
                {
                    p.loseXP(p.map.param.mg_wastingSoulXPDrain);
                }
            }else
            {
                p.loseXP(p.map.param.mg_wastingSoulXPDrain);
            }
        }
    }
}
