using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// One person's tie to another, held in the person's relations under the other's index.
    /// </summary>
    public class RelObj
    {
        public enum relType { PARENT, CHILD, SIBLING, SPOUSE, OTHER_RELATIVE, NONE }
        public RelObj.relType relation = relType.NONE;
        public int them;

        public RelObj(Person person, int other)
        {
            them = other;
        }

        /// <summary>
        /// Parents, children, siblings and spouses; other relatives are not close.
        /// </summary>
        public bool isCloseFamily()
        {
            return relation == relType.PARENT || relation == relType.CHILD || relation == relType.SIBLING || relation == relType.SPOUSE;
        }
    }
}
