/*
 * Single-level trait whose acquisition creates an M_Monkey for the person's map. If the holder's
 * unit is a UA, the monkey goes into the first empty slot of its minions array; the array is never
 * resized.
 */
namespace Assets.Code
{
    public class T_MonkeyAttack : Trait
    {
        public T_MonkeyAttack()
        {
        }

        public override string getName()
        {
            return "Attack Monkey";
        }

        public override string getDesc()
        {
            return "When this trait is first acquired, gain a monkey minion named Mister Edgar, who can steal items in combat";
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

            UA ua = person.unit as UA;

            if (ua != null)
            {
                M_Monkey m = new M_Monkey(person.map);

                // If every slot is already filled, no null is found and the monkey is not placed
                // anywhere. A person whose unit is not a UA gets nothing either.
                for (int i = 0; i < ua.minions.Length; i++)
                {
                    if (ua.minions[i] == null)
                    {
                        ua.minions[i] = m;
                        break;
                    }
                }
            }
        }

        public override int[] getTags()
        {
            return new int[]{Tags.COMBAT};
        }
    }
}
