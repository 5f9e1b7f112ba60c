/*
 * Displays a trade route's two endpoints, any remaining raid cooldown, and a background that is
 * bright yellow for routes flagged mammon and near black otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_TradeRoute : MonoBehaviour
    {
        public Text start;
        public Text end;
        public Text statusText;

        public TradeRoute route;

        public Image backColour;

        public Button button;

        public void setTo(World world, TradeRoute route)
        {
            this.route = route;
            start.text = "From " + route.start().getName(true);
            end.text = "To " + route.end().getName(true);
            // The status text is written only while a raid cooldown is running, e.g. a cooldown of
            // 3 shows "(Raided for 3 turns)".
            if(route.raidingCooldown > 0)
            {
                statusText.text = "(Raided for " + route.raidingCooldown + " turns)";
            }
            if(route.mammon)
            {
                backColour.color = new Color(0.75f, 0.75f, 0.0f);
            }
            else
            {
                backColour.color = new Color(0.1f, 0.1f, 0.0f);
            }

        }

        public void goTo()
        {
        }
    }
}
