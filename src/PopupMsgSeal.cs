/*
 * Fills the popup shown for a broken seal from map.overmind.god. It shows the god's power increase
 * text and whether the agent cap rose with this seal. It lists up to two newly unlocked powers. If
 * the god is awake, it replaces the title and text with the awakening message.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Assets.Code
{
    public class PopupMsgSeal : MonoBehaviour, UI_Dismissable
    {
        public TMP_Text title;

        public Text text;
        public Button bDismiss;
        public UIMaster ui;

        public Text powerIncreaseText;
        public GameObject agentUnlock;
        public GameObject powerUnlockTitle;
        public GameObject power1;
        public GameObject power2;

        public Image power1Icon;
        public Text power1Title;
        public Text power1Desc;

        public Image power2Icon;
        public Text power2Title;
        public Text power2Desc;

        public void setTo(Map map)
        {
            var unlocked = map.overmind.god.getPowersUnlocked(map.overmind.sealsBroken);
            // Compares the agent cap before and after the latest seal. For example, caps [1, 2, 2]
            // with one seal broken compare 1 < 2, so agentUnlock is shown. This needs sealsBroken
            // to be at least 1 and a valid index into the caps.
            agentUnlock.SetActive(map.overmind.god.getAgentCaps()[map.overmind.sealsBroken - 1] < map.overmind.god.getAgentCaps()[map.overmind.sealsBroken]);
            powerIncreaseText.text = map.overmind.god.powerIncreaseText();
            // Both power panels start hidden so a reused popup cannot show stale entries. Only the
            // first two unlocked powers are ever displayed.
            power1.SetActive(false);
            power2.SetActive(false);

            // powerUnlockTitle is only ever switched off here; otherwise it keeps whatever state
            // it already had.
            if (unlocked.Count == 0)
            {
                powerUnlockTitle.SetActive(false);
            } else
            {
                power1.SetActive(true);
                power1Icon.sprite = unlocked[0].getIconFore();
                power1Title.text = unlocked[0].getName();
                power1Desc.text = unlocked[0].getDesc();

                if(unlocked.Count > 1)
                {
                    power2.SetActive(true);
                    power2Icon.sprite = unlocked[1].getIconFore();
                    power2Title.text = unlocked[1].getName();
                    power2Desc.text = unlocked[1].getDesc();
                }
            }

            // When the god is not awake, the title and text stay as they were before setTo.
            if (map.overmind.god.awake)
            {
                title.text = "The God Awakens";
                text.text = map.overmind.god.getAwakenMessage();
            }
        }

        public void dismiss()
        {
            ui.removeBlocker(gameObject);
        }
        public void dismissKeyHit()
        {
            dismiss();
        }
    }
}
