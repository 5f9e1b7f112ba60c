using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class RelObj
    {
        public enum relType { PARENT, CHILD, SIBLING, SPOUSE, OTHER_RELATIVE, NONE }
        public RelObj(Person person, int other)
        {
        }
        public RelObj.relType relation;
        public int them;
        public bool isCloseFamily()
        {
            throw new NotImplementedException();
        }
    }
}
