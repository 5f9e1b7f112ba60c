using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public static class TextStore
    {
        public static string getLocName(Map map, object p1)
        {
            throw new NotImplementedException();
        }
        public static string getName(bool isMale, Map map, object p2)
        {
            throw new NotImplementedException();
        }
    }
}
