using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// A popup the dismiss key can close (UIMaster sends the key to the blocker).
    /// </summary>
    public interface UI_Dismissable
    {
        void dismiss();
        void dismissKeyHit();
    }
}
