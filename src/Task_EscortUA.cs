/*
 * Placeholder task for a military unit escorting an agent. Its tick does nothing, so the unit
 * neither moves nor drops the task on its own, and target is used only in the display text.
 */
namespace Assets.Code
{
    public class Task_EscortUA : Task
    {
        public int dur;
        public UA target;
        public Task_EscortUA(UA target)
        {
            this.target = target;
        }
        public override string getShort()
        {
            return "Escorting "+target.getName();
        }
        public override string getLong()
        {
            return "This military detachment is escorting "+target.getName()+" and will support them in battle";
        }
        public override void turnTick(Unit unit)
        {
          
        }
    }
}
