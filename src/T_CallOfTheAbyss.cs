/*
 * A trait tagged DEEPONES that builds up a strength counter over time and offers its holder two
 * paths, keeping their humanity or descending. For a UA holder it adds an Rt_MaintainHumanity and
 * an Rt_DescendIntoTheSea ritual. For any holder it stores an Act_DeepOne_Descend and an
 * Act_DeepOne_Humanity action, which getActions returns. Both rituals and both actions are built
 * with this trait passed in as an argument.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class T_CallOfTheAbyss : Trait
    {
        public int exhaustion;

        /// <summary>
        /// This goes up by one on each even-numbered turn in turnTick and is shown in the name. For
        /// example, holding the trait from turn 10 to turn 15 adds 1 on turns 10, 12 and 14, giving
        /// 3.
        /// </summary>
        public int strength = 0;

        public T_CallOfTheAbyss()
        {


        }

        public override string getName()
        {
            return "Call of the Abyss ("+strength+")";
        }

        public override string getDesc()
        {
            return "This character feels drawn to the deeps. Agents can choose when to transform, but heroes and rulers must constantly fight to maintaing their humanity, or become a Deep One Agent.";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);
            if(p.map.turn % 2 == 0)
            {
                strength++;
            }
            var ua = p.unit as UA;
            if (ua != null)
            {
                //give Maintain Humanity ritual
                bool got = false;
                // Finding either ritual counts as having both. The pair is re-added together only
                // when neither is present, so a unit that holds just one of them gets no top-up.
                foreach (var r in p.unit.rituals)
                {
                    if (r is Rt_MaintainHumanity)
                    {
                        got = true;
                        break;
                    }
                    if(r is Rt_DescendIntoTheSea)
                    {
                        got = true;
                        break;
                    }
                }
                if (!got)
                {
                    ua.rituals.Add(new Rt_MaintainHumanity(ua.location, ua, this));
                    ua.rituals.Add(new Rt_DescendIntoTheSea(ua.location, ua, this));
                }
            }
        }

        /// <summary>
        /// This list is filled in onAcquire, and getActions returns this same instance rather than
        /// a copy.
        /// </summary>
        public List<Action> acts = new List<Action>();

        public override List<Action> getActions()
        {
            return acts;
        }

        public override void onAcquire(Person person)
        {
            base.onAcquire(person);
            var ua = person.unit as UA;
            if (ua != null)
            {
                ua.rituals.Add(new Rt_MaintainHumanity(ua.location, ua, this));
                ua.rituals.Add(new Rt_DescendIntoTheSea(ua.location, ua, this));
            }
            // These actions are added whether or not the holder is a UA, using the person's
            // location at the moment the trait is acquired.
            acts.Add(new Act_DeepOne_Descend(person.getLocation(), this));
            acts.Add(new Act_DeepOne_Humanity(person.getLocation(), this));
        }

        public override int[] getTags()
        {
            return new int[] { Tags.DEEPONES };
        }
    }
}
