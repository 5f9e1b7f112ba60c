using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// An entry of a scroll-set popup: the popup stacks the entries by their heights and hands a
    /// chosen one its click.
    /// </summary>
    public interface PopupScrollable
    {
        float ySize();
        void setTargetY(float y);
        void clicked(Map map);
    }
}
