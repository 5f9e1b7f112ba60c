/*
 * Holds the Text element of a name tag; it has no logic of its own.
 */
using Assets.Code;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code {
public class PopupNameTag : MonoBehaviour {
	public Text words;
}
}
