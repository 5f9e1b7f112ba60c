using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// The game's key input. Popups that read keys themselves (key binding) set disable while open.
    /// </summary>
    public class UiInputs : MonoBehaviour
    {
        public bool disable;
    }
}
