/*
 * Renames a person through a popup. setTo must run first: it rejects null, stores the person and
 * shows the person's name and portrait. onUpdateComplete copies the input field into overrideName
 * and refreshes the title from getName. resetName clears the override and the field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class PopupMsgRenameAgent : MonoBehaviour
    {
        public Text text;
        public Text agentATitle;
        public Button bDismiss;
        public UIMaster ui;
        public Person agentA;
        public Image agentAIcon;
        public Image agentAIconBack;
        public InputField field;
        public void setTo(Person agentA)
        {
            if(agentA==null)
            {
                throw new System.Exception("Agent was null");
            }

            agentATitle.text = agentA.getName();
            agentAIcon.sprite = agentA.getIconFore();
            agentAIconBack.sprite = agentA.getBackground();

            this.agentA = agentA;
        }

        public void onUpdateComplete()
        {
            World.log("Rename update terminated");
            // Empty field text is stored as an empty string, not null; only resetName sets the
            // override back to null.
            agentA.overrideName = field.text;
            agentATitle.text = agentA.getName();
        }

        public void resetName()
        {
            agentA.overrideName = null;
            field.text = "";
            agentATitle.text = agentA.getName();
        }

        public void dismiss()
        {
            ui.removeBlocker(gameObject);
        }
    }
}
