/*
 * A passive trait with no per-turn effect. Its only contribution is a dangerous-foe bonus read
 * from the map parameters.
 */
namespace Assets.Code
{
    public class T_TerrorOfTheSeas : Trait
    {
        public T_TerrorOfTheSeas()
        {
        }

        public override string getName()
        {
            return "Terror of the Seas";
        }

        public override string getDesc()
        {
            return "Increases the 'Dangerous Foe' motivation when heroes are considering attacking this unit";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override int getDangerousFoeChange()
        {
            // The bonus is fixed. It does not depend on level, holder or location.
            return World.staticMap.param.trait_terrorOfTheSeasBonus;
        }

        public override int[] getTags()
        {
            return new int[] { };
        }
    }
}
