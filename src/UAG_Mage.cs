/*
 * Defines a mage agent that gains 2 lore, arcane knowledge and geomancy mastery and has a lowered
 * combat preference. When built from an existing person, each trait is granted only if that person
 * lacks it. It shows the full name with the title "Mage".
 */
using UnityEngine;

namespace Assets.Code
{
    public class UAG_Mage : UAG
    {
        public UAG_Mage(Location loc, Society sg) : base(loc, sg)
        {
            this.person.stat_lore += 2;
            this.person.receiveTrait(new T_ArcaneKnowledge());
            this.person.receiveTrait(new T_MasteryGeomancy());
            this.person.decreasePreference(Tags.COMBAT);
        }

        public UAG_Mage(Location loc, Society sg, Person p) : base(loc, sg, p)
        {
            this.person.stat_lore += 2;
            bool knowledge = false;
            // The trait scan reads p's traits, so a person who already holds the trait does not
            // receive a second copy.
            foreach(Trait t in p.traits)
            {
                if(t is T_ArcaneKnowledge)
                {
                    knowledge = true;
                }
            }
            if (!knowledge)
            {
                this.person.receiveTrait(new T_ArcaneKnowledge());
            }

            knowledge = false;
            foreach (Trait t in p.traits)
            {
                if (t is T_MasteryGeomancy)
                {
                    knowledge = true;
                }
            }
            if (!knowledge)
            {
                this.person.receiveTrait(new T_MasteryGeomancy());
            }

            // Both constructors lower the combat preference, so the order of trait grants does not
            // affect it.
            this.person.decreasePreference(Tags.COMBAT);
        }

        public override string getName()
        {
            return person.getFullName();
        }

        public override bool definesTitle()
        {
            return true;
        }

        public override string getTitle(Person p)
        {
            return "Mage";
        }
    }
}
