/*
 * A button for one god power in the powers popup. setTo shows the name, cost and icon, and greys
 * out the button when the overmind's power is below the cost. bCast either casts at once or hands
 * over to a target selector, and closes the popup in both cases.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code
{
    public class UIE_GodPower : MonoBehaviour
    {
        public Text title;
        public Text powerCost;
        public Image icon;
        public Image disabledMask;
        public Button button;
        public Power power;
        public Location targetLocation;
        public Unit targetUnit;
        public PopupGodPowers ui;
        public bool castable;
        public World world;

        public void setTo(World world, Power power, PopupGodPowers ui)
        {
            title.text = power.getName();
            this.power = power;
            powerCost.text = power.getCost().ToString();
            this.ui = ui;
            this.world = world;
            icon.sprite = power.getIconFore();
            castable = true;
            // Power equal to the cost still counts as castable: 5 power against a cost of 5
            // passes.
            if(world.map.overmind.power < power.getCost() )
            {
                castable = false;
            }
            disabledMask.gameObject.SetActive(!castable);
        }

        public void bCast()
        {
            // Under the map-generation god the power is cast immediately with no location,
            // skipping target selection.
            if(world.map.overmind.god is God_MapGen )
            {
                power.cast((Location)null);
                world.ui.removeBlocker(ui.gameObject);
                return;
            }

            world.selector = new Sel_CastPower(world, power);
            world.ui.removeBlocker(ui.gameObject);
        }
    }
}
