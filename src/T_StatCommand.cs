/*
 * Levelled trait that adds its level, up to 5, to command; the name shows the current level.
 */
namespace Assets.Code
{
    public class T_StatCommand : Trait
    {
        public T_StatCommand()
        {
        }

        public override string getName()
        {
            return "Bonus: Command (" + level.ToString() + ")";
        }

        public override string getDesc()
        {
            return "Increases the command stat by 1 per level of this skill.";
        }

        public override int getMaxLevel()
        {
            return 5;
        }

        public override int getCommandChange()
        {
            // For example, level 3 gives +3 command.
            return level;
        }

        public override int[] getTags()
        {
            return new int[]{Tags.COMMAND};
        }
    }
}
