/*
 * Timed trait recording that its holder is mourning another person. The mourned person and an
 * optional killer are stored as indices into the static map's persons list. Each turn turnsLeft is
 * counted down, and the trait removes itself from the holder when it reaches zero.
 */
using System.Collections.Generic;

namespace Assets.Code
{
    public class T_Mourning : Trait
    {
        public int person;
        /// <summary>
        /// -1 means no known killer, and getDesc then leaves out the killer sentence.
        /// </summary>
        public int killer;
        public bool activated = false;
        public int turnsLeft = 0;
        public bool exploited = false;

        public T_Mourning(int turns, int person, int killer = -1)
        {
            this.turnsLeft = turns;
            this.person = person;
            this.killer = killer;
        }

        public override string getName()
        {
            return "Mourning";
        }

        public override string getDesc()
        {
            // Both indices are resolved through World.staticMap each time the description is
            // built.
            string desc = "This person is mourning " + World.staticMap.persons[person].getName() + " for another " + turnsLeft.ToString() + " turns";

            if (killer != -1)
            {
                desc += ". They were killed by " + World.staticMap.persons[killer].getName();
            }

            return desc;
        }

        public override int getMaxLevel()
        {
            return 5;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);

            // A trait started with 3 turns survives two ticks and is removed on the third; a start
            // of 0 or less is removed on the first tick.
            turnsLeft--;

            if (turnsLeft <= 0)
            {
                p.traits.Remove(this);
            }
        }

        public override int[] getTags()
        {
            return new int[0];
        }
    }
}
