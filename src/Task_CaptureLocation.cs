/*
 * Siege task for an army standing on a location. Each tick it adds devastation and cuts the
 * settlement's defences. When the defences reach zero, an unowned location goes to the army's
 * society and an owned one is taken through takeLocationFromOther. The task ends when the
 * location's owner is not at war with the army's society.
 */
using System;

namespace Assets.Code
{
    public class Task_CaptureLocation : Task
    {
        public int dur;
        public override string getShort()
        {
            return "Capturing location";
        }
        public override string getLong()
        {
            return "This army is taking this location.";
        }
        public override void turnTick(Unit unit)
        {
            // An unowned location (soc null) never triggers this exit.
            if(unit.location.soc != null && unit.society.getRel(unit.location.soc).state != DipRel.dipState.war)
            {
                unit.task = null; return;
            }
            if(unit is UM)
            {
                UM um = unit as UM;
                if(um.location.settlement != null)
                {
                    // City ruins take no damage; the tick returns early.
                    if (um.location.settlement is Set_CityRuins) { return; }
                   Property.addToProperty("Military Action", Property.standardProperties.DEVASTATION,3, um.location);
                    // Damage is the army's hp / 5 + 1 with integer division, so hp 23 removes 5
                    // defence per tick.
                    um.location.settlement.defences -= (um.hp/5)+1;
                    if(um.location.settlement.defences <= 0)
                    {
                        um.location.settlement.defences = 0;
                        if(um.location.soc == null)
                        {
                            // Claiming an unowned location does not clear the task here.
                            um.location.soc = um.society;
                        }
                        else
                        {
                            // Taking an owned location ends the task at once.
                            um.society.takeLocationFromOther(um.location.soc, um.location);
                            um.task = null;
                        }
                    }
                }
            }
            else
            {
                unit.task = null;
            }
        }
    }
}
