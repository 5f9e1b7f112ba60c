using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// Hears the choice made in a scroll-set popup: the entry clicked, or none when it is dismissed.
    /// </summary>
    public interface SelectClickReceiver
    {
        void selectableClicked(string text, int index);
        void cancelled();
    }
}
