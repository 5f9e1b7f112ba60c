/*
 * Timer task that blocks an agent. dur rises by one each tick, and the task clears once dur
 * reaches maxDur. So a duration of 3 ends on the third tick, and 0 or less ends on the first.
 */
namespace Assets.Code
{
    public class Task_Disrupted : Task
    {
        public int dur;
        public int maxDur;
        public Task_Disrupted(int duration)
        {
            maxDur = duration;
        }
        public override string getShort()
        {
            return "Disrupted "+dur+"/"+maxDur;
        }
        public override string getLong()
        {
            return "This agent is disrupted. They cannot take actions until they re-organise and re-orient themselves.";
        }
        public override void turnTick(Unit unit)
        {
            dur++;
            if(dur >= maxDur)
            {
                unit.task = null;
            }
        }
    }
}
