/*
 * Holds an image and a title for a family box and has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_FamilyBox : MonoBehaviour
    {
        public Image image;
        public Text title;
        
    }
}
