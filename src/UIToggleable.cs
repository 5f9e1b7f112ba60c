/*
 * Button handler that plays a click sound and flips whether the box object is shown or hidden.
 */
using Assets.Code;
using UnityEngine.UI;
using UnityEngine;

namespace Assets.Code
{
    public class UIToggleable : MonoBehaviour
    {
        public GameObject box;
        public World world;

        public void bToggle()
        {
            world.audioStore.playClickInfo();
            box.SetActive(!box.activeInHierarchy);
        }
    }
}
