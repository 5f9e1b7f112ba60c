/*
 * A generic property whose name, description and icon come from the public fields customName,
 * customDesc and imageKey, which must be set after construction. turnTick does nothing, so charge
 * changes only through outside code. The icon is looked up by imageKey in
 * EventManager.loadedModImages each time getSprite is called.
 */
using UnityEngine;

namespace Assets.Code
{
    public class Pr_EventCustom : Property
    {

        public string customName;
        public string customDesc;
        public string imageKey;

        public Pr_EventCustom(Location loc) : base(loc)
        {
        }

        public override string getName()
        {
           return customName;
        }

        public override void turnTick()
        {
           
        }

       

        public override bool hasHexView()
        {
            return false;
        }

        public override string getDesc()
        {
            return customDesc;
        }

        public override Sprite getSprite(World world)
        {
            return EventManager.loadedModImages[imageKey];
        }

        public override Property.standardProperties getPropType()
        {
            return global::Assets.Code.Property.standardProperties.OTHER;
        }

        // Does not show crisis for confused player
        public override bool canTriggerCrisis()
        {
            return false;
        }
    }
}
