/*
 * Records a person to be killed by map index, a reason text, and whether nobles voted for it.
 */
using UnityEngine;

namespace Assets.Code
{
    public class KillOrder
    {
        public int person;
        public string reason;
        public bool votedByNobles = false;

        public KillOrder(Person person, string v)
        {
            this.person = person.index;
            this.reason = v;
        }
    }
}
