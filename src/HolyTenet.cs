/*
 * Empty class: no fields, only a parameterless constructor that does nothing.
 */
using UnityEngine;

namespace Assets.Code
{
    public class HolyTenet
    {

        public HolyTenet()
        {
        }
    }
}
