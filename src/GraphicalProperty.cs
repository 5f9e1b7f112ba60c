/*
 * Declares an empty class that holds no fields, state or methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class GraphicalProperty
    {
    }
}
