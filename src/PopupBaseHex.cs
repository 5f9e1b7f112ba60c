/*
 * Holds a sprite renderer reference for a popup hex graphic.
 */
using UnityEngine;

namespace Assets.Code {
    public class PopupBaseHex : MonoBehaviour {
        public SpriteRenderer sprite;
    }
}
