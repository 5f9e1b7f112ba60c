/*
 * Unity component exposing an assignable array of audio clips as one bundle.
 */
using UnityEngine;

namespace Assets.Code {
	public class MusicBundleAsset : MonoBehaviour {
		public AudioClip[] clips;

	}
}
