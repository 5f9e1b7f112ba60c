/*
 * Holds a unit for five ticks and then ends the task. A UM also regains a fifth of its maxHp,
 * capped at maxHp.
 */
namespace Assets.Code
{
    //Task - Recruits to make up lost units in army
    public class Task_Recruit : Task
    {
        public int dur = 0;

        public override string getShort()
        {
            return "Recruiting " + dur + "/" + 5;
        }

        public override string getLong()
        {
            return "This army is recruiting soldiers.";
        }

        public override void turnTick(Unit unit)
        {
            dur += 1;

            if(dur >= 5)
            {
                unit.task = null;
                if(unit is UM)
                {
                    ((UM)unit).hp += ((UM)unit).maxHp / 5;
                    // Integer division: a maxHp of 23 restores 4 hp, and the cap stops hp from
                    // going above maxHp.
                    if (((UM)unit).hp > ((UM)unit).maxHp) ((UM)unit).hp = ((UM)unit).maxHp;
                }
            }            
        }
    } 
}
