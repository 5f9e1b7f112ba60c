using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public interface SelectClickReceiver
    {
        void selectableClicked(string text, int index);
    }
}
