/*
 * Shows one map message in the UI. SetInfo copies the text and target hex from a MsgEvent and
 * colours the background by priority level. onClick pans the map to that hex if one was set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
public class MonoMapMsg : MonoBehaviour
{
    public Text info;
    public Button button;
    public Hex targetHex;
    public Image background;

    public void onClick()
    {
        if (targetHex != null)
        {
            GraphicalMap.panTo(targetHex.x, targetHex.y);
        }
    }

    public void SetInfo(MsgEvent v)
    {
        info.text = v.msg;
        targetHex = v.hex;
        // The priority is truncated to an int and compared with the MsgEvent level constants;
        // levels not matched below leave the colours unchanged.
        int lv = (int)v.priority;
        // Blue is the only level that also changes the text colour.
        if (lv == MsgEvent.LEVEL_BLUE)
        {
            background.color = new UnityEngine.Color(0, 0, 0.7f);
            info.color = Color.white;
        }
        // Green shades apply only to beneficial messages, and red, orange and yellow only to
        // harmful ones, so a level on the other side is not recoloured.
        if (v.beneficial)
        {
            if (lv == MsgEvent.LEVEL_GREEN)
            {
                background.color = new UnityEngine.Color(0, 0.8f, 0);
            } else if (lv == MsgEvent.LEVEL_DARK_GREEN)
            {
                    background.color = new UnityEngine.Color(0, 0.6f, 0);
            }
            else if (lv == MsgEvent.LEVEL_DARK_GREEN2) {
                background.color = new UnityEngine.Color(0, 0.3f, 0);
            }
        }
        else
        {
            if (lv == MsgEvent.LEVEL_RED)
            {
                background.color = new UnityEngine.Color(0.8f, 0, 0);
            }
            else if (lv == MsgEvent.LEVEL_ORANGE)
            {
                background.color = new UnityEngine.Color(0.8f, 0.5f, 0);
            }
            else if (lv == MsgEvent.LEVEL_YELLOW)
            {
                background.color = new UnityEngine.Color(0.8f, 0.8f, 0);
            }
        }
        // Checked last, so gray overrides any earlier colour whether or not the message is
        // beneficial.
        if (lv == MsgEvent.LEVEL_GRAY)
        {
            background.color = new UnityEngine.Color(0.5f, 0.5f, 0.5f);
        }
    }
}
}
