/*
 * A trait that ties its holder to one target person, stored as an index into the map's person
 * list. When the holder kills that person, the trait becomes fulfilled and then gives +1 to
 * command, might, intrigue and lore. onAcquire and onKill each show a story event, but only if
 * that event key is registered. Both events pass a context holding the holder and the target. The
 * name and description switch on the fulfilled flag.
 */
using System;

namespace Assets.Code
{
    public class T_CursedVowOfVengeance : Trait
    {
        /// <summary>
        /// Index into map.persons for the target. getDesc and onAcquire look up the target through
        /// it, and onKill compares it against victim.index.
        /// </summary>
        public int person;
        /// <summary>
        /// Only onKill sets this to true, and nothing here sets it back. Every stat getter and both
        /// text getters branch on it.
        /// </summary>
        public bool fulfilled = false;
        public T_CursedVowOfVengeance(int pIndex)
        {
            this.person = pIndex;
        }

        public override string getName()
        {
            if (this.fulfilled)
            {
                return "Fulfilled Vow of Vengeance";
            }
            else
            {
                return "Unfulfilled Vow of Vengeance";
            }
        }

        public override string getDesc()
        {
            if (this.fulfilled)
            {
                return "The vow of vengeance fulfilled, this trait grants a point in every stat";
            }
            // Reads the target's name through World.staticMap, not through the holder's own map.
            return "If this character kills " + World.staticMap.persons[person].getName() + " this vow will be considered fulfilled, and grant a point in every stat";
        }
        public override void onAcquire(Person person)
        {
            base.onAcquire(person);
            // If the event key is absent, acquiring the trait shows nothing, but the vow still
            // tracks its target.
            if (EventManager.events.ContainsKey("anw.cursedVengeance1"))
            {
                // The second person in the context is the vow's target, found by its stored index.
                EventContext context = EventContext.withTwoPersons(person.map, person, person.map.persons[this.person]);
                String description = "Cursed, and driven out by her friends and family, she is banished but blameless. The sin is not hers, and yet she was punished, by humans and by the forces they worship as protectors. She may have born the blame, but another was the guilty party.";
                description += "\n\nTwisted by a thirst for vengeance, The Cursed vows revenge on those who have wronged her. If she can kill " + person.map.persons[this.person].getName() + " she will grow more powerful, her curse now a terrible gift as she serves the dark powers";
                context.map.world.prefabStore.popEvent(EventManager.events["anw.cursedVengeance1"].data, context, description, true);
            }
        }
        public override void onKill(Person victim)
        {
            base.onKill(victim);
            // Once the vow is fulfilled, later kills are ignored, so the second event fires at
            // most once.
            if (this.fulfilled)
            {
                return;
            }
            else if (victim.index == this.person)
            {
                // The flag is set before the event lookup, so the stat bonus applies even when the
                // event key is missing.
                this.fulfilled = true;
                if (EventManager.events.ContainsKey("anw.cursedVengeance2"))
                {
                    // onKill receives only the victim, so the holder comes from assignedTo.
                    // Because the indices matched, the second person here is the victim itself.
                    EventContext context = EventContext.withTwoPersons(victim.map, this.assignedTo, victim.map.persons[this.person]);
                    String description = "She has killed the one who wronged her, and grown more powerful as a result, finally able to accept her terrible new form.\n\nThis trait now grants +1 to all of The Cursed's stats";
                    context.map.world.prefabStore.popEvent(EventManager.events["anw.cursedVengeance2"].data, context, description, true);
                }
            }
        }

        public override int getMaxLevel()
        {
            return 5;
        }

        public override int getCommandChange()
        {
            if (this.fulfilled)
            {
                // Each of the four stat getters returns +1 once fulfilled and 0 otherwise.
                return 1;
            }
            else
                return 0;
        }

        public override int getMightChange()
        {
            if (this.fulfilled)
            {
                return 1;
            }
            else
                return 0;
        }

        public override int getIntrigueChange()
        {
            if (this.fulfilled)
            {
                return 1;
            }
            else
                return 0;
        }

        public override int getLoreChange()
        {
            if (this.fulfilled)
            {
                return 1;
            }
            else
                return 0;
        }

        public override int[] getTags()
        {
            return new int[] { };
        }
    }
}
