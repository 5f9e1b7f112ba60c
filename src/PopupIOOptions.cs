using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public static class PopupIOOptions
    {
        public static void saveState()
        {
            throw new NotImplementedException();
        }
    }
}
