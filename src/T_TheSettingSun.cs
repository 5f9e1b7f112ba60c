/*
 * Each turn, adds shadow to the human settlement at the holder's unit location and caps it at 1.
 * Units without a location settlement, or in a non-human one, have no effect.
 */
namespace Assets.Code
{
    public class T_TheSettingSun : Trait
    {
        public T_TheSettingSun()
        {
        }

        public override string getName()
        {
            return "The Setting Sun";
        }

        public override string getDesc()
        {
            // Shadow is a fraction, so it is scaled by 100 and truncated. For example, 0.025 gives
            // 2.5, which is shown as "2%".
            return "When in a human settlement, that settlement gains " + ((int)(100 * World.staticMap.param.trait_settingSunShadowPerTurn)) + "% shadow per turn";
        }

        public override int getMaxLevel()
        {
            return 1;
        }

        public override void turnTick(Person p)
        {
            base.turnTick(p);
            SettlementHuman settlement;
            // The settlement is assigned inside the condition. It is null for any settlement that
            // is not a SettlementHuman.
            if (p.unit != null && ((settlement = (p.unit.location.settlement as SettlementHuman)) != null))
            {
                settlement.shadow += p.map.param.trait_settingSunShadowPerTurn;
                // The clamp keeps shadow at or below 1. For example, 0.98 plus 0.05 becomes 1, not
                // 1.03.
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
