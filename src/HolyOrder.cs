/*
 * Organisation subtype adding two numeric fields; its constructor only forwards both arguments.
 */
using UnityEngine;

namespace Assets.Code
{
    public class HolyOrder : Organisation
    {
        public double teamBias;
        public double enshadowment;

        public HolyOrder(Map m, Location l) : base (m,l)
        {

        }
    }
}
