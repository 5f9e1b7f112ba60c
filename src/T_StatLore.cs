/*
 * Levelled trait that adds its level, up to 5, to lore; the name shows the current level.
 */
namespace Assets.Code
{
    public class T_StatLore : Trait
    {
        public T_StatLore()
        {
        }

        public override string getName()
        {
            return "Bonus: Lore (" + level.ToString() + ")";
        }

        public override string getDesc()
        {
            return "Increases the lore stat by 1 per level of this skill.";
        }

        public override int getMaxLevel()
        {
            return 5;
        }

        public override int getLoreChange()
        {
            // For example, level 4 gives +4 lore.
            return level;
        }

        public override int[] getTags()
        {
            return new int[]{Tags.LORE};
        }
    }
}
