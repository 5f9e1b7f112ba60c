/*
 * On acquisition, fills each empty slot among the first three minion slots of the holder's unit
 * with a named wolf. Occupied slots are left as they are, and the per-turn tick adds nothing
 * beyond the base call.
 */
namespace Assets.Code
{
    public class T_OnlyCompanions : Trait
    {
        public T_OnlyCompanions()
        {
        }

        public override string getName()
        {
            return "Only Companions";
        }

        public override string getDesc()
        {
            return "When this trait is first acquired, gain a Wolf minion in all empty slots";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);
        }

        public override void onAcquire(Person person)
        {
            base.onAcquire(person);
            // Names are matched to slots by index: slot 0 gets "Frost", slot 1 "Storm" and slot 2
            // "Fang".
            string[] c = { "Frost", "Storm", "Fang" };
            for (int i = 0; i < 3; i++)
            {
                // Holders whose unit is not a UA, or who have no unit, get no wolves. The loop
                // expects minions to have at least three entries.
                if ((person.unit as UA) != null && (person.unit as UA).minions[i] == null)
                {
                    M_Wolf v = new M_Wolf(person.map);
                    v.nickname = c[i];
                    (person.unit as UA).minions[i] = v;
                }
            }
        }

        public override int[] getTags()
        {
            return new int[] { };
        }
    }
}
