/*
 * Plays the bundle's first music clip through the audio source.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    public class UiMusic : MonoBehaviour
    {
        public AudioSource source;
        public MusicBundleAsset music;

        public void playTest()
        {
            // Needs at least one clip in the bundle.
            source.clip = music.clips[0];
            source.Play();
        }
    }
}
