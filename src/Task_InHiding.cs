using UnityEngine;

namespace Assets.Code
{
    //Task - In Hiding [NO EDITING]
    public class Task_InHiding : Task
    {

        public int dur = 0; //Survived for Duration
        public int maxDur; //Null Value, never used in this game (For now)

        //Constructor - No need for any data
        public Task_InHiding()
        {

        }


        //Big & Small Descriptions
        public override string getShort()
        {
            //"In Hiding"
            return "In Hiding";
        }

        public override string getLong()
        {
            //"This agent is in hiding, and cannot be attacked by heroes"
            return "This agent is in hiding, and cannot be attacked by heroes";
        }

        //Turn Tick
        public override void turnTick(Unit unit)
        {
            // Counts every tick spent hidden. The task never ends on its own.
            dur += 1; //Survived for another turn
            // Active means menace or profile is still above its inner floor. Comparing before and
            // after the decrement fires the message only on the tick both reach the floor, e.g.
            // menace 3 with floor 2 and profile already at floor.
            bool wasActive = false;
            if (unit.menace > unit.inner_menaceMin) wasActive = true;
            if (unit.profile > unit.inner_profileMin) wasActive = true;
            
            //Decrement Profile and menace
            unit.addMenace(-1);
            unit.addProfile(-1);

            bool isActive = false;
            if (unit.menace > unit.inner_menaceMin) isActive = true;
            if (unit.profile > unit.inner_profileMin) isActive = true;

            if(wasActive && !isActive)
            {
                unit.map.addUnifiedMessage(unit, null, "Hiding Complete", unit.getName() + " has reached their minimum menace and profile and will no longer see reductions in these while they remain hidden", UnifiedMessage.messageType.HIDING_COMPLETE, false);
            }
        }

    }
}
