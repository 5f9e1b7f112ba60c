/*
 * A relation event carrying a reason, amount and turn, ordered so amounts of larger magnitude sort
 * first.
 */
using System;

namespace Assets
{
    namespace Code
    {
        public class RelEvent : IComparable<RelEvent>
        {
            public string reason;
            public double amount;
            public int turn;
            /// <summary>
            /// Example: amount 5 compared with -3 gives -1, so 5 comes first.
            /// </summary>
            public int CompareTo(RelEvent other)
            {
                if (amount == other.amount)
                    return 0;
                else if (Math.Abs(amount) > Math.Abs(other.amount))
                    return -1;
                else return 1;
            }

            public bool slowDecay = false;
        }
    }
}
