/*
 * Defines a warrior agent that adds one might, one command and one hit point to either a new or an
 * existing person, and shows the full name.
 */
using UnityEngine;

namespace Assets.Code
{
    public class UAG_Warrior : UAG
    {
        public UAG_Warrior(Location loc, Society sg) : base(loc, sg)
        {
            this.person.stat_might += 1;
            this.person.stat_command += 1;
            // hp and maxHp rise together, so an agent at 5 of 5 becomes 6 of 6.
            this.hp += 1;
            this.maxHp += 1;
        }

        public UAG_Warrior(Location loc, Society sg, Person p) : base(loc, sg, p)
        {
            this.person.stat_might += 1;
            this.person.stat_command += 1;
            this.hp += 1;
            this.maxHp += 1;
        }

        public override string getName()
        {
            return person.getFullName();
        }
    }
}
