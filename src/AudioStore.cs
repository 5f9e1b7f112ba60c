/*
 * Unity component holding the interface clips. Each play method passes one clip to PlayOneShot on
 * the shared source, so the clips can overlap rather than cut each other off. The source and clips
 * are public fields that must be set before any play method is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code
{
    /// <summary>
    /// The interface sounds, played once each on the store's source.
    /// </summary>
    public class AudioStore : MonoBehaviour
    {
        public AudioSource source;
        public AudioClip click;
        public AudioClip clickInfo;
        public AudioClip clickSelect;
        public AudioClip activate;

        public void playClick()
        {
            source.PlayOneShot(click);
        }
        public void playClickInfo()
        {
            source.PlayOneShot(clickInfo);
        }
        public void playActivate()
        {
            source.PlayOneShot(activate);
        }
        public void playClickSelect()
        {
            source.PlayOneShot(clickSelect);
        }
    }
}
