/*
 * Item standing for one person, kept by index and looked up through map.persons each time it is
 * named. When created it builds five blood rituals at that person's current location. It offers
 * them only to agents whose blood mastery is above zero; other agents get the base item's rituals.
 */
using System;
using System.Collections.Generic;

namespace Assets.Code
{
    public class I_PersonalItem : Item
    {

        /// <summary>
        /// Index into map.persons rather than a reference; person() looks it up on every call.
        /// </summary>
        public int personID;
        public List<Ritual> rituals = new List<Ritual>();

        public I_PersonalItem(Map map, Person person) : base(map)
        {
            this.personID = person.index;
            // The rituals are bound to the location the person holds now, at construction.
            rituals.Add(new Mg_Rti_Agony(person.getLocation(), this));
            rituals.Add(new Mg_Rti_WastingSoul(person.getLocation(), this));
            rituals.Add(new Mg_Rti_ThroughTheirEyes(person.getLocation(), this));
            rituals.Add(new Mg_Rti_Possession(person.getLocation(), this));
            rituals.Add(new Mg_Rti_TheHunger(person.getLocation(), this));
        }
        public Person person()
        {
            return map.persons[personID];
        }

        public override String getName()
        {
            return "Personal Item of " + person().getName();
        }
        public override String getShortDesc()
        {
            return "An item unmistakably belonging to " + person().getName() + ". Does nothing by itself, but can be used in various schemes and rituals";
        }
        public override UnityEngine.Sprite getIconFore()
        {
            return map.world.iconStore.i_personalItem;
        }
        public override List<Ritual> getRituals(UA ua)
        {
            if(ua.getBloodMastery() > 0)
            {
                // Returns the item's own list, so changes made by a caller alter what later calls
                // see.
                return rituals;
            }
            else
            {
                return base.getRituals(ua);
            }
        }
        public override int getLevel()
        {
            return LEVEL_COMMON;
        }
        public override int getMorality()
        {
            return MORALITY_NEUTRAL;
        }
    }
}
