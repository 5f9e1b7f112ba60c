/*
 * Levelled trait that adds its level, up to 5, to might; the name shows the current level.
 */
namespace Assets.Code
{
    public class T_StatMight : Trait
    {
        public T_StatMight()
        {
        }

        public override string getName()
        {
            return "Bonus: Might (" + level.ToString() + ")";
        }

        public override string getDesc()
        {
            return "Increases the might stat by 1 per level of this skill.";
        }

        public override int getMaxLevel()
        {
            return 5;
        }

        public override int getMightChange()
        {
            // For example, level 5 gives +5 might.
            return level;
        }

        public override int[] getTags()
        {
            return new int[]{Tags.MIGHT};
        }
    }
}
