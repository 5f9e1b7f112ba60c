/*
 * Shows one alert with its message title. The background is dimmed when that message type is
 * suppressed, and a click pops the full message.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_Alert : MonoBehaviour
    {
        public Text title;
        public Image background;

        public UnifiedMessage msg;
        public World world;

        public void setTo(World world, UnifiedMessage msg)
        {
            title.text = msg.title;
            
            this.msg = msg;
            this.world = world;

            float r = 0.1f;
            float g = 0.1f;
            float b = 0.4f;

            // Suppressed types halve each channel, turning (0.1, 0.1, 0.4) into (0.05, 0.05, 0.2).
            if (world.map.suppressedMessageTypes.Contains(msg.msgType))
            {
                r *= 0.5f;
                g *= 0.5f;
                b *= 0.5f;
            }
            
            this.background.color = new Color(r, g, b);
        }

        /// <summary>
        /// Clicking pops the stored message through the world's prefab store.
        /// </summary>
        public void bClick()
        {
            this.world.prefabStore.popMsgUnified(msg, false);
        }
    }
}
