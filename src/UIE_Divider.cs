/*
 * A section heading row in a list; setTo only copies the given text into its title.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_Divider : MonoBehaviour
    {
        public Text title;

        public void setTo(World world, string text)
        {
            title.text = text;
        }
    }
}
