/*
 * Shows a message event as a tinted strip marking good or bad news, and pans the map to the
 * event's hex when clicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_Threat : MonoBehaviour
    {
        public Text title;
        public Image background;

        public MsgEvent msg;
        public void setTo(World world, MsgEvent msg)
        {
            title.text = msg.msg;
            this.msg = msg;
            // From a base grey of 0.1, priority times 0.6 (capped at 1) is added to green for
            // beneficial events and to red otherwise, e.g. priority 0.5 gives 0.4 in that channel.
            float r = 0.1f;
            float g = 0.1f;
            float b = 0.1f;
            if (msg.beneficial)
            {
                g += (float)Math.Min(1, Math.Min(1, msg.priority * 0.6));
            }
            else
            {
                r += (float)Math.Min(1, Math.Min(1, msg.priority * 0.6));
            }
            background.color = new Color(r, g, b);
        }


        public void bClick()
        {
            if(msg != null && msg.hex != null)
            {
                GraphicalMap.panTo(msg.hex.x, msg.hex.y);
            }
        }
    }
}
