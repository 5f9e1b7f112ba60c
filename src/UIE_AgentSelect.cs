/*
 * Fills an agent-creation option with the abstraction's name and icons. It shows a disabled mask
 * when no map location is a valid target. On cast it either creates the agent at the selected
 * location or hands off to a target selector, then closes the creation popup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_AgentSelect : MonoBehaviour
    {
        public Text title;
        public Image icon;
        public Image iconBack;
        public Image disabledMask;
        public Button button;

        public UAE_Abstraction abstraction;
        public Location targetLocation;
        public Unit targetUnit;
        public PopupAgentCreation ui;
        public bool castable;
        public World world;

        public void setTo(World world, UAE_Abstraction abstr, PopupAgentCreation ui)
        {
            this.title.text = abstr.getName();
            this.abstraction = abstr;

            // With no hex selected, targetLocation keeps its earlier value, which may be null.
            if(GraphicalMap.selectedHex != null)
            {
                this.targetLocation = GraphicalMap.selectedHex.location;
            }
            this.ui = ui;
            this.world = world;
            this.icon.sprite = abstr.getForeground();
            this.iconBack.sprite = abstr.getBackground();

            castable = false;
            // Any one valid location is enough, so the loop stops at the first match.
            foreach (Location l in world.map.locations)
            {
                if(abstr.validTarget(l))
                {
                    castable = true;
                    break;
                }
            }

            this.disabledMask.gameObject.SetActive(!castable);
        }

        public void bCast()
        {
            // A code of 0 creates the agent at once at the stored location. Any other code starts
            // a Sel_CreateAgent selector to pick a target.
            if (abstraction.code == 0)
            {
                abstraction.createAgent(this.targetLocation);
            }
            else
            {
                world.selector = new Sel_CreateAgent(world, this.abstraction);
            }
            
            // The popup's blocker is removed on both paths.
            world.ui.removeBlocker(this.ui.gameObject);
        }
    }
}
