/*
 * Gives its holder a growing strength value together with feeding options. onAcquire adds an
 * Rt_Feed ritual to a UA and an Act_Feed action to acts. Each turn, turnTick puts the ritual back
 * if it has gone missing and then raises strength. Both methods do nothing for the awareness
 * manager's chosen one. The ritual and the action both receive this trait instance.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class T_TheHunger : Trait
    {
        /// <summary>
        /// Rises by mg_theHungerGainPerTurn on each tick. Nothing in this class lowers it.
        /// </summary>
        public double strength = 0;
        /// <summary>
        /// Filled only in onAcquire and handed out as-is by getActions.
        /// </summary>
        public List<Action> acts = new List<Action>();

        public T_TheHunger()
        {
        }

        public override string getName()
        {
            return "The Hunger (" + this.strength.ToString() + ")";
        }

        public override string getDesc()
        {
            return "This character feels is compelled by a terrible hunger, one which cannot be satisfied by normal food. They must feed periodically, causing shadow in the location they are in, on themselves, and gaining menace";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);
            // The early return also skips strength growth, so the chosen one's strength does not
            // rise.
            if (p.unit == p.map.awarenessManager.getChosenOne())
            {
                return;
            }
            if (p.unit is UA)
            {
                UA ua = p.unit as UA;
                bool valid = false;
                // The scan keeps the ritual unique. A fresh Rt_Feed is added only when none is
                // present.
                foreach (Ritual rt in ua.rituals)
                {
                    if (rt is Rt_Feed)
                    {
                        valid = true;
                    }
                }
                if (!valid)
                {
                    // The replacement ritual is bound to the unit's location at the moment it is
                    // recreated.
                    ua.rituals.Add(new Rt_Feed(ua.location, ua,this));
                }
            }

            this.strength += p.map.param.mg_theHungerGainPerTurn;
        }

        public override List<Action> getActions()
        {
            return this.acts;
        }

        public override void onAcquire(Person person)
        {
            base.onAcquire(person);
            if (person.unit == person.map.awarenessManager.getChosenOne())
            {
                return;
            }

            if (person.unit is UA)
            {
                UA ua = person.unit as UA;
                ua.rituals.Add(new Rt_Feed(ua.location, ua, this));
            }
            // The action is added even when the unit is not a UA, using the location at the time
            // of acquisition.
            acts.Add(new Act_Feed(person.getLocation(),this));
        }


        public override int[] getTags()
        {
            return new int[] { };
        }
    }
}
