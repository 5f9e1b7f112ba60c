/*
 * Levelled trait that adds its level, up to 5, to intrigue; the name shows the current level.
 */
namespace Assets.Code
{
    public class T_StatIntrigue : Trait
    {
        public T_StatIntrigue()
        {
        }

        public override string getName()
        {
            return "Bonus: Intrigue (" + level.ToString() + ")";
        }

        public override string getDesc()
        {
            return "Increases the intrigue stat by 1 per level of this skill.";
        }

        public override int getMaxLevel()
        {
            return 5;
        }

        public override int getIntrigueChange()
        {
            // For example, level 2 gives +2 intrigue.
            return level;
        }

        public override int[] getTags()
        {
            return new int[]{Tags.INTRIGUE};
        }
    }
}
