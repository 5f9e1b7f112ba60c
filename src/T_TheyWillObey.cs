/*
 * Each turn, adds shadow to the human settlement where the holder's unit stands, but only when
 * that location's society is a Society marked as the dark empire. The result is capped at 1.
 */
namespace Assets.Code
{
    public class T_TheyWillObey : Trait
    {
        public T_TheyWillObey()
        {
        }

        public override string getName()
        {
            return "They Will Obey";
        }

        public override string getDesc()
        {
            // The per-turn fraction is multiplied by 100 and truncated to an integer percentage
            // for display.
            return "While in the Dark Empire, the settlement gains " + ((int)(100 * World.staticMap.param.trait_theyWillObeyShadowPerTurn)) + "% shadow per turn";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);
            SettlementHuman settlement;
            // Comparing with "== true" turns a missing society, or one that is not a Society, into
            // false instead of an error.
            if (p.unit != null && ((settlement = (p.unit.location.settlement as SettlementHuman)) != null) && (p.unit.location.soc as Society)?.isDarkEmpire == true)
            {
                settlement.shadow += p.map.param.trait_theyWillObeyShadowPerTurn;
                // The shadow is clamped to 1 after adding, matching the cap used by the
                // setting-sun trait.
                if (settlement.shadow > 1)
                {
                    settlement.shadow = 1;
                }
            }
        }

        public override int[] getTags()
        {
            return new int[] { };
        }
    }
}
